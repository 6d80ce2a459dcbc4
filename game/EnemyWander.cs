using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

/// <summary>
/// Enemy that wanders nav-mesh paths, turns toward and fires at the player, and dodges or targets
/// rockets aimed at it.
/// </summary>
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
	/// State values: 1 wander and search, 2 engage player, 3 sidestep a rocket, 4 hold and aim at a
	/// rocket.
	/// </summary>
	public int state = 1;
	public bool isShootingMissiles = false;
	private Game game;
	private bool hasNodeMesh = false;
	private bool turnedOn = false;
	private float delayFirstFire = 0f;
	private float delayStateChange = 0f;
	private NodeMesh nodeMeshScript;
	private float nextFire = 0f;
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
	/// <summary>
	/// curDistance and lastDistance track progress to the current node; 10 is the reset value for
	/// lastDistance, so the first reading counts as progress only when under 10 units.
	/// </summary>
	private float curDistance = 1;
	private float lastDistance = 10;
	
	public void Awake()
	{
		// Renderers start hidden until LocalTurnOn enables them.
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
		// No shot is allowed until delayFirstFireTime seconds after Start.
		delayFirstFire = delayFirstFireTime + Time.time;
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		if (!nodeMesh) {
			// Falls back to a NodeMesh under the grandparent, so the enemy must be nested two
			// levels below it.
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
			hasNodeMesh = true;
			nodeMeshScript = (NodeMesh)nodeMesh.GetComponent(typeof(NodeMesh));
			aStar = (AStar)gameObject.GetComponent(typeof(AStar));
			nodeList = nodeMeshScript.getNavNodeList();
			// AStar must sit on the same GameObject; it is set up only when a node mesh exists.
			aStar.Init(nodeMeshScript.getNumNodes(), nodeList, nodeMeshScript.getNumEdges(), nodeMeshScript.getNavEdgeList());
		}
		target = playerTrans = GameObject.FindWithTag("Player").transform;
		if (!target && Debug.isDebugBuild)
			Debug.LogError("Target not found.", this);
		myCharController = (CharacterController)GetComponent(typeof(CharacterController));
		if (myCharController == null && Debug.isDebugBuild)
			Debug.LogError("myCharController == null", this);
		animation.wrapMode = WrapMode.Once;
		animation["shooting"].wrapMode = WrapMode.Once;
		animation["shooting"].layer = 1;
		animation.Stop();
	}

	public bool CanSeeTarget()
	{
		RaycastHit hit = default(RaycastHit);
		// Sight line is raised 0.5 units on both ends; anything hit first other than the target
		// blocks sight.
		if (Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), target.position + new Vector3(0f, 0.5f, 0f), out hit))
			return hit.transform == target;
		return false;
	}

	public bool CanFireTarget()
	{
		RaycastHit hit = default(RaycastHit);
		// Layers 9, 10 and 11 are excluded from the firing ray, which reaches 20 units along
		// mount0's up axis.
		int num = 1 << 9 | 1 << 11 | 1 << 10;
		num = ~num;
		if (delayFirstFire < Time.time && Physics.Linecast(mount0Node.position, mount0Node.position + mount0Node.up * 20, out hit, num) && hit.transform == target && testForWallsEnemies())
			return true;
		return false;
	}

	/// <summary>
	/// Returns false when either of two parallel rays 0.5 units left and right of the barrel hits
	/// something on layer 8 other than the target, or when a 0.4-radius capsule to the target
	/// overlaps anything outside layers 8 to 11.
	/// </summary>
	public bool testForWallsEnemies()
	{
		RaycastHit hit = default(RaycastHit);
		int num = 1 << 8;
		Vector3 vector = mount0Node.up;
		vector = Vector3.Normalize(vector);
		Vector3 up = Vector3.up;
		Vector3 vector2 = Vector3.Cross(vector, up);
		Vector3 origin = mount0Node.position + vector2.normalized * 0.5f;
		Vector3 origin2 = mount0Node.position - vector2.normalized * 0.5f;
		if (Physics.Raycast(origin, vector, out hit, float.PositiveInfinity, num) && hit.transform != target)
			return false;
		if (Physics.Raycast(origin2, vector, out hit, float.PositiveInfinity, num) && hit.transform != target)
			return false;
		num = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
		num = ~num;
		if (Physics.CheckCapsule(mount0Node.position, target.position + new Vector3(0f, 0.6f, 0f), 0.4f, num))
			return false;
		return true;
	}

	public void AttackPlayer()
	{
		if (nextFire < Time.time)
		{
			// Fire rate is tied to the shooting clip length.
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
			// If the distance to the node did not shrink since last frame the enemy is stuck or
			// overshot, so the path is dropped and a new one found next call.
			if (!(curDistance < lastDistance))
			{
				curDistance = 0;
				lastDistance = 10;
				resetPath();
			}
			else if (curDistance < moveTolerance)
			{
				curDistance = 0;
				lastDistance = 10;
				pathNum = checked(pathNum + 1);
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
		EnemyWander enemyWander = this;
		if (game.isEnemyPaused() || isDead)
			return;
		if (!hasNodeMesh)
			return;
		int num = state;
		if (num == 1)
		{
			if (enemyWander.CanSeeTarget())
			{
				if ((double)delayStateChange < (double)Time.time)
				{
					delayStateChange = Time.time + delayStateChangeTime;
					state = 2;
				}
			}
			else
			{
				// Sweeps the head from startAngle to endAngle; the lerp reaches endAngle after
				// 1/lookRotSpeed seconds, e.g. 2 s at 0.5.
				curAngle = Mathf.Lerp(startAngle, endAngle, (Time.time - nextSearch) * lookRotSpeed);
				rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
				// Exact equality works because Lerp clamps t at 1 and returns endAngle itself.
				if ((double)curAngle == (double)endAngle)
				{
					startAngle = endAngle;
					endAngle = checked((int)(UnityEngine.Random.value * 360));
					nextSearch = Time.time;
				}
				enemyWander.WanderAround();
				enemyWander.CheckForProjectiles();
				return;
			}
		}
		else
		{
			Vector3 vector;
			float num2;
			if (num == 2)
			{
				// Leaving state 2 waits for the current shot to finish and for the state-change
				// delay.
				if (!enemyWander.CanSeeTarget() && nextFire < Time.time)
				{
					if ((double)delayStateChange < (double)Time.time)
					{
						delayStateChange = Time.time + delayStateChangeTime;
						state = 1;
					}
					return;
				}
				if (target)
				{
					// Restarts the lerp clock each second so the turn keeps easing toward a moving
					// target.
					if ((double)(Time.time - nextSearch) > 1.0)
						nextSearch = Time.time;
					vector = target.position - mount0Node.position;
					num2 = Mathf.Atan2(vector.x, vector.z);
					// Radians to degrees; Atan2(x, z) gives a yaw measured from +Z.
					num2 *= 57.29578f;
					curAngle = Mathf.LerpAngle(curAngle, num2, (Time.time - nextSearch) * lookRotSpeed);
					rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
					endAngle = checked((int)num2);
					startAngle = checked((int)curAngle);
				}
				if (enemyWander.CanFireTarget())
					enemyWander.AttackPlayer();
				enemyWander.WanderAround();
				enemyWander.CheckForProjectiles();
				return;
			}
			if (num == 3)
			{
				if ((double)Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(evadePosition.x, evadePosition.z)) < (double)moveTolerance)
					state = 1;
				else
					enemyWander.MoveTowards(evadePosition);
				// Resetting the distance pair keeps wander progress checks from comparing against
				// positions from before the detour.
				curDistance = 0;
				lastDistance = 10;
				return;
			}
			if (num == 4)
			{
				if (target)
				{
					vector = target.position - mount0Node.position;
					num2 = Mathf.Atan2(vector.x, vector.z);
					num2 *= 57.29578f;
					curAngle = Mathf.LerpAngle(curAngle, num2, (Time.time - nextSearch) * lookRotSpeed);
					rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
					endAngle = checked((int)num2);
					startAngle = checked((int)curAngle);
				}
				if (enemyWander.CanFireTarget())
					enemyWander.AttackPlayer();
				enemyWander.CheckForProjectiles();
				curDistance = 0;
				lastDistance = 10;
				return;
			}
			MonoBehaviour.print("how did we get here?");
		}
	}

	public void LateUpdate()
	{
		// Reapplied after animation so the animated rotation does not override the aim.
		rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0f);
	}

	public void CheckForProjectiles()
	{
		Transform projectile = LocalCheckForProjectiles();
		if (projectile != null)
		{
			if (state == 3 || state == 4)
				return;
			// 80% of detected rockets are targeted; otherwise the enemy tries to sidestep 2 units
			// perpendicular to the rocket, and targets it when that spot is blocked.
			if (UnityEngine.Random.value < 0.8f)
			{
				state = 4;
				target = projectile;
				nextSearch = Time.time;
				return;
			}
			// Perpendicular in the horizontal plane: (z, 0, -x) of the rocket's forward.
			Vector3 vector = new Vector3(projectile.forward.z, 0, projectile.forward.x * -1);
			evadePosition = transform.position + vector.normalized * 2;
			if (!Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), evadePosition + new Vector3(0f, 0.5f, 0f)))
				state = 3;
			else
			{
				state = 4;
				target = projectile;
				nextSearch = Time.time;
			}
		}
		else if (state == 3 || state == 4)
		{
			target = playerTrans;
			nextSearch = Time.time;
			state = 1;
		}
	}

	public bool LocalTurnOn()
	{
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
		int num = 1 << 8;
		Vector3 vector = position - transform.position;
		Vector3 up = default(Vector3);
		up.x = vector.z * -1;
		up.y = 0;
		up.z = vector.x;
		vector.y = 0;
		if (Physics.Linecast(transform.position + new Vector3(0f, 0.5f, 0f), position + new Vector3(0f, 0.5f, 0f), out hit, num))
			vector += up * 0.5f;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(vector), rotationSpeed * Time.deltaTime);
		// Keeps the body upright, keeping only yaw.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
		Vector3 vector2 = transform.TransformDirection(Vector3.forward);
		float num2 = Vector3.Dot(vector2, vector.normalized);
		// Speed scales with how well the body faces the goal; facing away gives zero, so it turns
		// in place first.
		num2 = Mathf.Clamp01(num2);
		// A frame spent turning in place makes no progress, so the next progress check starts afresh.
		if (num2 == 0)
			lastDistance = 10;
		vector = vector2 * speed * num2;
		myCharController.SimpleMove(vector);
	}

	public void resetPath()
	{
		path = null;
		pathNum = 0;
	}

	public Transform LocalCheckForProjectiles()
	{
		RaycastHit hit = default(RaycastHit);
		Transform transform = null;
		Collider[] array = null;
		int num = 1 << 8;
		Rocket rocket = null;
		// Only colliders on layer 8 within 15 units are checked.
		array = Physics.OverlapSphere(this.transform.position, 15f, num);
		int num2 = 0;
		Collider[] array2 = array;
		for (int num3 = array2.Length; num2 < num3; num2 = checked(num2 + 1))
		{
			if (array2[num2].gameObject.tag == "Projectile")
			{
				num = 1 << 8;
				rocket = (Rocket)array2[num2].gameObject.GetComponent(typeof(Rocket));
				// Casts from 0.2 s ahead along the rocket's velocity; the rocket counts only if
				// that ray reaches this enemy first.
				if (Physics.Raycast(rocket.transform.position + rocket.velocity * 0.2f, rocket.velocity, out hit, Mathf.Infinity, num) && hit.transform == this.transform)
				{
					num = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
					num = ~num;
					// Returns the rocket only when the capsule from mount0 to it is free of layers
					// other than 8 to 11, so it could be shot at.
					if (!Physics.CheckCapsule(mount0Node.position, rocket.transform.position, 0.5f, num))
						return rocket.transform;
				}
			}
		}
		return transform;
	}
}
