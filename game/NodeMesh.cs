/*
 * Builds a grid navigation graph. buildNavMesh samples grid points from this object's position and
 * keeps those with ground below and free space around them. linkNavMesh then joins nearby node
 * pairs that have an unobstructed path between them. linkNavMesh relies on NavNodeList and
 * numNodes from buildNavMesh, so Awake runs the two in that order.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public struct NavNode {
	public Vector3 position;
	public int[] edgeIDs;
}
[System.Serializable]
public struct NavEdge {
	public int from;
	public int to;
	public float cost;
	public bool isValid;
};
[System.Serializable]
public class NodeMesh : MonoBehaviour 
{
	public float height = 0.0f;
	public float interval = 0.0f;
	public int xSize = 0;
	public int zSize = 0;
	
	NavNode[] NavNodeList;
	int maxNodes = 0;
	int numNodes = 0;
	
	NavEdge[] NavEdgeList;
	int numEdges = 0;
	
	int numNodesPerXrow = 0;
	int nextNode = 0;

	// Use this for initialization
	public void Awake () 
	{
		buildNavMesh();
		linkNavMesh();
	}
	
	public int getNumNodes()
	{
		return numNodes;
	}
	public int getNumEdges()
	{
		return numEdges;
	}
	/// <summary>
	/// Getters return the arrays themselves, so changes made by callers alter this graph.
	/// </summary>
	public NavNode[] getNavNodeList()
	{
		return NavNodeList;
	}
	public NavEdge[] getNavEdgeList()
	{
		return NavEdgeList;
	}
	
	
	[ContextMenu ("buildNavMesh")]
	public void buildNavMesh()
	{
		if(xSize <= 0 || zSize <= 0 || !(interval > 0))
		{
			if(Debug.isDebugBuild) Debug.LogError("AStar: xSize, zSize or interval is not a valid value");
			return;
		}
	
		numNodes = 0;
		numEdges = 0;
		// Counts are truncated. For example, xSize 10, zSize 6 and interval 2 give 5 nodes per row
		// and 15 candidates, laid out in +x and +z.
		numNodesPerXrow = (int)(xSize / interval);
		maxNodes = (int)(numNodesPerXrow * (zSize / interval));
		
		Vector3 currPos = Vector3.zero;
		Vector3 CheckPos = Vector3.zero;
		Vector3 topPos = Vector3.zero;
		NavNode newNode = new NavNode();
		
		ArrayList myNavNodeList = new ArrayList();
		
		int i = 0;
		int x = 0, z = 0;
		
		// Every layer except 8 and 9 takes part in the ground and clearance tests.
		int layerMask = 1 << 8 | 1 << 9;
		layerMask = ~layerMask;
		while(i < maxNodes)
		{
			currPos = transform.position;
			currPos.x = currPos.x + x * interval;
			currPos.z = currPos.z + z * interval;
			
			CheckPos = currPos;
			CheckPos.y = CheckPos.y-5;
			
			topPos = currPos;
			topPos.y = topPos.y+5;
		
			// A point is kept if a line from 5 units above it to 5 below hits a collider and no
			// collider lies within 0.4 units of it. All nodes share the transform's height.
			if(Physics.Linecast(topPos, CheckPos, layerMask))
			{
				if(!Physics.CheckSphere(currPos, 0.4f, layerMask))
				{
					numNodes++;
					
					newNode.position = currPos;
					
					myNavNodeList.Add(newNode);
				}
			}
			i++;
			x++;
			if(x >= numNodesPerXrow)
			{	
				x = 0;
				z++;
			}
		}
		NavNodeList = (NavNode[])myNavNodeList.ToArray(typeof(NavNode));
	}
	
	
	[ContextMenu ("linkNavMesh")]
	public void linkNavMesh()
	{
		int i = 0;
		int j = 0;
		
		// Because nodes share one height, 1.5 × interval links straight neighbours (1 × interval)
		// and diagonal ones (about 1.41 ×), but not nodes two cells apart.
		float linkLength = interval * 1.5f;
		float distance;
		
		NavEdge newEdge = new NavEdge();
		ArrayList output = new ArrayList();
		int layerMask = 1 << 8 | 1 << 9;
		
		layerMask = ~layerMask;
		
		numEdges = 0;
		// Each pair is tested in both directions with a 0.25-radius capsule, so a clear link
		// yields two directed edges.
		for(i = 0; i < numNodes; i++)
		{
			for(j = 0; j < numNodes; j++)
			{
				if(i == j)
					continue;
				distance = Vector3.Distance(NavNodeList[i].position , NavNodeList[j].position);
				
				if(distance < linkLength)
				{
					if(!Physics.CheckCapsule(NavNodeList[i].position , NavNodeList[j].position, 0.25f, layerMask))
					{
						numEdges++;
						newEdge = new NavEdge();
						
						newEdge.from = i;
						newEdge.to = j;
						
						newEdge.cost = distance;
						output.Add(newEdge);
					}
				}
			}
		}
		
		NavEdgeList = (NavEdge[])output.ToArray(typeof(NavEdge));
		
		// Node i's edgeIDs holds indices into NavEdgeList of the edges whose from is i.
		for(i = 0; i < numNodes; i++)
		{
			output.Clear();
			for(j = 0; j < NavEdgeList.Length; j++)
			{
				if(NavEdgeList[j].from == i)
					output.Add(j);
			}
			NavNodeList[i].edgeIDs = (int[])output.ToArray(typeof(int));
		}
	}
	
	public void OnDrawGizmos()
	{
		int i = 0;
		if(NavNodeList == null)
			return;
		
		Gizmos.color = Color.yellow;
		for(i = 0; i < numNodes; i++)
		{
			// Marks each node with a 2-unit vertical line; edges are not drawn.
			Gizmos.DrawLine(NavNodeList[i].position+new Vector3(0,1,0), NavNodeList[i].position-new Vector3(0,1,0));
		}
		
		Gizmos.color = Color.green;
	}
}
