using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AStar : MonoBehaviour
{
	private float[] GCostArray;

	private float[] FCostArray;

	private NavEdge[] ShortestPath;

	private NavEdge[] SearchList;

	private int startNodeID;

	private int endNodeID;

	private int asNumNodes;

	private int asNumEdges;

	private NavNode[] asNavNodeList;

	private NavEdge[] asNavEdgeList;

	private bool isInit;

	private bool isPathSmoothing;

	private bool isMultiNodePathSmoothing;

	public AStar()
	{
		isInit = false;
		isPathSmoothing = true;
		isMultiNodePathSmoothing = false;
	}

	public void Init(int numNodes, NavNode[] NavNodeList, int numEdges, NavEdge[] NavEdgeList)
	{
		// The per-node arrays are sized by edge count, not node count, and are indexed by node ID,
		// so this assumes numEdges >= numNodes.
		GCostArray = new float[numEdges];
		FCostArray = new float[numEdges];
		ShortestPath = new NavEdge[numEdges];
		SearchList = new NavEdge[numEdges];
		asNumNodes = numNodes;
		asNumEdges = numEdges;
		asNavNodeList = NavNodeList;
		asNavEdgeList = NavEdgeList;
		// The new arrays can never be null, so only a null node or edge list resets every field
		// and leaves the search calls returning null.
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

	public int findPoint(Vector3 point)
	{
		int num = 0;
		float num2 = 0;
		int num3 = - 1;
		// Nodes a million units or more away are never picked; returns -1 when no node is within
		// that range and in clear line of sight.
		float num4 = 1e+06f;
		// Layer mask of every layer except layer 8, so colliders on layer 8 never block sight
		// lines, capsule checks or cover tests.
		int num5 = 1 << 8;
		num5 = (~num5);
		for (num = 0; num < asNumNodes; num = num + 1)
		{
			num2 = Vector3.Distance(point, asNavNodeList[num].position);
			if (num2 < num4)
			{
				// Distance is checked first so the costlier linecast runs only for nodes that
				// would beat the current best.
				if (!Physics.Linecast(point, asNavNodeList[num].position, num5))
				{
					num4 = num2;
					num3 = num;
				}
			}
		}
		return num3;
	}

	public int[] GetPathToTarget()
	{
		if (endNodeID < 0)
		{
			return null;
		}
		ArrayList arrayList = new ArrayList();
		int num = endNodeID;
		int num2 = 0;
		int num3 = 1 << 8;
		num3 = (~num3);
		arrayList.Add(num);
		// ShortestPath is indexed by node ID and holds the edge that reached that node, so
		// following .from walks back to the start; the from >= 0 test stops at the start node,
		// whose entry keeps the reset value of -1.
		while (num != startNodeID && ShortestPath[num].from >= 0)
		{
			num2 = ShortestPath[num].from;
			if (isPathSmoothing)
			{
				if (isMultiNodePathSmoothing)
				{
					while (num2 != startNodeID && ShortestPath[num2].from >= 0)
					{
						// A hit means a 0.4-radius capsule cannot pass directly, so the walk keeps
						// the node just before the blocked skip and stops.
						if (Physics.CheckCapsule(asNavNodeList[num].position, asNavNodeList[ShortestPath[num2].from].position, 0.4f, num3))
						{
							num = num2;
							break;
						}
						num2 = ShortestPath[num2].from;
					}
					if (num2 == startNodeID)
					{
						num = num2;
					}
				}
				else
				{
					// Single-node smoothing drops the middle node when a capsule from the current
					// node to the node two steps back is clear. Example: path 5<-3<-1 with a clear
					// capsule from 5 to 1 gives 1,5.
					if (num2 != startNodeID && ShortestPath[num2].from >= 0)
					{
						if (Physics.CheckCapsule(asNavNodeList[num].position, asNavNodeList[ShortestPath[num2].from].position, 0.4f, num3))
						{
							num = num2;
						}
						else
						{
							num = ShortestPath[num2].from;
						}
					}
					else
					{
						num = num2;
					}
				}
			}
			else
			{
				num = num2;
			}
			arrayList.Add(num);
		}
		// The walk runs from target to start, so reversing gives start-first order for the caller.
		arrayList.Reverse();
		return (int[])arrayList.ToArray(typeof(int));
	}

	public int[] findBasicPath(Vector3 startVec, Vector3 endVec)
	{
		int num = 0;
		float num2 = 0;
		float num3 = 0;
		if (!isInit)
		{
			return null;
		}
		int num4 = 0;
		while (num4 < asNumEdges)
		{
			// Every search reuses the same arrays, so all state from the previous call is cleared
			// first.
			ShortestPath[num4].from = - 1;
			ShortestPath[num4].to = - 1;
			ShortestPath[num4].isValid = false;
			SearchList[num4].isValid = false;
			FCostArray[num4] = 0;
			GCostArray[num4] = 0;
			num4 = num4 + 1;
		}
		num4 = 0;
		endNodeID = findPoint(endVec);
		startNodeID = findPoint(startVec);
		// The queue orders node IDs by their FCostArray value, so that array must be updated
		// before Insert or ChangePriority.
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			num = indexedPriorityQueueLow.Pop();
			ShortestPath[num] = SearchList[num];
			if (num == endNodeID)
			{
				return GetPathToTarget();
			}
			int num5 = 0;
			while (num5 < asNavNodeList[num].edgeIDs.Length)
			{
				num4 = asNavNodeList[num].edgeIDs[num5];
				// Heuristic is straight-line distance from the neighbour to the target node.
				num2 = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[num4].to].position);
				num3 = GCostArray[num] + asNavEdgeList[num4].cost;
				if (!SearchList[asNavEdgeList[num4].to].isValid)
				{
					FCostArray[asNavEdgeList[num4].to] = num3 + num2;
					GCostArray[asNavEdgeList[num4].to] = num3;
					indexedPriorityQueueLow.Insert(asNavEdgeList[num4].to);
					SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
					SearchList[asNavEdgeList[num4].to].isValid = true;
				}
				else
				{
					if (num3 < GCostArray[asNavEdgeList[num4].to])
					{
						// A node already popped into ShortestPath is settled and is not reopened
						// even when a cheaper cost turns up.
						if (!ShortestPath[asNavEdgeList[num4].to].isValid)
						{
							FCostArray[asNavEdgeList[num4].to] = num3 + num2;
							GCostArray[asNavEdgeList[num4].to] = num3;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[num4].to);
							SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
							SearchList[asNavEdgeList[num4].to].isValid = true;
						}
					}
				}
				num5 = num5 + 1;
			}
		}
		// -1 marks no path, so GetPathToTarget and OnDrawGizmos have nothing to follow.
		endNodeID = - 1;
		return null;
	}

	public int[] findWanderPath(Vector3 startVec, int wanderDist)
	{
		int num = 0;
		float num3 = 0;
		if (!isInit)
		{
			return null;
		}
		int num4 = 0;
		while (num4 < asNumEdges)
		{
			ShortestPath[num4].from = - 1;
			ShortestPath[num4].to = - 1;
			ShortestPath[num4].isValid = false;
			SearchList[num4].isValid = false;
			FCostArray[num4] = 0;
			GCostArray[num4] = 0;
			num4 = num4 + 1;
		}
		num4 = 0;
		startNodeID = findPoint(startVec);
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			num = indexedPriorityQueueLow.Pop();
			endNodeID = num;
			ShortestPath[num] = SearchList[num];
			// The first popped node whose path cost reaches wanderDist ends the walk. Example:
			// wanderDist 10 stops at the first node with cost 10 or more.
			if (!(GCostArray[num] < (float)wanderDist))
			{
				return GetPathToTarget();
			}
			int num5 = 0;
			while (num5 < asNavNodeList[num].edgeIDs.Length)
			{
				num4 = asNavNodeList[num].edgeIDs[num5];
				num3 = GCostArray[num] + asNavEdgeList[num4].cost;
				if (!SearchList[asNavEdgeList[num4].to].isValid)
				{
					// Random noise up to wanderDist replaces the heuristic, so the pop order, and
					// the route found, changes from call to call.
					FCostArray[asNavEdgeList[num4].to] = num3 + UnityEngine.Random.value * (float)wanderDist;
					GCostArray[asNavEdgeList[num4].to] = num3;
					indexedPriorityQueueLow.Insert(asNavEdgeList[num4].to);
					SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
					SearchList[asNavEdgeList[num4].to].isValid = true;
				}
				else
				{
					if (num3 < GCostArray[asNavEdgeList[num4].to])
					{
						if (!ShortestPath[asNavEdgeList[num4].to].isValid)
						{
							FCostArray[asNavEdgeList[num4].to] = num3 + UnityEngine.Random.value * (float)wanderDist;
							GCostArray[asNavEdgeList[num4].to] = num3;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[num4].to);
							SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
							SearchList[asNavEdgeList[num4].to].isValid = true;
						}
					}
				}
				num5 = num5 + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	public int[] findCoverPath(Vector3 startVec, Vector3 hideFromPos)
	{
		int num = 1 << 8;
		num = (~num);
		int num2 = 0;
		float num3 = 0;
		float num4 = 0;
		if (!isInit)
		{
			return null;
		}
		int num6 = 0;
		while (num6 < asNumEdges)
		{
			ShortestPath[num6].from = - 1;
			ShortestPath[num6].to = - 1;
			ShortestPath[num6].isValid = false;
			SearchList[num6].isValid = false;
			FCostArray[num6] = 0;
			GCostArray[num6] = 0;
			num6 = num6 + 1;
		}
		num6 = 0;
		endNodeID = findPoint(hideFromPos);
		startNodeID = findPoint(startVec);
		// Raised by 0.6 so the rays run above ground level rather than along the floor.
		Vector3 vector = startVec + new Vector3(0, 0.6f, 0);
		Vector3 vector2 = hideFromPos + new Vector3(0, 0.6f, 0);
		// Horizontal vector perpendicular to the start-to-threat offset (x and z swapped, one negated),
		// giving two side points either side of the start.
		Vector3 normalized = new Vector3(vector.z - vector2.z, 0, vector2.x - vector.x).normalized;
		// When both side rays are blocked the character is already hidden, so it gets a two-entry
		// path that stays on its start node, which is then also its end node.
		if (Physics.Linecast(vector + normalized, vector2, num) && Physics.Linecast(vector - normalized, vector2, num))
		{
			endNodeID = startNodeID;
			int[] array = new int[2];
			array[0] = startNodeID;
			array[1] = startNodeID;
			return array;
		}
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			num2 = indexedPriorityQueueLow.Pop();
			ShortestPath[num2] = SearchList[num2];
			int num7 = 0;
			while (num7 < asNavNodeList[num2].edgeIDs.Length)
			{
				num6 = asNavNodeList[num2].edgeIDs[num7];
				// The heuristic pulls the search toward the threat's nearest node.
				num3 = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[num6].to].position);
				num4 = GCostArray[num2] + asNavEdgeList[num6].cost;
				if (!SearchList[asNavEdgeList[num6].to].isValid)
				{
					FCostArray[asNavEdgeList[num6].to] = num4 + num3;
					GCostArray[asNavEdgeList[num6].to] = num4;
					indexedPriorityQueueLow.Insert(asNavEdgeList[num6].to);
					SearchList[asNavEdgeList[num6].to] = asNavEdgeList[num6];
					SearchList[asNavEdgeList[num6].to].isValid = true;
					Vector3 position = asNavNodeList[asNavEdgeList[num6].to].position + normalized;
					Vector3 position2 = asNavNodeList[asNavEdgeList[num6].to].position - normalized;
					// A neighbour counts as cover only if rays from both its side points to the
					// threat are blocked.
					if (Physics.Linecast(position, vector2, num))
					{
						if (Physics.Linecast(position2, vector2, num))
						{
							// The path ends at the node being expanded, not at the hidden
							// neighbour, so the route stops one node short of cover.
							endNodeID = num2;
							return GetPathToTarget();
						}
					}
				}
				else
				{
					if (num4 < GCostArray[asNavEdgeList[num6].to])
					{
						if (!ShortestPath[asNavEdgeList[num6].to].isValid)
						{
							FCostArray[asNavEdgeList[num6].to] = num4 + num3;
							GCostArray[asNavEdgeList[num6].to] = num4;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[num6].to);
							SearchList[asNavEdgeList[num6].to] = asNavEdgeList[num6];
							SearchList[asNavEdgeList[num6].to].isValid = true;
						}
					}
				}
				num7 = num7 + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	public int[] findSneekUpPath(Vector3 startVec, Vector3 sneekUpOnPos)
	{
		int num = 0;
		float num2 = 0;
		float num3 = 0;
		if (!isInit)
		{
			return null;
		}
		int num4 = 0;
		while (num4 < asNumEdges)
		{
			ShortestPath[num4].from = - 1;
			ShortestPath[num4].to = - 1;
			ShortestPath[num4].isValid = false;
			SearchList[num4].isValid = false;
			FCostArray[num4] = 0;
			GCostArray[num4] = 0;
			num4 = num4 + 1;
		}
		num4 = 0;
		endNodeID = findPoint(sneekUpOnPos);
		startNodeID = findPoint(startVec);
		IndexedPriorityQueueLow indexedPriorityQueueLow = new IndexedPriorityQueueLow(FCostArray, asNumNodes);
		indexedPriorityQueueLow.Insert(startNodeID);
		while (!indexedPriorityQueueLow.Empty())
		{
			num = indexedPriorityQueueLow.Pop();
			ShortestPath[num] = SearchList[num];
			if (num == endNodeID)
			{
				return GetPathToTarget();
			}
			int num5 = 0;
			while (num5 < asNavNodeList[num].edgeIDs.Length)
			{
				num4 = asNavNodeList[num].edgeIDs[num5];
				num2 = Vector3.Distance(asNavNodeList[endNodeID].position, asNavNodeList[asNavEdgeList[num4].to].position);
				num3 = GCostArray[num] + asNavEdgeList[num4].cost;
				if (!SearchList[asNavEdgeList[num4].to].isValid)
				{
					FCostArray[asNavEdgeList[num4].to] = num3 + num2;
					GCostArray[asNavEdgeList[num4].to] = num3;
					indexedPriorityQueueLow.Insert(asNavEdgeList[num4].to);
					SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
					SearchList[asNavEdgeList[num4].to].isValid = true;
				}
				else
				{
					if (num3 < GCostArray[asNavEdgeList[num4].to])
					{
						if (!ShortestPath[asNavEdgeList[num4].to].isValid)
						{
							FCostArray[asNavEdgeList[num4].to] = num3 + num2;
							GCostArray[asNavEdgeList[num4].to] = num3;
							indexedPriorityQueueLow.ChangePriority(asNavEdgeList[num4].to);
							SearchList[asNavEdgeList[num4].to] = asNavEdgeList[num4];
							SearchList[asNavEdgeList[num4].to].isValid = true;
						}
					}
				}
				num5 = num5 + 1;
			}
		}
		endNodeID = - 1;
		return null;
	}

	public void OnDrawGizmos()
	{
		int num = 0;
		Gizmos.color = Color.red;
		if (ShortestPath != null)
		{
			num = endNodeID;
			// Draws the last path found from target back to start; after a failed search endNodeID
			// is -1 and nothing is drawn.
			while (num != startNodeID && num >= 0)
			{
				Gizmos.DrawLine(asNavNodeList[ShortestPath[num].from].position, asNavNodeList[ShortestPath[num].to].position);
				num = ShortestPath[num].from;
			}
		}
	}

	public void Main()
	{
	}
}
