/*
 * Drives an enemy through a state machine that reschedules itself with Invoke about every 0.033
 * seconds, from TurnOn until TurnOff or Dead cancels it. In the hunt state it follows an A* path
 * over the node mesh toward its target. Once it has line of sight and the state-change delay has
 * passed, it switches to attack, where it aims and fires if the barrel checks pass and otherwise
 * keeps walking its path. In the hunt and attack states each tick also scans tagged projectiles; a
 * shot heading at the enemy makes it either shoot the projectile or sidestep, and it returns to
 * hunting the player once no shot threatens. Start must run before TurnOn, since it caches the
 * renderers, controller, path finder and graph.
 */
using System;
using UnityEngine;


[Serializable]
[RequireComponent(typeof(EnemyAimController))]
public class EnemyAiHunter : MonoBehaviour {
	
	public float speed = 3.0f;
	public float rotationSpeed = 5.0f;
	public float delayFireTime = 0.2f;
	public float delaySearchTime = 3.0f;
	public float moveTolerance = 0.6f;
	public float delayFirstFireTime = 3.0f;
	public float delayStateChangeTime = 1.0f;
	
	public GameObject nodeMesh;
	
	/// <summary>
	/// Earliest Time.time for the next shot; AttackPlayer pushes it forward by delayFireTime.
	/// </summary>
	private float nextFire = 0.0f;
	private float nextSearch = 0.0f;
	private Transform playerTrans;
	private Transform target;
	private Vector3 lookTarget;
	private EnemyAimController enemyAimController;
	private Transform mount0Node;

	/// <summary>
	/// Absolute time before which CanFireTarget returns false; Start sets it to delayFirstFireTime
	/// past start-up.
	/// </summary>
	private float delayFirstFire = 0.0f;
	/// <summary>
	/// Absolute time gating switches between hunt and attack; each switch moves it
	/// delayStateChangeTime ahead, so a flickering line of sight cannot toggle the state every
	/// tick.
	/// </summary>
	private float delayStateChange = 0.0f;
	public int pathLength = 10;
	
	private int state = (int)HUNTER_STATES.sHUNT;
	
	private AStar aStar;
	
	private NodeMesh nodeMeshScript;
	
	/// <summary>
	/// Node indices returned by findBasicPath; null makes the next Hunting or GetInShootingPosition
	/// call plan a fresh path, and pathNum indexes the node being walked to.
	/// </summary>
	private int[] path;
	private int pathNum;
	
	private Vector3 evadePosition;
	
	private bool isDead = false;
	
	
	private CharacterController controller;
	private SkinnedMeshRenderer skinRender;
	private MeshRenderer meshRender;
	
	private Game game;
	
	
	// Use this for initialization
	public void Start () {
		
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
	
		// Setting it to the current time lets the first transition happen on any later tick.
		delayStateChange = Time.time;
		
		delayFirstFire = delayFirstFireTime + Time.time;
		
		enemyAimController = (EnemyAimController)gameObject.GetComponent("EnemyAimController");
		
		
		mount0Node = transform.Find("base01/start01/all/rotation/mount0");
		if(!mount0Node && Debug.isDebugBuild)
			Debug.LogError("No mount0Node in GameObject", this);


		target = playerTrans = GameObject.FindWithTag("Player").transform;

		if(!target && Debug.isDebugBuild)
			Debug.LogError("Target not found.", this);
			
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		
		if(controller == null)
			Debug.LogError("controller == null", this);
		
	
		skinRender = (SkinnedMeshRenderer)GetComponentInChildren(typeof(SkinnedMeshRenderer));
		
		if(skinRender == null) {
			if(Debug.isDebugBuild)
				Debug.LogError("skinRender == null", this);
		}
		else {
			// Renderers stay hidden until TurnOn shows them.
			skinRender.enabled = false;
		}

		
		meshRender = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
		
		if(meshRender == null) {
			if(Debug.isDebugBuild )
				Debug.LogError("meshRender == null", this);
		}
		else {
			meshRender.enabled = false;
		}
		
		nodeMeshScript = (NodeMesh)nodeMesh.GetComponent(typeof(NodeMesh));
		
		aStar = (AStar)gameObject.GetComponent(typeof(AStar));
		
		// The path finder is loaded with the mesh's nodes and edges here; findBasicPath is only
		// called after this.
		aStar.Init(nodeMeshScript.getNumNodes(), nodeMeshScript.getNavNodeList(), nodeMeshScript.getNumEdges(), nodeMeshScript.getNavEdgeList());
	}
	
	
	public bool CanSeeTarget() {
	
		RaycastHit hit = new RaycastHit();
		
		// Both ends are raised half a unit; the result is true only when the first collider hit
		// belongs to the target, and it is false when nothing is hit.
		if(Physics.Linecast(transform.position + new Vector3(0,0.5f,0), target.position + new Vector3(0,0.5f,0), out hit)) {
			return (hit.transform == target);
		}
		
		return false;
	}
	
	
	
	public bool CanFireTarget() {
	
		RaycastHit hit = new RaycastHit();
		
		// mount0Node.up is used as the barrel direction: a 20-unit ray along it must hit the
		// target first, after the first-fire delay and the width and clearance checks.
		if((delayFirstFire < Time.time) && (Physics.Linecast(mount0Node.position, mount0Node.position + (mount0Node.up * 20), out hit)) && (hit.transform == target) && testForWallsEnemies()) {
			return true;
		}

		return false;
	}
	
	public bool testForWallsEnemies() {
	
		RaycastHit hit = new RaycastHit();
		
		int layerMask = 1 << 8;
		
		Vector3 norm = mount0Node.up;
		
		norm = Vector3.Normalize(norm);
			
		Vector3 up = Vector3.up;
		
		// side is perpendicular to the barrel in the horizontal plane, so the two rays 0.5 units
		// either side test the width of the shot; if the barrel points straight up, side is zero
		// and both rays start at the mount.
		Vector3 side = Vector3.Cross(norm, up);
		
		Vector3 leftCenter = mount0Node.position + (side.normalized * 0.5f);
		
		Vector3 rightCenter = mount0Node.position - (side.normalized * 0.5f);
		
		if(Physics.Raycast(leftCenter, norm, out hit,float.PositiveInfinity, layerMask)) {
			if(hit.transform != target)
				return false;
		}
		
		if(Physics.Raycast(rightCenter, norm, out hit,float.PositiveInfinity, layerMask)) {
			if(hit.transform != target)
				return false;
		}
		
		
		// The mask is inverted: any collider on a layer other than 8 inside a 0.4-radius capsule
		// from the mount to just above the target blocks the shot.
		layerMask = ~layerMask;
		
			
		if(Physics.CheckCapsule(mount0Node.position, target.position + new Vector3(0,0.6f,0), 0.4f, layerMask))
			return false;
		
	
		return true;
	}
	
	public void AttackPlayer() {
	
		// Rate limit: with delayFireTime 0.2 at most five Fire messages per second go to this
		// object and its children.
		if(nextFire < Time.time) {

			nextFire = Time.time + delayFireTime;

			gameObject.BroadcastMessage("Fire");
		}
	}
	
	public void Hunting() {
	
		// With no path, this tick only plans one from the current position to the target and does
		// not move.
		if(path == null) {
		
			path = aStar.findBasicPath(transform.position, target.position);
			
			pathNum = 0;
		}
		else {
		
			NavNode[] nodeList = nodeMeshScript.getNavNodeList();
			
			if(nodeList == null)
				return;
			
			Vector2 point = new Vector2();
			
			point.x = nodeList[path[pathNum]].position.x;

			point.y = nodeList[path[pathNum]].position.z;
			
			Vector2 pos = new Vector2();
			
			pos.x = transform.position.x;
			pos.y = transform.position.z;
			
			// Distance is measured in the XZ plane only; e.g. node (2,_,0) and enemy (1.5,_,0.2)
			// are about 0.54 apart, under 0.6, so pathNum advances.
			if((Vector2.Distance(point, pos)) < moveTolerance) {
			
				pathNum++;
			
				if(pathNum >= path.Length) {
				
					// After the last node the path is cleared, so the next call replans toward
					// wherever the target is now.
					path = null;
				
					pathNum = 0;
				}
				
			}
			else {
				MoveTowards(nodeList[path[pathNum]].position);
			}
		}
	}
	
	/// <summary>
	/// Same path walk as Hunting, used in attack when no clear shot exists; it has no null check on
	/// the node list.
	/// </summary>
	public void GetInShootingPosition() {
		
		if(path == null) {
		
			path = aStar.findBasicPath(transform.position, target.position);
			
			pathNum = 0;
		}
		else {

			NavNode[] nodeList = nodeMeshScript.getNavNodeList();
			
			Vector2 point = new Vector2();
			
			point.x = nodeList[path[pathNum]].position.x;

			point.y = nodeList[path[pathNum]].position.z;
			
			Vector2 pos = new Vector2();
			
			pos.x = transform.position.x;
			
			pos.y = transform.position.z;
			
			if((Vector2.Distance(point, pos)) < moveTolerance) {
			
				pathNum++;
			
				if(pathNum >= path.Length) {
				
					path = null;
				
					pathNum = 0;
				}
				
			}
			else {
			
				MoveTowards(nodeList[path[pathNum]].position);
			}
		}
	}
	
	public void Hunt() {
		// While paused only the next tick is scheduled; state and timers are left untouched.
		if(game.isEnemyPaused()) {
			Invoke("Hunt", 0.033f);
			return;
		}
		switch(state) {
			case (int)HUNTER_STATES.sHUNT:
				if(CanSeeTarget()) {
					if(delayStateChange < Time.time) {
						delayStateChange = Time.time + delayStateChangeTime;
					
						// The path is dropped on every switch so the new state plans from the
						// current position.
						path = null;
						pathNum = 0;
						
						state = (int)HUNTER_STATES.sATTACK;
					}
					
				} else {
					enemyAimController.SetAim(target.position);
				
					Hunting();
					
					CheckForProjectiles();
				}
			break;
			
			case (int)HUNTER_STATES.sATTACK:
				if(!CanSeeTarget()) {
			
					if(delayStateChange < Time.time) {
					
						delayStateChange = Time.time + delayStateChangeTime;
						
						path = null;
						pathNum = 0;
						
						state = (int)HUNTER_STATES.sHUNT;
					}
					
				} else {
				
				enemyAimController.SetAim(target.position);
				
					// With a clear shot the path is dropped and the enemy fires in place;
					// otherwise it keeps walking toward the target.
					if(CanFireTarget()) {
					
						path = null;
						pathNum = 0;
						
						AttackPlayer();
						
					} else {
					
						GetInShootingPosition();
					}
					CheckForProjectiles();
				}
			break;
			
			case (int)HUNTER_STATES.sEVADE_PROJECTILE:
				
				// The evade state uses the full 3D distance and skips the projectile scan until
				// the sidestep point is reached.
				if(Vector3.Distance(transform.position, evadePosition) < moveTolerance)
					state = (int)HUNTER_STATES.sHUNT;
				else {
				                                          
					print(Vector3.Distance(evadePosition, transform.position));
					                                          
					MoveTowards(evadePosition);
				}
				
			break;
			
			case (int)HUNTER_STATES.sSHOOT_PROJECTILE:
			
				// target is the projectile here; Unity's null check skips aiming once that object
				// has been destroyed.
				if(target)
					enemyAimController.SetAim(target.position);
			
				if(CanFireTarget()) {
					
					path = null;

					pathNum = 0;
						
					AttackPlayer();
				}
					
				CheckForProjectiles();
				
			break;
		}
	
		// Rescheduling at the end keeps the loop running about thirty times per second until
		// CancelInvoke.
		Invoke("Hunt", 0.033f);
	}
	
	/// <summary>
	/// Every object tagged Projectile is expected to carry a Rocket component. Only layer 8 is
	/// raycast, and a hit on this transform marks a threat. When already evading or shooting a
	/// projectile, the scan returns without change; otherwise it chooses to shoot with chance 0.8
	/// and to try a sidestep with chance 0.2.
	/// </summary>
	public void CheckForProjectiles() {
		RaycastHit hit = new RaycastHit();
	
		int layerMask = 1 << 8;
		
		GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
		
		for(int i = 0; i < projectiles.Length; i++) {

			// The ray starts 0.1 s ahead of the projectile along its velocity and reaches 5 units,
			// so only shots about to hit this enemy count. A Rocket moves itself and keeps its
			// heading in its own velocity.
			Vector3 velocity = ((Rocket)projectiles[i].GetComponent(typeof(Rocket))).velocity;
			if(Physics.Raycast(projectiles[i].transform.position + (velocity * 0.1f),velocity, out hit, 5.0f, layerMask) && hit.transform == transform) {
				
				if(state == (int)HUNTER_STATES.sEVADE_PROJECTILE || state == (int)HUNTER_STATES.sSHOOT_PROJECTILE)
					return;
				
				if(UnityEngine.Random.value < 0.8f) {
				
					state = (int)HUNTER_STATES.sSHOOT_PROJECTILE;
					
					target = projectiles[i].transform;
				}
				else {
				
					// The projectile's forward is turned 90 degrees about the vertical as
					// (z,0,-x); e.g. forward (0,0,1) gives (1,0,0), a one-unit step along +x.
					Vector3 norm = new Vector3(projectiles[i].transform.forward.z,0,projectiles[i].transform.forward.x * -1);
					
					evadePosition = transform.position + (norm.normalized * 1);
				
					// The sidestep is taken only if nothing lies between here and the point; a
					// blocked sidestep falls back to shooting the projectile.
					if(!Physics.Linecast(transform.position + new Vector3(0,0.5f,0), evadePosition + new Vector3(0,0.5f,0))) {
				
						path = null;
						
						pathNum = 0;
									
						state = (int)HUNTER_STATES.sEVADE_PROJECTILE;
					}
					else {
					
						state = (int)HUNTER_STATES.sSHOOT_PROJECTILE;
					
						target = projectiles[i].transform;
					}
						
				}
				
				return;
			}
		}
		
		// Reached only when no projectile threatens: leave the projectile states, restore the
		// player as target and resume hunting.
		if(state == (int)HUNTER_STATES.sEVADE_PROJECTILE || state == (int)HUNTER_STATES.sSHOOT_PROJECTILE) {
			target = playerTrans;
			state = (int)HUNTER_STATES.sHUNT;
		}
	}
	
	public void TurnOn() {
		
		// A dead hunter stays hidden and still.
		if(isDead)
			return;
		
		skinRender.enabled = true;
		
		meshRender.enabled = true;
	
		Invoke("Hunt", 0.033f);
	}
	
	public void TurnOff() {
		
		skinRender.enabled = false;
		
		meshRender.enabled = false;
	
		// Stops the pending Hunt so the state machine halts.
		CancelInvoke("Hunt");
	}
	
	public void Dead() {
		
		isDead = true;
		
		// isDead makes later TurnOn calls do nothing.
		TurnOff();
	}
	
	public void MoveTowards(Vector3 position) {
	
		RaycastHit hit = new RaycastHit();
	
		int layerMask = 1 << 8;
		
		Vector3 heading = position - transform.position;
		
		Vector3 sideStep = new Vector3();
		
		// sideStep is heading turned 90 degrees in the ground plane; adding half of it steers
		// around a blocker on layer 8.
		sideStep.x = heading.z * -1;
		
		sideStep.y = 0;
		
		sideStep.z = heading.x;
		
		
		
		heading.y = 0;
		
		if(Physics.Linecast(transform.position + new Vector3(0,0.5f,0), position + new Vector3(0,0.5f,0), out hit, layerMask)) {
			heading += sideStep * 0.5f;
		}
		
		// The rotation turns part of the way toward the heading each frame, and the next line
		// zeroes pitch and roll.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading), rotationSpeed * Time.deltaTime);
					
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);

		var forward = transform.TransformDirection(Vector3.forward);

		// Speed scales with how well the facing matches the heading, clamped to 0..1: 60 degrees
		// off gives 0.5, so 1.5 with speed 3; facing away it only turns.
		float curSpeed = Vector3.Dot (forward, heading.normalized);

		curSpeed = Mathf.Clamp01(curSpeed);

		// Move the character
		heading = forward * speed * curSpeed;
		
		controller.SimpleMove(heading);
	}
	
	public void Main() {
	
	}
}
