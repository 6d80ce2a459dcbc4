using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Navigation: the probed node mesh and its A* path, patrol waypoints, billboards.</summary>
public class NavigationTests
{
	static BoxCollider Box(string name, Vector3 center, Vector3 size)
	{
		BoxCollider box = Scenes.Add<BoxCollider>(Scenes.Obj(name, null, center));
		box.size = size;
		return box;
	}

	[Fact]
	public void NodeMeshProbesTheFloorAndAStarFindsTheShortestWayRoundAWall()
	{
		Host.Reset(Scenes.Table());
		NodeMesh mesh = null;
		AStar aStar = null;
		Host.Build(() =>
		{
			// Grid points 1 apart at x 0..6, z 0..4, half a unit above a floor whose top is at y 0.
			Box("Floor", new Vector3(3, -0.5f, 2), new Vector3(9, 1, 7));
			// The wall along z 2 covers x 0.5..4.5: its left end is the near way round.
			Box("Wall", new Vector3(2.5f, 1.5f, 2), new Vector3(4, 3, 0.4f));
			GameObject go = Scenes.Obj("NodeMesh", null, new Vector3(0, 0.5f, 0));
			mesh = Scenes.Add<NodeMesh>(go);
			mesh.interval = 1;
			mesh.xSize = 7;
			mesh.zSize = 5;
			aStar = Scenes.Add<AStar>(go);
		});
		Host.Step();
		// As the enemies do in Start: the search gets the mesh's lists.
		aStar.Init(mesh.getNumNodes(), mesh.getNavNodeList(), mesh.getNumEdges(), mesh.getNavEdgeList());
		// The four points inside the wall (x 1..4 at z 2) are left out.
		Assert.Equal(31, mesh.getNumNodes());

		Vector3[] path = aStar.findBasicPath(new Vector3(1.1f, 0.5f, 1.1f), new Vector3(3.1f, 0.5f, 2.9f))
			.Select(i => mesh.getNavNodeList()[i].position).ToArray();

		Play.Near(new Vector3(1, 0.5f, 1), path.First());
		Play.Near(new Vector3(3, 0.5f, 3), path.Last());
		Assert.DoesNotContain(path, p => p.x > 0.5f && p.x < 4.5f && p.z > 1.8f && p.z < 2.2f);
		// Every leg keeps the links' 0.25 clearance: the diagonal (1,1)-(0,2) clips the wall's corner.
		for (int i = 1; i < path.Length; i++)
			Assert.False(Physics.CheckCapsule(path[i - 1], path[i], 0.25f), "leg " + path[i - 1] + " - " + path[i] + " touches the wall");
		// The shortest way is round the near end, 6 (round the far end, straight toward the target at
		// first, is 8): (1,1) (0,1) (0,3) (1,3) (3,3), the nodes between in line smoothed away.
		float length = Enumerable.Range(1, path.Length - 1).Sum(i => Vector3.Distance(path[i - 1], path[i]));
		Assert.Equal(6, length, 3);
		Assert.Equal(5, path.Length);
	}

	[Fact]
	public void AutoWayPointFindsTheNearestAndConnectsOnlyTheOnesInSight()
	{
		Host.Reset(Scenes.Table());
		AutoWayPoint a = null, b = null, c = null;
		Host.Build(() =>
		{
			a = Scenes.Add<AutoWayPoint>(Scenes.Obj("A", null, new Vector3(0, 1, 0)));
			b = Scenes.Add<AutoWayPoint>(Scenes.Obj("B", null, new Vector3(3, 1, 0)));
			c = Scenes.Add<AutoWayPoint>(Scenes.Obj("C", null, new Vector3(0, 1, 5)));
			// Between A and C only: the line from B to C passes the wall's end at x 1.5.
			Box("Wall", new Vector3(0, 1, 2.5f), new Vector3(2, 2, 0.5f));
		});
		Host.Step();

		Assert.Same(b, AutoWayPoint.FindClosest(new Vector3(2, 0, 0.5f)));
		Assert.Same(a, AutoWayPoint.FindClosest(new Vector3(1, 0, 1)));
		Assert.Same(c, AutoWayPoint.FindClosest(new Vector3(0.5f, 1, 3.5f)));
		Assert.Equal(new[] { b }, a.connected);
		Assert.Equal(new[] { a, c }, b.connected);
		Assert.Equal(new[] { b }, c.connected);
	}

	[Fact]
	public void BillboardTurnsToFaceTheMainCameraAfterItMoves()
	{
		Host.Reset(Scenes.Table());
		Transform cam = null, board = null;
		Host.Build(() =>
		{
			GameObject camera = Scenes.Obj("Camera", null, new Vector3(0, 2, -5));
			camera.tag = "MainCamera";
			Scenes.Add<Camera>(camera);
			cam = camera.transform;
			board = Scenes.Add<billboard>(Scenes.Obj("Billboard", null, new Vector3(1, 0, 1))).transform;
		});
		Host.Step();
		Play.Near((cam.position - board.position).normalized, board.forward);

		cam.position = new Vector3(6, 3, 4);
		Host.Step();
		Play.Near((cam.position - board.position).normalized, board.forward);
		Play.Near(new Vector3(5, 3, 3).normalized, board.forward);
	}
}
