/*
 * Drives an enemy that follows A* wander paths over a NodeMesh, sweeps its rotation node while
 * searching, and attacks once it has line of sight to the player. Update dispatches on the integer
 * state each frame. CheckForProjectiles can override that state to shoot at or sidestep a rocket,
 * swapping target from the player to that rocket. Shots are broadcast as Fire or FireAlt to this
 * object and its children. Renderers stay hidden until LocalTurnOn, and Dead stops all behaviour.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class EnemyWander : MonoBehaviour
{
	public float speed = 3f;
	public float rotationSpeed = 0.5f;
	public float delayFireTime = 0.2f;
	public float delaySearchTime = 3f;
	public float moveTolerance = 0.6f;
	public float delayFirstFireTime = 3f;
	public float delayStateChangeTime = 1f;
	public int pathLength = 10;
	public GameObject nodeMesh;
	public bool DontHide = false;
	public float lookRotSpeed = 0.5f;
	/// <summary>
	/// Holds a WANDER_STATES value as an int; Update reads it once per frame, so a change takes
	/// effect on the next frame.
	/// </summary>
	public int state = (int)WANDER_STATES.sWANDER;
	public bool isShootingMissiles = false;
	private Game game;
	private bool hasNodeMesh = false;
	private bool turnedOn = false;
	private float delayFirstFire = 0f;
	/// <summary>
	/// Earliest time the next wander/attack switch may happen.
	/// </summary>
	private float delayStateChange = 0f;
	private NodeMesh nodeMeshScript;
	private float nextFire = 0f;
	/// <summary>
	/// Start time of the current look sweep, used as the origin of the turn factor.
	/// </summary>
	private float nextSearch = 0f;
	private Transform playerTrans;
	private Transform target;
	private Vector3 lookTarget;
	private Transform mount0Node;
	private AStar aStar;
	private int[] path;
	private int pathNum;
	private Vector3 evadePosition;
	private SkinnedMeshRenderer skinRender;
	private MeshRenderer meshRender;
	private bool isBroken = true;
	private bool isDead = false;
	private CharacterController myCharController;
	private float curAngle;
	private Transform rotationNode;
	private int startAngle = 0;
	private int endAngle = 90;
	private NavNode[] nodeList;
	private float curDistance = 1;
	/// <summary>
	/// Distance to the current node last frame. After a reset to 10, a node 10 or more units away
	/// fails the progress check at once and the path is dropped.
	/// </summary>
	private float lastDistance = 10;
	
	public void Awake()
	{
		skinRender = (SkinnedMeshRenderer)GetComponentInChildren(typeof(SkinnedMeshRenderer));
		if (skinRender == null)
		{
			if (Debug.isDebugBuild)
				Debug.LogError("skinRender == null", this);
		}
		else
			skinRender.enabled = false;
		meshRender = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
		if (meshRender == null)
		{
			if (Debug.isDebugBuild)
				Debug.LogError("meshRender == null", this);
		}
		else
			meshRender.enabled = false;
		mount0Node = transform.Find("controller/rotation/mount0");
		if (!mount0Node && Debug.isDebugBuild)
			Debug.LogError("No mount0Node in GameObject", this);
		rotationNode = transform.Find("controller/rotation");
		if (!rotationNode && Debug.isDebugBuild)
			Debug.LogError("No rotationNode in GameObject", this);
	}

	public void Start()
	{
		delayStateChange = Time.time;
		// Firing waits delayFirstFireTime (3 s by default) after Start.
		delayFirstFire = delayFirstFireTime + Time.time;
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		if (!nodeMesh) {
			// Fallback lookup of a NodeMesh among the grandparent's children; this needs the
			// transform to have both a parent and a grandparent.
			NodeMesh foundNodeMesh = (NodeMesh)transform.parent.parent.gameObject.GetComponentInChildren(typeof(NodeMesh));
			if (foundNodeMesh)
				nodeMesh = foundNodeMesh.gameObject;
		}
		if (!nodeMesh)
		{
			if (Debug.isDebugBuild)
				Debug.LogError("No nodeMesh", this);
		}
		else
		{
			// hasNodeMesh gates Update; nodeList is kept so path indices can be turned into
			// positions.
			hasNodeMesh = true;
			nodeMeshScript = (NodeMesh)nodeMesh.GetComponent(typeof(NodeMesh));
			aStar = (AStar)gameObject.GetComponent(typeof(AStar));
			nodeList = nodeMeshScript.getNavNodeList();
			aStar.Init(nodeMeshScript.getNumNodes(), nodeList, nodeMeshScript.getNumEdges(), nodeMeshScript.getNavEdgeList());
		}
		target = playerTrans = GameObject.FindWithTag("Player").transform;
		if (!target && Debug.isDebugBuild)
			Debug.LogError("Target not found.", this);
		myCharController = (CharacterController)GetComponent(typeof(CharacterController));
		if (myCharController == null && Debug.isDebugBuild)
			Debug.LogError("myCharController == null", this);
		// The shooting clip's length also sets the minimum gap between shots.
		animation.wrapMode = WrapMode.Once;
		animation["shooting"].wrapMode = WrapMode.Once;
		animation["shooting"].layer = 1;
		animation.Stop();
	}

	public bool CanSeeTarget()
	{
		RaycastHit hit = default(RaycastHit);
		// True only when the first collider hit between points 0.5 above both is the target.
		if (Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), target.position + new Vector3(0f, 0.5f, 0f), out hit))
			return hit.transform == target;
		return false;
	}

	public bool CanFireTarget()
	{
		RaycastHit hit = default(RaycastHit);
		int layerMask = 1 << 9 | 1 << 11 | 1 << 10;
		layerMask = ~layerMask;
		// Layers 9 to 11 are ignored. After the first-fire delay, a 20-unit line along mount0's up
		// axis must hit the target first, and the sides must be clear.
		if (delayFirstFire < Time.time && Physics.Linecast(mount0Node.position, mount0Node.position + mount0Node.up * 20, out hit, layerMask) && hit.transform == target && testForWallsEnemies())
			return true;
		return false;
	}

	/// <summary>
	/// Two rays 0.5 either side of the aim line, against layer 8, fail on any hit but the target.
	/// Then a 0.4-radius capsule to 0.6 above the target, ignoring layers 8 to 11, fails on any
	/// overlap.
	/// </summary>
	public bool testForWallsEnemies()
	{
		RaycastHit hit = default(RaycastHit);
		int layerMask = 1 << 8;
		Vector3 aimDir = mount0Node.up;
		aimDir = Vector3.Normalize(aimDir);
		Vector3 up = Vector3.up;
		Vector3 side = Vector3.Cross(aimDir, up);
		Vector3 leftOrigin = mount0Node.position + side.normalized * 0.5f;
		Vector3 rightOrigin = mount0Node.position - side.normalized * 0.5f;
		if (Physics.Raycast(leftOrigin, aimDir, out hit, float.PositiveInfinity, layerMask) && hit.transform != target)
			return false;
		if (Physics.Raycast(rightOrigin, aimDir, out hit, float.PositiveInfinity, layerMask) && hit.transform != target)
			return false;
		layerMask = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
		layerMask = ~layerMask;
		if (Physics.CheckCapsule(mount0Node.position, target.position + new Vector3(0f, 0.6f, 0f), 0.4f, layerMask))
			return false;
		return true;
	}

	public void AttackPlayer()
	{
		if (nextFire < Time.time)
		{
			// With a 0.8 s shooting clip, for example, shots come at most once every 0.8 s.
			nextFire = Time.time + animation["shooting"].length;
			if (isShootingMissiles)
				BroadcastMessage("FireAlt");
			else
				BroadcastMessage("Fire");
		}
	}

	public void WanderAround()
	{
		if (path == null)
		{
			if (aStar)
			{
				path = aStar.findWanderPath(transform.position, pathLength);
				pathNum = 0;
			}
		}
		else
		{
			if (nodeList == null)
				return;
			Vector3 nodePosition = nodeList[path[pathNum]].position;
			Vector2 easyPos = new Vector2(nodePosition.x, nodePosition.z);
			Vector2 currentPos = new Vector2(transform.position.x, transform.position.z);
			curDistance = Vector2.Distance(easyPos, currentPos);
			// Progress rule: if this frame is not closer to the node than the last one, the path
			// is dropped and a fresh one is requested on the next call.
			if (!(curDistance < lastDistance))
			{
				curDistance = 0;
				lastDistance = 10;
				resetPath();
			}
			else if (curDistance < moveTolerance)
			{
				// Within moveTolerance (0.6 by default) the next node is taken; past the last
				// node, the path is dropped.
				curDistance = 0;
				lastDistance = 10;
				pathNum++;
				if (!(pathNum < path.Length))
					resetPath();
			}
			else
			{
				lastDistance = curDistance;
				MoveTowards(nodePosition);
			}
		}
	}

	public void Update()
	{
		if (game.isEnemyPaused() || isDead)
			return;
		if (!hasNodeMesh)
			return;
		int currentState = state;
		if (currentState == (int)WANDER_STATES.sWANDER)
		{
			if (CanSeeTarget())
			{
				// While the switch delay runs, a visible target leaves the enemy idle this frame.
				if (delayStateChange < Time.time)
				{
					delayStateChange = Time.time + delayStateChangeTime;
					state = (int)WANDER_STATES.sATTACK;
				}
			}
			else
			{
				// Lerp clamps its factor, so at lookRotSpeed 0.5 a sweep takes 2 s and lands
				// exactly on endAngle, which starts a new sweep toward a random whole angle from 0
				// to 360.
				curAngle = Mathf.Lerp(startAngle, endAngle, (Time.time - nextSearch) * lookRotSpeed);
				rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
				if (curAngle == endAngle)
				{
					startAngle = endAngle;
					endAngle = checked((int)(UnityEngine.Random.value * 360));
					nextSearch = Time.time;
				}
				WanderAround();
				CheckForProjectiles();
				return;
			}
		}
		else
		{
			Vector3 toTarget;
			float targetAngle;
			if (currentState == (int)WANDER_STATES.sATTACK)
			{
				// Attack ends only with the target out of sight and no shot pending.
				if (!CanSeeTarget() && nextFire < Time.time)
				{
					if (delayStateChange < Time.time)
					{
						delayStateChange = Time.time + delayStateChangeTime;
						state = (int)WANDER_STATES.sWANDER;
					}
					return;
				}
				if (target)
				{
					// Restarting nextSearch each second keeps the LerpAngle factor below 0.5 at
					// the default lookRotSpeed, so the yaw eases toward the target rather than
					// snapping.
					if (Time.time - nextSearch > 1.0)
						nextSearch = Time.time;
					toTarget = target.position - mount0Node.position;
					// Atan2(x, z) gives yaw measured from +Z toward +X; 57.29578 converts radians
					// to degrees, so an offset of (1, 0, 1) gives 45.
					targetAngle = Mathf.Atan2(toTarget.x, toTarget.z);
					targetAngle *= 57.29578f;
					curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * lookRotSpeed);
					rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
					endAngle = checked((int)targetAngle);
					startAngle = checked((int)curAngle);
				}
				if (CanFireTarget())
					AttackPlayer();
				WanderAround();
				CheckForProjectiles();
				return;
			}
			if (currentState == (int)WANDER_STATES.sEVADE_PROJECTILE)
			{
				if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(evadePosition.x, evadePosition.z)) < moveTolerance)
					state = (int)WANDER_STATES.sWANDER;
				else
					MoveTowards(evadePosition);
				// Progress values are reset so path following restarts cleanly after evading.
				curDistance = 0;
				lastDistance = 10;
				return;
			}
			if (currentState == (int)WANDER_STATES.sSHOOT_PROJECTILE)
			{
				// Aims at the tracked rocket without moving.
				if (target)
				{
					toTarget = target.position - mount0Node.position;
					targetAngle = Mathf.Atan2(toTarget.x, toTarget.z);
					targetAngle *= 57.29578f;
					curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * lookRotSpeed);
					rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
					endAngle = checked((int)targetAngle);
					startAngle = checked((int)curAngle);
				}
				if (CanFireTarget())
					AttackPlayer();
				CheckForProjectiles();
				curDistance = 0;
				lastDistance = 10;
				return;
			}
			print("how did we get here?");
		}
	}

	/// <summary>
	/// Unity runs LateUpdate after animation is applied, so the yaw set in Update is reapplied over
	/// any animated rotation.
	/// </summary>
	public void LateUpdate()
	{
		rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
	}

	public void CheckForProjectiles()
	{
		Transform projectile = LocalCheckForProjectiles();
		if (projectile != null)
		{
			if (state == (int)WANDER_STATES.sEVADE_PROJECTILE || state == (int)WANDER_STATES.sSHOOT_PROJECTILE)
				return;
			// 80% of the time the rocket becomes the target to shoot at.
			if (UnityEngine.Random.value < 0.8f)
			{
				state = (int)WANDER_STATES.sSHOOT_PROJECTILE;
				target = projectile;
				nextSearch = Time.time;
				return;
			}
			// (z, 0, -x) turns the rocket's forward 90 degrees horizontally, e.g. (0, 0, 1) gives
			// (1, 0, 0); the 2-unit sidestep is used only if the line there is clear.
			Vector3 perpendicular = new Vector3(projectile.forward.z, 0, projectile.forward.x * -1);
			evadePosition = transform.position + perpendicular.normalized * 2;
			if (!Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), evadePosition + new Vector3(0f, 0.5f, 0f)))
				state = (int)WANDER_STATES.sEVADE_PROJECTILE;
			else
			{
				state = (int)WANDER_STATES.sSHOOT_PROJECTILE;
				target = projectile;
				nextSearch = Time.time;
			}
		}
		else if (state == (int)WANDER_STATES.sEVADE_PROJECTILE || state == (int)WANDER_STATES.sSHOOT_PROJECTILE)
		{
			target = playerTrans;
			nextSearch = Time.time;
			state = (int)WANDER_STATES.sWANDER;
		}
	}

	public bool LocalTurnOn()
	{
		// Returns false and shows nothing once Dead has run.
		if (isDead)
			return false;
		turnedOn = true;
		skinRender.enabled = true;
		meshRender.enabled = true;
		return true;
	}

	public void LocalTurnOff()
	{
		if (turnedOn && !DontHide)
		{
			turnedOn = false;
			skinRender.enabled = false;
			meshRender.enabled = false;
		}
	}

	public void Dead()
	{
		isDead = true;
		turnedOn = false;
		skinRender.enabled = false;
		meshRender.enabled = false;
	}

	public void MoveTowards(Vector3 position)
	{
		RaycastHit hit = default(RaycastHit);
		int layerMask = 1 << 8;
		Vector3 heading = position - transform.position;
		Vector3 sideStep = default(Vector3);
		// sideStep is heading rotated 90 degrees in the horizontal plane. Half of it is added when
		// a layer-8 collider lies on the line to the goal, bending the path sideways.
		sideStep.x = heading.z * -1;
		sideStep.y = 0;
		sideStep.z = heading.x;
		heading.y = 0;
		if (Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), position + new Vector3(0f, 0.5f, 0f), out hit, layerMask))
			heading += sideStep * 0.5f;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// Speed scales with how well the facing matches the heading: 60 degrees off gives 0.5, so
		// 1.5 at the default speed of 3; facing away gives 0.
		float curSpeed = Vector3.Dot(forward, heading.normalized);
		curSpeed = Mathf.Clamp01(curSpeed);
		// A frame spent turning in place makes no progress, so the next progress check starts afresh.
		if (curSpeed == 0)
			lastDistance = 10;
		heading = forward * speed * curSpeed;
		myCharController.SimpleMove(heading);
	}

	public void resetPath()
	{
		path = null;
		pathNum = 0;
	}

	/// <summary>
	/// Returns the first Projectile-tagged collider on layer 8 within 15 units whose ray, cast from
	/// 0.2 s ahead along its velocity, hits this enemy first and whose 0.5-radius capsule to mount0
	/// is clear; otherwise null.
	/// </summary>
	public Transform LocalCheckForProjectiles()
	{
		RaycastHit hit = default(RaycastHit);
		Transform result = null;
		Collider[] nearby = null;
		int layerMask = 1 << 8;
		Rocket rocket = null;
		nearby = Physics.OverlapSphere(transform.position, 15f, layerMask);
		for (int i = 0; i < nearby.Length; i++)
		{
			if (nearby[i].gameObject.tag == "Projectile")
			{
				layerMask = 1 << 8;
				rocket = (Rocket)nearby[i].gameObject.GetComponent(typeof(Rocket));
				if (Physics.Raycast(rocket.transform.position + rocket.velocity * 0.2f, rocket.velocity, out hit, Mathf.Infinity, layerMask) && hit.transform == transform)
				{
					layerMask = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
					layerMask = ~layerMask;
					if (!Physics.CheckCapsule(mount0Node.position, rocket.transform.position, 0.5f, layerMask))
						return rocket.transform;
				}
			}
		}
		return result;
	}
}
