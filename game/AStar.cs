/*
 * Plans routes over a navigation graph of NavNode and NavEdge entries using a best-first search
 * driven by IndexedPriorityQueueLow. Init must run first to store the node and edge lists. Each
 * find method then clears the shared per-node cost and edge arrays, snaps its start and goal
 * positions to nodes with findPoint, and grows the search until its own stop test passes.
 * GetPathToTarget walks the finished edges in ShortestPath back into an ordered array of node
 * indices, optionally smoothing it with capsule checks, and OnDrawGizmos draws the same chain.
 * Because the arrays and the start and end IDs are fields, each search overwrites the last one.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AStar : MonoBehaviour
{
	/// <summary>
	/// Cost so far from the start node to each node, indexed by node ID during a search.
	/// </summary>
	private float[] GCostArray;

	/// <summary>
	/// g plus each search's extra term, which is the distance to the goal or a random amount when
	/// wandering; the priority queue is built over this array.
	/// </summary>
	private float[] FCostArray;

	/// <summary>
	/// Edge by which each node was reached once it is popped from the queue; its from field is the
	/// parent link used to rebuild paths, and -1 marks no parent.
	/// </summary>
	private NavEdge[] ShortestPath;

	/// <summary>
	/// Best edge found so far into each discovered node; isValid marks the node as already queued.
	/// </summary>
	private NavEdge[] SearchList;

	private int startNodeID;

	/// <summary>
	/// Set to -1 when a search fails, which makes GetPathToTarget return null and stops
	/// OnDrawGizmos from drawing.
	/// </summary>
	private int endNodeID;

	private int asNumNodes;

	private int asNumEdges;

	private NavNode[] asNavNodeList;

	private NavEdge[] asNavEdgeList;

	/// <summary>
	/// False until Init succeeds; every find method returns null while it is false.
	/// </summary>
	private bool isInit;

	private bool isPathSmoothing;

	/// <summary>
	/// Only read when isPathSmoothing is true; it picks the ancestor-skipping loop over the
	/// one-step skip in GetPathToTarget.
	/// </summary>
	private bool isMultiNodePathSmoothing;

	public AStar()
	{
		isInit = false;
		isPathSmoothing = true;
		isMultiNodePathSmoothing = false;
	}

	public void Init(int numNodes, NavNode[] NavNodeList, int numEdges, NavEdge[] NavEdgeList)
	{
		GCostArray = new float[numEdges];
		FCostArray = new float[numEdges];
		ShortestPath = new NavEdge[numEdges];
		SearchList = new NavEdge[numEdges];
		asNumNodes = numNodes;
		asNumEdges = numEdges;
		asNavNodeList = NavNodeList;
		asNavEdgeList = NavEdgeList;
		// A null node or edge list clears every field and leaves isInit false, so later searches
		// return null instead of indexing into missing data.
		if (asNavNodeList == null || asNavEdgeList == null || GCostArray == null || FCostArray == null || ShortestPath == null || SearchList == null)
		{
			GCostArray = null;
			FCostArray = null;
			ShortestPath = null;
			SearchList = null;
			asNumNodes = 0;
			asNumEdges = 0;
			asNavNodeList = null;
			asNavEdgeList = null;
			isInit = false;
		}
		else
		{
			isInit = true;
		}
	}

	/// <summary>
	/// Returns the index of the nearest node with a clear line of sight from point, or -1 if there
	/// is none. A blocked node never updates closestDistance, so a farther clear node can still
	/// win: nodes at 3 (blocked) and 5 (clear) give the one at 5. Nodes 1e6 or more units away are
	/// never chosen.
	/// </summary>
	public int findPoint(Vector3 point)
	{
		int node = 0;
		float distance = 0;
		int closestNode = - 1;
		float closestDistance = 1e+06f;
		// Mask with every bit but layer 8 set, so Linecast ignores colliders on layer 8.
		int layerMask = 1 << 8;
		layerMask = (~layerMask);
		for (node = 0; node < asNumNodes; node = node + 1)
		{
			distance = Vector3.Distance(point, asNavNodeList[node].position);
			if (distance < closestDistance)
			{
				// The Linecast runs only for nodes closer than the best so far, which limits
				// physics queries to candidates that could win.
				if (!Physics.Linecast(point, asNavNodeList[node].position, layerMask))
				{
					closestDistance = distance;
					closestNode = node;
				}
			}
		}
		return closestNode;
	}

	/// <summary>
	/// Follows ShortestPath parent links back from endNodeID, collecting node indices, then
	/// reverses them so index 0 is the start node. The walk also stops at a node whose from is
	/// negative.
	/// </summary>
	public int[] GetPathToTarget()
	{
		if (endNodeID < 0)
		{
			return null;
		}
		ArrayList route = new ArrayList();
		int node = endNodeID;
		int prevNode = 0;
		int layerMask = 1 << 8;
		layerMask = (~layerMask);
		route.Add(node);
		while (node != startNodeID && ShortestPath[node].from >= 0)
		{
			prevNode = ShortestPath[node].from;
			if (isPathSmoothing)
			{
				if (isMultiNodePathSmoothing)
				{
					// Walks further ancestors while a capsule of radius 0.4 from node to the
					// ancestor's parent overlaps nothing. The first overlap keeps prevNode as the
					// next waypoint, and reaching the start jumps straight to it.
					while (prevNode != startNodeID && ShortestPath[prevNode].from >= 0)
					{
						if (Physics.CheckCapsule(asNavNodeList[node].position, asNavNodeList[ShortestPath[prevNode].from].position, 0.4f, layerMask))
						{
							node = prevNode;
							break;
						}
						prevNode = ShortestPath[prevNode].from;
					}
					if (prevNode == startNodeID)
					{
						node = prevNode;
					}
				}
				else
				{
					// Drops at most one node per step. For S→A→B→E, at E the parent is B and the
					// capsule runs from E to A: if it hits nothing, B is skipped and A is added;
					// if it hits something, B is kept.
					if (prevNode != startNodeID && ShortestPath[prevNode].from >= 0)
					{
						if (Physics.CheckCapsule(asNavNodeList[node].position, asNavNodeList[ShortestPath[prevNode].from].position, 0.4f, layerMask))
						{
							node = prevNode;
						}
						else
						{
							node = ShortestPath[prevNode].from;
						}
					}
					else
					{
						// The parent is the start or has no parent of its own, so there is nothing
						// to skip.
						node = prevNode;
					}
				}
			}
			else
			{
				node = prevNode;
			}
			route.Add(node);
		}
		route.Reverse();
		return (int[])route.ToArray(typeof(int));
	}

	/// <summary>
	/// A* search from the node nearest startVec to the node nearest endVec, with f = g +
	/// straight-line distance from the neighbour to the goal node. Returns the node path, or null
	/// when the goal is never popped.
	/// </summary>
	public int[] findBasicPath(Vector3 startVec, Vector3 endVec)
	{
		int current = 0;
		float heuristic = 0;
		float gCost = 0;
		if (!isInit)
		{
			return null;
		}
		int edgeID = 0;
		// Clears the state left by the previous search; this must happen before the queue is
		// seeded.
		while (edgeID < asNumEdges)
		{
			ShortestPath[edgeID].from = - 1;
			ShortestPath[edgeID].to = - 1;
			ShortestPath[edgeID].isValid = false;
			SearchList[edgeID].isValid = false;
			FCostArray[edgeID] = 0;
			GCostArray[edgeID] = 0;
			edgeID = edgeID + 1;
		}
		edgeID = 0;
		endNodeID = findPoint(endVec);
		startNodeID = findPoint(startVec);
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			current = indexedPriorityQueueLow.Pop();
			// Popping finalizes a node: the edge that reached it most cheaply becomes its entry in
			// ShortestPath.
			ShortestPath[current] = SearchList[current];
			// The goal is tested when popped, not when discovered, so its cost is final before the
			// path is built.
			if (current == endNodeID)
			{
				return GetPathToTarget();
			}
			int edgeIndex = 0;
			while (edgeIndex < asNavNodeList[current].edgeIDs.Length)
			{
				edgeID = asNavNodeList[current].edgeIDs[edgeIndex];
				heuristic = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[edgeID].to].position);
				gCost = GCostArray[current] + asNavEdgeList[edgeID].cost;
				// First sighting of a neighbour: its costs are stored before Insert so the queue
				// sees the right f value, and the edge it came in on is recorded.
				if (!SearchList[asNavEdgeList[edgeID].to].isValid)
				{
					FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
					GCostArray[asNavEdgeList[edgeID].to] = gCost;
					indexedPriorityQueueLow.Insert(asNavEdgeList[edgeID].to);
					SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
					SearchList[asNavEdgeList[edgeID].to].isValid = true;
				}
				else
				{
					if (gCost < GCostArray[asNavEdgeList[edgeID].to])
					{
						// A cheaper route only updates a node that is not yet finalized; popped
						// nodes are never reopened.
						if (!ShortestPath[asNavEdgeList[edgeID].to].isValid)
						{
							FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
							GCostArray[asNavEdgeList[edgeID].to] = gCost;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[edgeID].to);
							SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
							SearchList[asNavEdgeList[edgeID].to].isValid = true;
						}
					}
				}
				edgeIndex = edgeIndex + 1;
			}
		}
		// The queue ran out without reaching the goal.
		endNodeID = - 1;
		return null;
	}

	/// <summary>
	/// Searches outward from the node nearest startVec with no goal. Each node's priority is g plus
	/// a random amount up to wanderDist, so expansion order is shuffled, and the first popped node
	/// whose g reaches wanderDist becomes the end. With wanderDist 10, a popped node with g 12 ends
	/// the search and its path is returned; with wanderDist 0, the start node itself ends it.
	/// </summary>
	public int[] findWanderPath(Vector3 startVec, int wanderDist)
	{
		int current = 0;
		float gCost = 0;
		if (!isInit)
		{
			return null;
		}
		int edgeID = 0;
		while (edgeID < asNumEdges)
		{
			ShortestPath[edgeID].from = - 1;
			ShortestPath[edgeID].to = - 1;
			ShortestPath[edgeID].isValid = false;
			SearchList[edgeID].isValid = false;
			FCostArray[edgeID] = 0;
			GCostArray[edgeID] = 0;
			edgeID = edgeID + 1;
		}
		edgeID = 0;
		startNodeID = findPoint(startVec);
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			current = indexedPriorityQueueLow.Pop();
			// endNodeID follows the popped node because the end is only known once the stop test
			// passes.
			endNodeID = current;
			ShortestPath[current] = SearchList[current];
			if (!(GCostArray[current] < (float)wanderDist))
			{
				return GetPathToTarget();
			}
			int edgeIndex = 0;
			while (edgeIndex < asNavNodeList[current].edgeIDs.Length)
			{
				edgeID = asNavNodeList[current].edgeIDs[edgeIndex];
				gCost = GCostArray[current] + asNavEdgeList[edgeID].cost;
				if (!SearchList[asNavEdgeList[edgeID].to].isValid)
				{
					FCostArray[asNavEdgeList[edgeID].to] = gCost + UnityEngine.Random.value * (float)wanderDist;
					GCostArray[asNavEdgeList[edgeID].to] = gCost;
					indexedPriorityQueueLow.Insert(asNavEdgeList[edgeID].to);
					SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
					SearchList[asNavEdgeList[edgeID].to].isValid = true;
				}
				else
				{
					if (gCost < GCostArray[asNavEdgeList[edgeID].to])
					{
						if (!ShortestPath[asNavEdgeList[edgeID].to].isValid)
						{
							FCostArray[asNavEdgeList[edgeID].to] = gCost + UnityEngine.Random.value * (float)wanderDist;
							GCostArray[asNavEdgeList[edgeID].to] = gCost;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[edgeID].to);
							SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
							SearchList[asNavEdgeList[edgeID].to].isValid = true;
						}
					}
				}
				edgeIndex = edgeIndex + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	/// <summary>
	/// Searches from the node nearest startVec, with the heuristic measured to the node nearest
	/// hideFromPos. It stops when a newly found neighbour has both side points blocked from the
	/// threat, and the path then ends at the node being expanded, not at that neighbour. With no
	/// goal test, it returns null if no such neighbour turns up.
	/// </summary>
	public int[] findCoverPath(Vector3 startVec, Vector3 hideFromPos)
	{
		int layerMask = 1 << 8;
		layerMask = (~layerMask);
		int current = 0;
		float heuristic = 0;
		float gCost = 0;
		if (!isInit)
		{
			return null;
		}
		int edgeID = 0;
		while (edgeID < asNumEdges)
		{
			ShortestPath[edgeID].from = - 1;
			ShortestPath[edgeID].to = - 1;
			ShortestPath[edgeID].isValid = false;
			SearchList[edgeID].isValid = false;
			FCostArray[edgeID] = 0;
			GCostArray[edgeID] = 0;
			edgeID = edgeID + 1;
		}
		edgeID = 0;
		endNodeID = findPoint(hideFromPos);
		startNodeID = findPoint(startVec);
		// Both ends are raised 0.6 units before the line-of-sight tests. For start (0,0,0) and
		// threat (0,0,10), the side vector below works out to (-1,0,0).
		Vector3 raisedStart = startVec + new Vector3(0, 0.6f, 0);
		Vector3 raisedThreat = hideFromPos + new Vector3(0, 0.6f, 0);
		// Horizontal vector perpendicular to the start-to-threat offset (x and z swapped, one negated),
		// giving two side points either side of the start.
		Vector3 side = new Vector3(raisedStart.z - raisedThreat.z, 0, raisedThreat.x - raisedStart.x).normalized;
		// When both side rays are blocked the character is already hidden, so it gets a two-entry
		// path that stays on its start node, which is then also its end node.
		if (Physics.Linecast(raisedStart + side, raisedThreat, layerMask) && Physics.Linecast(raisedStart - side, raisedThreat, layerMask))
		{
			endNodeID = startNodeID;
			int[] stayPath = new int[2];
			stayPath[0] = startNodeID;
			stayPath[1] = startNodeID;
			return stayPath;
		}
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			current = indexedPriorityQueueLow.Pop();
			ShortestPath[current] = SearchList[current];
			int edgeIndex = 0;
			while (edgeIndex < asNavNodeList[current].edgeIDs.Length)
			{
				edgeID = asNavNodeList[current].edgeIDs[edgeIndex];
				heuristic = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[edgeID].to].position);
				gCost = GCostArray[current] + asNavEdgeList[edgeID].cost;
				if (!SearchList[asNavEdgeList[edgeID].to].isValid)
				{
					FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
					GCostArray[asNavEdgeList[edgeID].to] = gCost;
					indexedPriorityQueueLow.Insert(asNavEdgeList[edgeID].to);
					SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
					SearchList[asNavEdgeList[edgeID].to].isValid = true;
					// Neighbour side points use the node's own height, while the threat end stays
					// raised.
					Vector3 sidePoint = asNavNodeList[asNavEdgeList[edgeID].to].position + side;
					Vector3 otherSidePoint = asNavNodeList[asNavEdgeList[edgeID].to].position - side;
					if (Physics.Linecast(sidePoint, raisedThreat, layerMask))
					{
						if (Physics.Linecast(otherSidePoint, raisedThreat, layerMask))
						{
							// The current node, already popped and linked, is used as the end, so
							// GetPathToTarget can walk back from it.
							endNodeID = current;
							return GetPathToTarget();
						}
					}
				}
				else
				{
					if (gCost < GCostArray[asNavEdgeList[edgeID].to])
					{
						if (!ShortestPath[asNavEdgeList[edgeID].to].isValid)
						{
							FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
							GCostArray[asNavEdgeList[edgeID].to] = gCost;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[edgeID].to);
							SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
							SearchList[asNavEdgeList[edgeID].to].isValid = true;
						}
					}
				}
				edgeIndex = edgeIndex + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	/// <summary>
	/// Same search and stop test as findBasicPath, with the goal taken from sneekUpOnPos; the shown
	/// loop adds no extra cost or visibility check.
	/// </summary>
	public int[] findSneekUpPath(Vector3 startVec, Vector3 sneekUpOnPos)
	{
		int current = 0;
		float heuristic = 0;
		float gCost = 0;
		if (!isInit)
		{
			return null;
		}
		int edgeID = 0;
		while (edgeID < asNumEdges)
		{
			ShortestPath[edgeID].from = - 1;
			ShortestPath[edgeID].to = - 1;
			ShortestPath[edgeID].isValid = false;
			SearchList[edgeID].isValid = false;
			FCostArray[edgeID] = 0;
			GCostArray[edgeID] = 0;
			edgeID = edgeID + 1;
		}
		edgeID = 0;
		endNodeID = findPoint(sneekUpOnPos);
		startNodeID = findPoint(startVec);
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			current = indexedPriorityQueueLow.Pop();
			ShortestPath[current] = SearchList[current];
			if (current == endNodeID)
			{
				return GetPathToTarget();
			}
			int edgeIndex = 0;
			while (edgeIndex < asNavNodeList[current].edgeIDs.Length)
			{
				edgeID = asNavNodeList[current].edgeIDs[edgeIndex];
				heuristic = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[edgeID].to].position);
				gCost = GCostArray[current] + asNavEdgeList[edgeID].cost;
				if (!SearchList[asNavEdgeList[edgeID].to].isValid)
				{
					FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
					GCostArray[asNavEdgeList[edgeID].to] = gCost;
					indexedPriorityQueueLow.Insert(asNavEdgeList[edgeID].to);
					SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
					SearchList[asNavEdgeList[edgeID].to].isValid = true;
				}
				else
				{
					if (gCost < GCostArray[asNavEdgeList[edgeID].to])
					{
						if (!ShortestPath[asNavEdgeList[edgeID].to].isValid)
						{
							FCostArray[asNavEdgeList[edgeID].to] = gCost + heuristic;
							GCostArray[asNavEdgeList[edgeID].to] = gCost;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[edgeID].to);
							SearchList[asNavEdgeList[edgeID].to] = asNavEdgeList[edgeID];
							SearchList[asNavEdgeList[edgeID].to].isValid = true;
						}
					}
				}
				edgeIndex = edgeIndex + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	/// <summary>
	/// Draws the last search's parent chain in red from endNodeID back to startNodeID. Nothing is
	/// drawn before Init, because ShortestPath is null, or after a failed search, because endNodeID
	/// is -1.
	/// </summary>
	public void OnDrawGizmos()
	{
		int node = 0;
		Gizmos.color = Color.red;
		if (ShortestPath != null)
		{
			node = endNodeID;
			while (node != startNodeID && node >= 0)
			{
				Gizmos.DrawLine(asNavNodeList[ShortestPath[node].from].position, asNavNodeList[ShortestPath[node].to].position);
				node = ShortestPath[node].from;
			}
		}
	}

	public void Main()
	{
	}
}
