/*
 * Moves an enemy along a graph of AutoWayPoint nodes each frame, while LateUpdate turns its turret
 * on the rotation node separately. Update walks toward the current waypoint and, within
 * pickNextWaypointDistance, picks the connected waypoint most in front. When the player is in
 * sight, LateUpdate turns the turret toward them and starts the fist-smash attack coroutine if the
 * barrel ray and capsule checks pass. Otherwise it sweeps the turret between random angles.
 * nextSearch is shared as the start time of each turn blend. Death and the game pause stop
 * movement, and LocalTurnOn/LocalTurnOff show or hide the enemy.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class EnemyAiPatrol : MonoBehaviour {

	public float speed = 2.0f;
	public float rotationSpeed = 5; 
	/// <summary>
	/// Rate of the idle sweep blend; 0.5 completes one sweep in two seconds.
	/// </summary>
	public float topRotSpeed = 0.5f;
	public float pickNextWaypointDistance = 1.0f;
	public float delayFireTime = 1.0f;
	public float delaySearchTime = 1.0f;
	
	public bool canSee = false; 
	
	private float nextFire = 0.0f;
	private float nextSearch = 0.0f;
	private Transform target;
	private Vector3 lookTarget;
	private Transform mount0Node; 
	
	//Waypoint System
	private AutoWayPoint curWayPoint; 
	
	private CharacterController controller; 
	private SkinnedMeshRenderer skinRender;
	private MeshRenderer meshRender; 
	
	private bool isDead = false; 
	
	/// <summary>
	/// Spawn position restored by LocalTurnOn.
	/// </summary>
	private Vector3 respawnPos;
	
	private Game game;
	
	private float curAngle;
	private Transform rotationNode;

	/// <summary>
	/// Idle sweep angles in whole degrees; targetAngle is the yaw in degrees toward the player.
	/// </summary>
	private int startAngle = 0;
	private int endAngle = 90;
	private float targetAngle = 0;
	
	public void Start(){
		respawnPos = transform.position;
	
		// fistsmash plays once on layer 1 so it blends over base-layer animation.
		animation["fistsmash"].wrapMode = WrapMode.Once;
		animation["fistsmash"].layer = 1;
		
		
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		
		
		mount0Node = transform.Find("controller/rotation/mount0");
		if(!mount0Node)
			Debug.LogError("No mount0Node in GameObject", this);	
		
		rotationNode = transform.Find("controller/rotation");
		if(!rotationNode && Debug.isDebugBuild)
			Debug.LogError("No rotationNode in GameObject", this);
		
		target = GameObject.FindWithTag("Player").transform;
		
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
		
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		
		if(controller == null)
			Debug.LogError("controller == null", this);
		
	
		skinRender = (SkinnedMeshRenderer)GetComponentInChildren(typeof(SkinnedMeshRenderer));
		
		if(skinRender == null) {
			if(Debug.isDebugBuild)
				Debug.LogError("skinRender == null", this);
		}
		else {
			skinRender.enabled = false;
		}

		
		meshRender = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
		
		if(meshRender == null) {
			if(Debug.isDebugBuild)
				Debug.LogError("meshRender == null", this);
		}
		else {
			meshRender.enabled = false;
		}
		
		
	}
	
	public bool CanSeeTarget() {
	
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Linecast(transform.position + new Vector3(0,0.5f,0), target.position + new Vector3(0,0.5f,0), out hit)) {
			return (hit.transform == target);
		}
		
		return false;
	}
	
	public bool CanFireTarget() {
		
		RaycastHit hit = new RaycastHit();
		
		// Layers 9, 10 and 11 are ignored by the barrel ray; the capsule check also ignores layer
		// 8.
		int layer = 1 << 9 | 1 << 11 | 1 << 10;
		
		layer = ~layer;
		
		if((Physics.Linecast(mount0Node.position, mount0Node.position + (mount0Node.up * 20), out hit, layer)) && (hit.transform == target)) {
			
			layer = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
		
			layer = ~layer;
			
			if(!Physics.CheckCapsule(mount0Node.position + new Vector3(0,0.6f,0), target.position + new Vector3(0,0.6f,0), 0.5f, layer)) {
		
				return true;
			}
		}
		
		return false;
	}
	
	public IEnumerator  AttackPlayer () {
		if(nextFire < Time.time) {
			// The next attack waits for the delay plus the whole clip; e.g. delay 1.0 and a 1.2 s
			// clip give 2.2 s. Fire is sent halfway through the clip.
			nextFire = Time.time + delayFireTime + animation["fistsmash"].length;

			animation.CrossFade("fistsmash", 0.3f);

			yield return new WaitForSeconds(animation["fistsmash"].length/2);

			gameObject.BroadcastMessage("Fire");
		}
		
		yield return null;
	}
	
	public void SearchForPlayer() {
	
		if(nextSearch < Time.time) {
		
			nextSearch = Time.time + delaySearchTime;

			// At most once per delaySearchTime, picks a random point with x and z in 0..10 at
			// mount height.
			lookTarget = new Vector3((UnityEngine.Random.value * 10), mount0Node.position.y, (UnityEngine.Random.value * 10));
		}
	}
	
	public void Update () {
		if(isDead || game.isEnemyPaused()){
			return;
		}
		// On reaching a waypoint its connections are recalculated before the next one is chosen.
		if (Vector3.Distance(curWayPoint.transform.position, transform.position) < pickNextWaypointDistance) {
			
			curWayPoint.RecalculateConnectedWaypoints();
			
			curWayPoint = PickNextWaypoint(curWayPoint);
		}
		
		

		MoveTowards(curWayPoint.transform.position);
	}
	
	public void LateUpdate() {
		if(isDead) return;
		if(game.isEnemyPaused()){
			// Time.time and nextSearch both advance by the frame time, so the blend factor stays
			// fixed during a pause.
			nextSearch += Time.deltaTime;
			curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch)  * rotationSpeed);
			rotationNode.eulerAngles = new Vector3(-90,curAngle,0);
			return;
		}
		if(CanSeeTarget()) {
		
			// The blend timer restarts on first sight and again every second, keeping the factor
			// between 0 and about rotationSpeed.
			if(!canSee) {
				canSee = true;
				nextSearch = Time.time;
			}
			
			if((Time.time - nextSearch) > 1.0f) {
				nextSearch = Time.time;
			}
		
			Vector3 heading = target.position - mount0Node.position;
			
			// Atan2(x, z) gives the yaw in radians from +z; multiplying by 57.29578 gives degrees,
			// e.g. heading (1,0,1) gives 45.
			targetAngle = Mathf.Atan2(heading.x, heading.z);
			
			targetAngle *= 57.29578f;

			curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch)  * rotationSpeed);
			
			rotationNode.eulerAngles = new Vector3(-90,curAngle,0);
		

			
			if(CanFireTarget())
				StartCoroutine(AttackPlayer());
			
			// Storing these makes the idle sweep start from where tracking stopped once sight is
			// lost.
			endAngle = (int)targetAngle;
			
			startAngle = (int)curAngle;
		} 
		else {
		
			canSee = false;
		
			// Mathf.Lerp clamps t, so once t reaches 1 curAngle equals endAngle exactly; then a
			// new random end in 0..360 is picked and the timer restarts.
			curAngle = Mathf.Lerp(startAngle, endAngle, (Time.time - nextSearch)  * topRotSpeed);
		
			rotationNode.eulerAngles = new Vector3(-90,curAngle,0);
			
			if(curAngle == endAngle) {
				startAngle = endAngle;
			
				endAngle = (int)(UnityEngine.Random.value * 360);
				
				nextSearch = Time.time;
			}
		}
		
	}
	
	
	
	
	/// <summary>
	/// Returns false and leaves a dead enemy hidden; otherwise it respawns at the start point and
	/// re-picks the nearest waypoint.
	/// </summary>
	public bool LocalTurnOn() {
		
		if(!isDead) {
		
			transform.position = respawnPos;
		
			curWayPoint = AutoWayPoint.FindClosest(transform.position);
		
			skinRender.enabled = true;
		
			meshRender.enabled = true;
			
			return true;
			
		}else {
			
			return false;
			
		}
		
	}
	
	public void LocalTurnOff() {

		skinRender.enabled = false;
		
		meshRender.enabled = false;	
		
	}
	
	
	public void Dead() {
		
		isDead = true;
		
		skinRender.enabled = false;
		
		meshRender.enabled = false;		
		
			
	}
	

	
	
	public void MoveTowards(Vector3 position) {
		
		
		Vector3 heading = position - transform.position;
		
		heading.y = 0;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading), rotationSpeed * Time.deltaTime);
					
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);

		var forward = transform.TransformDirection(Vector3.forward);
		var curSpeed = Vector3.Dot (forward, heading.normalized);
		curSpeed = Mathf.Clamp01(curSpeed);

		// Move the character
		heading = forward * speed * curSpeed;

		controller.SimpleMove(heading);
	}
	
	//Pick the connected waypoint lying most ahead to set as currentWaypoint 
	public AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint) { 
		// -10 is below any possible dot product, so the first connected waypoint other than the
		// current one always wins at first. If none qualifies, the current waypoint is returned.
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		
		Vector3 waypointDirection;
		
		float waypointDot = 0;
		
		AutoWayPoint bestWaypoint = currentWaypoint;
		
		float highestDotProduct = -10.0f;
		
		foreach (AutoWayPoint wayPoint in currentWaypoint.connected) {
		
			waypointDirection = Vector3.Normalize(wayPoint.transform.position - transform.position); 

			waypointDot = Vector3.Dot(waypointDirection, forward);
		
			if(waypointDot > highestDotProduct && wayPoint != currentWaypoint) {
				
				highestDotProduct = waypointDot;
				
				bestWaypoint = wayPoint;
			}
		}
		
		return bestWaypoint; 
	}
	
	public void resetPath(){
		// Re-selects the waypoint nearest the current position.
		this.curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
	}
	
	public void Main() {
	
	}
}
