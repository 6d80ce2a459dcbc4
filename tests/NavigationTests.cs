using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Navigation in level2: the hunter room's probed node mesh and its A* path, the patrols' waypoints.</summary>
public class NavigationTests
{
	/// <summary>Loads level2 and, as the hunter does in Start, gives the HunterRoom's search its mesh's lists.</summary>
	static AStar HunterRoomSearch(out NodeMesh mesh)
	{
		Play.Start("level2");
		Transform room = GameObject.Find("HunterRoom").transform;
		mesh = room.GetComponentInChildren<NodeMesh>();
		AStar aStar = room.GetComponentInChildren<AStar>();
		aStar.Init(mesh.getNumNodes(), mesh.getNavNodeList(), mesh.getNumEdges(), mesh.getNavEdgeList());
		return aStar;
	}

	[Fact]
	public void NodeMeshProbesTheFloorAndAStarFindsTheShortestWayRoundAWall()
	{
		NodeMesh mesh;
		AStar aStar = HunterRoomSearch(out mesh);
		// Grid points 1 apart at x -5..5, z 90.5..101.5; left out: the rows at the doors' walls (z 90.5, 101.5), the
		// points by the wall at z 94 (x -5..-1, z 93.5 and 94.5) and those in the door camera trigger (x -2..2, z 91.5).
		Assert.Equal(132 - 11 - 11 - 10 - 5, mesh.getNumNodes());

		Vector3[] path = aStar.findBasicPath(new Vector3(-2.9f, 0.5f, 92.6f), new Vector3(-2.9f, 0.5f, 95.4f))
			.Select(i => mesh.getNavNodeList()[i].position).ToArray();

		Play.Near(new Vector3(-3, 0.5f, 92.5f), path.First());
		Play.Near(new Vector3(-3, 0.5f, 95.5f), path.Last());
		// Every leg keeps the links' 0.25 clearance from the wall (the room's trigger on layer 8 left out).
		for (int i = 1; i < path.Length; i++)
			Assert.False(Physics.CheckCapsule(path[i - 1], path[i], 0.25f, ~(1 << 8)), "leg " + path[i - 1] + " - " + path[i] + " touches the wall");
		// The shortest way is round the wall's east end at x -1, the nodes whose legs can be cut short smoothed away:
		// (-3,92.5) (-2,92.5) (0,93.5) (-1,95.5) (-3,95.5).
		float length = Enumerable.Range(1, path.Length - 1).Sum(i => Vector3.Distance(path[i - 1], path[i]));
		Assert.Equal(3 + 2 * Mathf.Sqrt(5), length, 3);
		Assert.Equal(5, path.Length);
	}

	[Fact]
	public void CoverSearchWithTheThreatOffDiagonallyTellsAHiddenStartFromOnePeekingPastTheWallsEnd()
	{
		NodeMesh mesh;
		AStar aStar = HunterRoomSearch(out mesh);
		// The threat 4 east and 4 north of the start (45 degrees): deep behind the wall (z 94, x -6..-1) the start is
		// hidden, and the answer is its start node twice.
		int[] hidden = aStar.findCoverPath(new Vector3(-4, 0.5f, 92.5f), new Vector3(0, 0.5f, 96.5f));
		Play.Near(new Vector3(-4, 0.5f, 92.5f), mesh.getNavNodeList()[hidden[0]].position);
		Assert.Equal(new[] { hidden[0], hidden[0] }, hidden);
		// Near the wall's end the line to the threat just crosses the wall, but the side point 0.7 to the south-east
		// sees past its end: the start is not hidden yet.
		Vector3 start = new Vector3(-2.5f, 0.5f, 93), threat = new Vector3(1.5f, 0.5f, 97);
		Assert.True(Physics.Linecast(start + Vector3.up * 0.6f, threat + Vector3.up * 0.6f, ~(1 << 8)));
		Assert.False(Physics.Linecast(start + new Vector3(0.707f, 0.6f, -0.707f), threat + Vector3.up * 0.6f, ~(1 << 8)));
		int[] peeking = aStar.findCoverPath(start, threat);
		Assert.False(peeking.Length == 2 && peeking[0] == peeking[1], "answered as already hidden");
	}

	static AutoWayPoint[] Waypoints(string room) { return GameObject.Find(room).GetComponentsInChildren<AutoWayPoint>(); }

	[Fact]
	public void AutoWayPointFindsTheNearestAndConnectsOnlyTheOnesInSight()
	{
		Play.Start("level2");
		AutoWayPoint[] patrol = Waypoints("PatrolRoom"), missile = Waypoints("MissilePatrolRoom");

		Assert.Same(patrol[1], AutoWayPoint.FindClosest(new Vector3(2, 0, 60)));
		Assert.Same(patrol[2], AutoWayPoint.FindClosest(new Vector3(0, 0, 55)));
		Assert.Same(missile[0], AutoWayPoint.FindClosest(new Vector3(-2, 1, 84)));
		// Each sees the others of its room, but for the first, which the patrol standing on it hides; the walls, doors
		// and screens between the rooms hide the rest.
		Assert.Equal(new[] { patrol[1], patrol[2] }, patrol[0].connected);
		Assert.Equal(new[] { patrol[2] }, patrol[1].connected);
		Assert.Equal(new[] { missile[1], missile[2] }, missile[0].connected);
	}
}
