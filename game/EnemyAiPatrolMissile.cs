/*
 * Drives an enemy that walks a waypoint graph while a turret node scans for the player and fires
 * when it has a clear shot. Update moves the body toward the current waypoint through the
 * CharacterController. LateUpdate runs after it each frame and turns the turret: toward the player
 * while they are in line of sight, otherwise in random sweeps. When a shot is clear, LateUpdate
 * starts the AttackPlayer coroutine. nextSearch is shared by the tracking, sweeping and paused
 * branches as the start time of the current turret interpolation. Renderers stay hidden from Start
 * until LocalTurnOn, and Dead halts both update loops.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class EnemyAiPatrolMissile : MonoBehaviour {


	public float speed = 2.0f;
	public float rotationSpeed = 5;
	public float topRotSpeed = 0.5f;
	public float pickNextWaypointDistance = 1;
	public float delayFireTime = 1;
	public float delaySearchTime = 1;
	public bool canSee = false;
	private float nextFire = 0.0f;
	private float nextSearch = 0.0f;
	private Transform target;
	private Vector3 lookTarget;
	private Transform mount0Node;
	private AutoWayPoint curWayPoint;
	private CharacterController controller;
	private SkinnedMeshRenderer skinRender;
	private MeshRenderer meshRender;
	private bool isDead = false;
	private Vector3 respawnPos;
	private Game game;
	
	//angle variables
	private float curAngle;
	private Transform rotationNode;
	private int startAngle = 0;
	private int endAngle = 90;
	private float targetAngle = 0;


	public void Start () {

		
		respawnPos = transform.position;
		
		 // Playing once on layer 1 lets the attack clip blend over base-layer animation without
		 // looping.
		 animation["fistsmash"].wrapMode = WrapMode.Once;
		 animation["fistsmash"].layer = 1; 
		
		game = GameObject.Find("Game").GetComponent<Game>();
		
		// mount0 sits under the rotation node, so it turns with the turret, and CanFireTarget
		// casts along its up axis.
		mount0Node = transform.Find("controller/rotation/mount0");
			if(!mount0Node)
				Debug.LogError("No mount0Node in GameObject", this);
				
		rotationNode = transform.Find("controller/rotation");
			if(!rotationNode && Debug.isDebugBuild)
				Debug.LogError("No rotationNode in GameObject", this);
				

		target = GameObject.FindWithTag("Player").transform;
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
		
		controller = GetComponent<CharacterController>();
			if (controller == null)
				Debug.LogError("controller == null", this);
		
		// Both renderers start hidden and are only shown by LocalTurnOn.
		skinRender = GetComponentInChildren<SkinnedMeshRenderer>();
			if (skinRender == null) {
				if (Debug.isDebugBuild)
					Debug.LogError("skinRender == null", this);
			}
			else
				skinRender.enabled = false;
				
		meshRender = GetComponentInChildren<MeshRenderer>();
			if (meshRender == null) {
				if (Debug.isDebugBuild)
					Debug.LogError("meshRender == null", this);
			}
			else
				meshRender.enabled = false;

	}


	public bool CanSeeTarget() {
		RaycastHit hit;
		
		// Both ends are raised half a unit; the result is true only if the first collider hit
		// belongs to the player, so any obstacle or no hit gives false.
		if(Physics.Linecast(transform.position + new Vector3(0,0.5f,0), target.position + new Vector3(0,0.5f,0), out hit)) {
			return (hit.transform == target);
		}
		return false;
	}
	
	public bool CanFireTarget () {
		RaycastHit hit;
		
		// Inverting the mask makes the cast hit every layer except 9, 10 and 11.
		int layerMask = (1 << 9)|(1 << 11)|(1<<10);
		layerMask = ~layerMask;
		
		// The ray runs 20 units along the mount's up axis and must strike the player first.
		if(Physics.Linecast(mount0Node.position, mount0Node.position + (mount0Node.up*20), out hit, layerMask)) {
			
			if(hit.transform == target){
				
				// Layer 8 is also excluded here, and any remaining collider inside the 0.5-radius
				// capsule between mount and player blocks the shot.
				int layerMask2 = (1 << 8)|(1 << 9)|(1 << 11)|(1<<10);
				layerMask2 = ~layerMask2;
				
				if(!Physics.CheckCapsule(mount0Node.position + new Vector3(0,0.6f,0), target.position + new Vector3(0,0.6f,0), 0.5f, layerMask2)){
					return true;
				}
			}
			
		}
		return false;


	}
	
	public IEnumerator AttackPlayer () {
		if(nextFire < Time.time){
			// The cooldown covers the delay plus the clip, e.g. a delay of 1 and a 2 s clip gives
			// 3 s between attacks; it is set before yielding, so the per-frame calls from
			// LateUpdate cannot overlap.
			nextFire = Time.time + delayFireTime + animation["fistsmash"].length;
			animation.CrossFade("fistsmash", 0.3f);
			
			yield return new WaitForSeconds(animation["fistsmash"].length/2);
			
			// FireAlt is sent to this object and its children halfway through the clip.
			BroadcastMessage("FireAlt");
		
		}
	}
	
	public void SearchForPlayer () {
		if(nextSearch < Time.time){
			nextSearch = Time.time + delaySearchTime;
			// Picks a point with x and z in [0, 10) at mount height, at most once per
			// delaySearchTime.
			lookTarget = new Vector3(Random.value * 10, mount0Node.position.y, Random.value * 10);
		}
	}


	public void Update () {
		// While paused or dead the enemy neither moves nor switches waypoint.
		if(isDead || game.isEnemyPaused()) return;
		
		    // give the enemy a waypoint to wander around, between its chase states down the hall
		    if(Vector3.Distance(curWayPoint.transform.position, transform.position) < pickNextWaypointDistance){
				// Connections are refreshed before PickNextWaypoint reads them.
				curWayPoint.RecalculateConnectedWaypoints();
				curWayPoint = PickNextWaypoint(curWayPoint);
		    }
		 
		    MoveTowards(curWayPoint.transform.position);
	}
	
	
	public void LateUpdate () {
		if(isDead) return;
		if(game.isEnemyPaused()) {
			// Time.time and nextSearch both advance by deltaTime, so the interpolation progress
			// stays frozen while paused.
			nextSearch += Time.deltaTime;
			curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
			rotationNode.eulerAngles = new Vector3(-90, curAngle, 0);
			return;
		}
		
		if(CanSeeTarget()){		
			if(!canSee){
				canSee = true;
				// Resetting on the first sighting starts the turn-in ramp from zero.
				nextSearch = Time.time;
			}
		
			// The ramp restarts every second; with rotationSpeed 5 it reaches full weight after
			// 0.2 s.
			if(Time.time - nextSearch > 1){
				nextSearch = Time.time;
			}
			
			Vector3 heading = target.position - mount0Node.position;
			
			// Atan2(x, z) measures yaw from +Z toward +X, e.g. a heading of (1, 0, 0) gives 90
			// degrees.
			targetAngle = Mathf.Atan2(heading.x, heading.z);
			targetAngle = targetAngle * Mathf.Rad2Deg;
			
			curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
			rotationNode.eulerAngles = new Vector3(-90, curAngle, 0);
			
			if(CanFireTarget())
				StartCoroutine(AttackPlayer());
			
			// These truncated angles seed the sweep that runs once the player is lost.
			endAngle = (int)targetAngle;
			startAngle = (int)curAngle;
			
		}else{
			
			canSee = false;
			
			// A plain Lerp moves through numeric values, so a sweep from 10 to 350 passes through
			// 180; with topRotSpeed 0.5 a sweep takes 2 s.
			curAngle = Mathf.Lerp(startAngle, endAngle, (Time.time - nextSearch) * topRotSpeed);
			rotationNode.eulerAngles = new Vector3(-90, curAngle, 0);
			
		
			// Equality holds once the Lerp factor clamps to 1; a new random end in [0, 360) is
			// then chosen and the timer restarts.
			if(curAngle == endAngle){
				startAngle = endAngle;
				endAngle = (int)(Random.value * 360);
				nextSearch = Time.time;
			}
			

			
		}
	}
	
	/// <summary>
	/// Returns false for a dead enemy; otherwise moves it back to its spawn point, re-picks the
	/// nearest waypoint and shows it.
	/// </summary>
	public bool LocalTurnOn () {
		
		if(!isDead){
			transform.position = respawnPos;
			
			curWayPoint = AutoWayPoint.FindClosest(transform.position);
			
			skinRender.enabled = true;
			meshRender.enabled = true;
			return true;
		}else{
			return false;
		}
	}
	
	public void LocalTurnOff () {
		skinRender.enabled = false;
		meshRender.enabled = false;
	}
	
	public void Dead () {
		// Nothing in this class sets isDead back to false.
		isDead = true;
		skinRender.enabled = false;
		meshRender.enabled = false;
	}
	
	public void MoveTowards (Vector3 position) {
	    Vector3 velocity = position - transform.position;
	    
	    velocity.y = 0;
	    // Rotation turns gradually toward the flattened direction, and the next line strips pitch
	    // and roll.
	    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), rotationSpeed * Time.deltaTime);
	    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	    
	    Vector3 forward = transform.TransformDirection(Vector3.forward);
	    float dot = Vector3.Dot(forward, velocity.normalized);
	    // Speed scales with how well the enemy faces its goal, e.g. 60 degrees off gives dot 0.5
	    // and 1 unit/s at speed 2; a goal behind gives 0, so it turns in place.
	    dot = Mathf.Clamp01(dot);
	    
	    velocity = forward * speed * dot;
	    
	    
	    controller.SimpleMove(velocity);
	}
	
	public AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint) {
	    Vector3 waypointDirection;
	    float dot;
	    Vector3 forward = transform.TransformDirection(Vector3.forward);
	    
	    AutoWayPoint bestWaypoint = currentWaypoint;
	    // The start value lies below any possible dot product, so the first eligible waypoint
	    // always replaces it; if none qualifies, the current waypoint is returned.
	    float bestDot = -10.0f;
	    
	    foreach(AutoWayPoint waypoint in currentWaypoint.connected){
	        waypointDirection = Vector3.Normalize(waypoint.transform.position - transform.position);
	        dot = Vector3.Dot(waypointDirection, forward);
	        if(dot > bestDot && waypoint != currentWaypoint){
	            bestDot = dot;
	            bestWaypoint = waypoint;
	        }
	    }
	    
	    return bestWaypoint;

	}
	
	public void resetPath () {
	    curWayPoint = AutoWayPoint.FindClosest(transform.position);
	}
}
