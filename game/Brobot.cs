/*
 * A boss enemy that patrols a looping list of waypoints, keeps its gun node turned toward the
 * object tagged Player, and fires on a cooldown by broadcasting FireAlt or FireMultiShot. Start
 * caches renderers and scene objects, moves the spawn platform under the boss and hides the
 * renderers until LocalTurnOn shows them. After the start delay, and while the Game reports
 * enemies unpaused, Update runs one of three modes: patrol and attack, a hit phase that flashes
 * materials and then fires a multi-shot, or an exit sequence begun by ExitLevel. ExitLevel also
 * steps through tutorialData, and each EndTutorial call moves to the next entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class Brobot : UnityEngine.MonoBehaviour
{
    public float speed;
    
	public float rotationSpeed;
	
	public float pickNextWaypointDistance;
	
	public float startDelay;
	
	public float targetAngle;
	
	public UnityEngine.GameObject[] pathPoints;
	
	public float delayFireTime;
	
	/// <summary>
	/// Moved to the boss and played when the exit sequence starts.
	/// </summary>
	public particleEffectManager teleportEffect;
	
	/// <summary>
	/// Seconds from exit start until the boss jumps to SpawnSpot; the exit sequence adds the
	/// current time to it, turning it into an absolute deadline.
	/// </summary>
	public float teleportDelay;
	
	public TutorialInfo[] tutorialData;
	
	public bool forcePosition;
	
	public int curTutorial;
	
	public int curImage;
	
	/// <summary>
	/// Index 0 is the normal mesh material, 1 the normal skinned material, and 2 the flash material
	/// used for both.
	/// </summary>
	public UnityEngine.Material[] myMaterial;
	
	/// <summary>
	/// Absolute time before which AttackPlayer will not fire again.
	/// </summary>
	private float nextFire;
	
	private int curPoint;
	
	private UnityEngine.GameObject curWayPoint;
	
	private UnityEngine.CharacterController controller;
	
	private UnityEngine.Vector3 respawnPos;
	
	private Game game;
	
	private float startDelayTime;
	
	private UnityEngine.Component[] effectArray;
	
	private UnityEngine.Transform mount0Node;
	
	private UnityEngine.Transform rotationNode;
	
	private UnityEngine.Transform target;
	
	private bool wasHit;
	
	/// <summary>
	/// Absolute time when the hit animation ends and the hit phase stops.
	/// </summary>
	private float HitWait;
	
	private bool exited;
	
	private UnityEngine.GameObject SpawnPlat;
	
	private UnityEngine.GameObject SpawnLoc;
	
	private UnityEngine.SkinnedMeshRenderer skinRender;
	
	private UnityEngine.MeshRenderer meshRender;
	
	private float flashTimer;
	
	private bool flashing;
	
	private InGameMenus tutorialScript;
	
	/// <summary>
	/// Exit sequence step: 0 starts the teleport, 1 waits on the teleport and effect deadlines, and
	/// 4 matches neither branch, so the sequence then does nothing more.
	/// </summary>
	private int ExitLevelState;
	
	/// <summary>
	/// Absolute time when the teleport effect is ended.
	/// </summary>
	private float victoryLength;
	
    public Brobot()
	{
		this.speed = 3f;
		this.rotationSpeed = 5;
		this.pickNextWaypointDistance = 2f;
		this.startDelay = 0.5f;
		this.targetAngle = 0;
		this.delayFireTime = 1f;
		this.teleportDelay = 0.3f;
		this.forcePosition = false;
		this.curTutorial = 0;
		this.curImage = 0;
		this.nextFire = 0f;
		this.curPoint = 0;
		this.startDelayTime = 0.5f;
		this.wasHit = false;
		this.HitWait = 0;
		this.exited = false;
		this.flashing = true;
		this.ExitLevelState = 0;
		this.victoryLength = 0f;
	}
	
	public void Start()
	{
		this.skinRender = ((UnityEngine.SkinnedMeshRenderer)this.GetComponentInChildren(typeof(UnityEngine.SkinnedMeshRenderer)));
		if (this.skinRender == null)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogError("skinRender == null", this);
			}
		}
		else
		{
			this.skinRender.enabled = false;
		}
		this.meshRender = ((UnityEngine.MeshRenderer)this.GetComponentInChildren(typeof(UnityEngine.MeshRenderer)));
		if (this.meshRender == null)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogError("meshRender == null", this);
			}
		}
		else
		{
			this.meshRender.enabled = false;
		}
		this.tutorialScript = ((InGameMenus)UnityEngine.GameObject.Find("InGameMenus").GetComponent(typeof(InGameMenus)));
		this.game = ((Game)UnityEngine.GameObject.Find("Game").GetComponent(typeof(Game)));
		this.controller = ((UnityEngine.CharacterController)this.GetComponent(typeof(UnityEngine.CharacterController)));
		if (this.controller == null)
		{
			UnityEngine.Debug.LogError("controller == null", this);
		}
		this.mount0Node = this.transform.Find("controller/rotation/mount0");
		if (!this.mount0Node)
		{
			UnityEngine.Debug.LogError("No mount0Node in GameObject", this);
		}
		this.rotationNode = this.transform.Find("controller/rotation");
		if (!this.rotationNode && UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogError("No rotationNode in GameObject", this);
		}
		this.target = UnityEngine.GameObject.FindWithTag("Player").transform;
		// pathPoints needs at least one entry or this lookup throws.
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
		this.SpawnPlat = UnityEngine.GameObject.Find("SpawnPlatform");
		this.SpawnLoc = UnityEngine.GameObject.Find("SpawnSpot");
		// Vector3 is a struct, so each axis is changed on a copy and written back; the platform
		// takes the boss's x and z but keeps its own height.
		float posX = this.transform.position.x;
		UnityEngine.Vector3 platformPosX = this.SpawnPlat.transform.position;
		platformPosX.x = posX;
		this.SpawnPlat.transform.position = platformPosX;
		float posZ = this.transform.position.z;
		UnityEngine.Vector3 platformPosZ = this.SpawnPlat.transform.position;
		platformPosZ.z = posZ;
		this.SpawnPlat.transform.position = platformPosZ;
		this.respawnPos = this.transform.position;
		// Both clips play once on layers above the base, so they play over the movement animation;
		// hit (layer 2) wins over shoot (layer 1).
		this.animation["shoot"].wrapMode = UnityEngine.WrapMode.Once;
		this.animation["shoot"].layer = 1;
		this.animation["hit"].wrapMode = UnityEngine.WrapMode.Once;
		this.animation["hit"].layer = 2;
	}
	
	public IEnumerator AttackPlayer()
	{
		// Update starts this coroutine every patrol frame; nextFire is set before the first yield,
		// so only one of them fires per cooldown. Example: time 10, delayFireTime 1, shoot length
		// 0.8 gives nextFire 11.8.
		if (this.nextFire < UnityEngine.Time.time)
		{
			this.nextFire = (UnityEngine.Time.time + this.delayFireTime) + this.animation["shoot"].length;
			this.animation.CrossFade("shoot", 0.3f);
			// The shot is sent halfway through the shoot animation.
			yield return new UnityEngine.WaitForSeconds(this.animation["shoot"].length / 2);
			this.BroadcastMessage("FireAlt");
		}
		yield return null;
	}
	
	public IEnumerator ShootMultiShot()
	{
		// Unlike AttackPlayer there is no cooldown check; it fires on every call and sets a
		// cooldown one second longer than a normal shot's.
		this.nextFire = (UnityEngine.Time.time + this.delayFireTime) + this.animation["shoot"].length + 1;
		this.animation.CrossFade("shoot", 0.3f);
		yield return new UnityEngine.WaitForSeconds(this.animation["shoot"].length / 2);
		this.BroadcastMessage("FireMultiShot");
		yield return null;
	}
	
	public void Update()
	{
		// startDelayTime is an absolute time, pushed forward by LocalTurnOn.
		if (this.startDelayTime > UnityEngine.Time.time || this.game.isEnemyPaused())
		{
			return;
		}
		if (this.exited)
		{
			if (this.ExitLevelState == 0)
			{
				this.teleportEffect.gameObject.transform.position = this.transform.position;
				this.teleportEffect.StartEffect();
				this.victoryLength = this.teleportEffect.EffectLength() + UnityEngine.Time.time;
				// Runs once, since the state then becomes 1. Example: teleportDelay 0.3 at time 20
				// gives a deadline of 20.3.
				this.teleportDelay += UnityEngine.Time.time;
				this.ExitLevelState = 1;
				this.transform.eulerAngles = new UnityEngine.Vector3(0f, 180f, 0f);
				// Facing yaw 180 gives forward (0,0,-1), Atan2(0,-1) is pi, and 57.29578 converts
				// it to 180 degrees, negated to -180.
				float angle = UnityEngine.Mathf.Atan2(this.transform.forward.x, this.transform.forward.z);
				this.rotationNode.eulerAngles = new UnityEngine.Vector3(0f, (angle * 57.29578f) * -1, 0f);
			}
			else
			{
				if (this.ExitLevelState == 1)
				{
					// Once past the deadline this repeats every frame while in state 1, keeping
					// the boss and its respawn point at SpawnSpot and hidden.
					if (this.teleportDelay < UnityEngine.Time.time)
					{
						this.transform.position = this.SpawnLoc.transform.position;
						this.respawnPos = this.SpawnLoc.transform.position;
						this.meshRender.enabled = false;
						this.skinRender.enabled = false;
					}
					if (this.victoryLength < UnityEngine.Time.time)
					{
						this.teleportEffect.EndEffect();
						this.ExitLevelState = 4;
					}
				}
			}
		}
		else
		{
			if (this.wasHit)
			{
				// The flash toggles at most every 0.2 seconds.
				if (this.flashTimer < UnityEngine.Time.time && (object)this != null)
				{
					this.flashTimer = 0.2f + UnityEngine.Time.time;
					this.flashing = !this.flashing;
					if (this.flashing)
					{
						this.meshRender.material = this.myMaterial[0];
						this.skinRender.material = this.myMaterial[1];
					}
					else
					{
						this.meshRender.material = this.myMaterial[2];
						this.skinRender.material = this.myMaterial[2];
					}
				}
				// Once the hit animation time has passed, normal materials come back and one
				// multi-shot fires; clearing wasHit keeps it to one per hit.
				if (this.HitWait < UnityEngine.Time.time)
				{
					this.flashing = true;
					this.wasHit = false;
					this.meshRender.material = this.myMaterial[0];
					this.skinRender.material = this.myMaterial[1];
					base.StartCoroutine(this.ShootMultiShot());
				}
			}
			else
			{
				// Within pickNextWaypointDistance of the current waypoint, the target moves on
				// before this frame's step.
				if (UnityEngine.Vector3.Distance(this.curWayPoint.transform.position, this.transform.position) < this.pickNextWaypointDistance)
				{
					this.PickNextWaypoint();
				}
				this.MoveTowards(this.curWayPoint.transform.position);
				base.StartCoroutine(this.AttackPlayer());
			}
		}
	}
	
	/// <summary>
	/// Restarts the hit phase on each call; HitWait is measured from the hit clip's length.
	/// </summary>
	public void isHit()
	{
		this.wasHit = true;
		this.animation.Play("hit");
		this.HitWait = UnityEngine.Time.time + this.animation["hit"].length;
	}
	
	/// <summary>
	/// Has no pause or delay check, so the gun node tracks the player even while Update returns
	/// early.
	/// </summary>
	public void LateUpdate()
	{
		UnityEngine.Vector3 dir = this.target.position - this.mount0Node.position;
		this.targetAngle = UnityEngine.Mathf.Atan2(dir.x, dir.z);
		this.targetAngle *= 57.29578f;
		// The -90 x tilt is kept while the yaw follows the angle from mount0 to the player in
		// degrees.
		this.rotationNode.eulerAngles = new UnityEngine.Vector3(-90f, this.targetAngle, 0f);
	}
	
	public bool LocalTurnOn()
	{
		this.skinRender.enabled = true;
		this.meshRender.enabled = true;
		this.transform.position = this.respawnPos;
		this.curPoint = 0;
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
		// Update stays idle for startDelay seconds after turning on.
		this.startDelayTime = UnityEngine.Time.time + this.startDelay;
		this.resetPath();
		return true;
	}
	
	public void LocalTurnOff()
	{
		this.skinRender.enabled = false;
		this.meshRender.enabled = false;
	}
	
	public void MoveTowards(UnityEngine.Vector3 position)
	{
		UnityEngine.Vector3 dir = position - this.transform.position;
		dir.y = 0;
		// Turns a fraction rotationSpeed times deltaTime of the way each frame, for example 5 ×
		// 0.02 = 0.1, on a flattened direction so only yaw changes.
		this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, UnityEngine.Quaternion.LookRotation(dir), this.rotationSpeed * UnityEngine.Time.deltaTime);
		this.transform.eulerAngles = new UnityEngine.Vector3(0, this.transform.eulerAngles.y, 0f);
		UnityEngine.Vector3 forward = this.transform.TransformDirection(UnityEngine.Vector3.forward);
		// Speed scales with how closely the boss faces the waypoint, and clamping stops backward
		// motion. Example: 60 degrees off gives dot 0.5, so 1.5 units per second at speed 3;
		// facing away it turns in place.
		float dot = UnityEngine.Vector3.Dot(forward, dir.normalized);
		dot = UnityEngine.Mathf.Clamp01(dot);
		dir = forward * this.speed * dot;
		// SimpleMove takes a per-second velocity and applies gravity itself.
		this.controller.SimpleMove(dir);
	}
	
	public void resetPath()
	{
		this.curPoint = 0;
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
	}
	
	public void PickNextWaypoint()
	{
		// Wraps to the first point after the last, so with three points the order is 0, 1, 2, 0.
		this.curPoint = this.curPoint + 1;
		if (!(this.curPoint < this.pathPoints.Length))
		{
			this.curPoint = 0;
		}
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
	}
	
	public void ExitLevel()
	{
		this.exited = true;
		this.StartTutorial();
	}
	
	public void StartTutorial()
	{
		this.game.pauseEnemy(true);
		// Passes the fields of the current tutorialData entry to the menu, along with
		// forcePosition.
		this.tutorialScript.StartBoss(true, this.tutorialData[RuntimeServices.NormalizeArrayIndex(this.tutorialData, this.curTutorial)].tutorialNum, this.tutorialData[RuntimeServices.NormalizeArrayIndex(this.tutorialData, this.curTutorial)].imageIndex, this.tutorialData[RuntimeServices.NormalizeArrayIndex(this.tutorialData, this.curTutorial)].isIcon, this.tutorialData[RuntimeServices.NormalizeArrayIndex(this.tutorialData, this.curTutorial)].iconNum, this.tutorialData[RuntimeServices.NormalizeArrayIndex(this.tutorialData, this.curTutorial)].iconPos, this.forcePosition);
	}
	
	/// <summary>
	/// Returns true while more entries remain; after the last it unpauses enemies, resets both
	/// indices, closes the tutorial and returns false.
	/// </summary>
	public bool EndTutorial()
	{
		this.curTutorial = this.curTutorial + 1;
		this.curImage = this.curImage + 1;
		if (this.curTutorial < this.tutorialData.Length)
		{
			this.StartTutorial();
		}
		else
		{
			this.game.pauseEnemy(false);
			this.curTutorial = 0;
			this.curImage = 0;
			this.tutorialScript.EndTutorial();
			return false;
		}
		return true;
	}

	public void Main()
	{
	}
}
