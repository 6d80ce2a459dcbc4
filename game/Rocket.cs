/*
 * Runs one pooled projectile that waits at its start position until a launcher calls LaunchRocket.
 * It then moves itself each frame with Translate rather than by physics, bounces off walls a set
 * number of times, and explodes or vanishes on impact, on timeout or on leaving the room. Three
 * kinds share the class: plain rockets, guided ones that steer toward the owner's pointer, and
 * missiles, chosen by isGuideable and isMissle, which decide the explosion script and particle
 * objects used. isKilled is the alive flag: LaunchRocket clears it, and Kill sets it, parks the
 * rocket at startPos and stops its effects. Start must run before a launch, since it caches the
 * game, controller and explosion scripts the other methods use.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Rocket : MonoBehaviour
{
	public GameObject explosion;
    /// <summary>
    /// Seconds a launched rocket may fly before TimeOut; LaunchRocket adds it to Time.time to form
    /// curTimeOutTime.
    /// </summary>
    public float timeOut = 10;
	/// <summary>
	/// Seconds after launch before collisions with the owner's collider are turned back on (see
	/// setResetCollider).
	/// </summary>
	public float collisionDelay = 1.0f;
	/// <summary>
	/// Wall bounces allowed per flight; copied into curBounces in Start and on each launch.
	/// </summary>
	public int numBounces = 0;
	/// <summary>
	/// Visibility switch: Start applies it to the mesh and halo, and TurnOn and TurnOff change it.
	/// </summary>
	public bool turnedOn;
	public AudioClip soundFX = default(AudioClip);
	/// <summary>
	/// Applied through Translate, which moves along the rocket's own local axes.
	/// </summary>
	public Vector3 velocity;
	
	public bool isIndestructible = false;
	public bool isGuideable = false;
	public bool isMissle = false;
	public float GuideableRotationSpeed = 100;
	public GameObject timeOutExplosion;

	private Collider ownerCollider;
	/// <summary>
	/// Starts true, so a fresh rocket is idle and LaunchRocket accepts it; isDead reports this
	/// flag.
	/// </summary>
	private bool isKilled = true;
	private ContactPoint contact;
	private float dot;
	private Vector3 reflection;
	private Vector3 startPos;
	private int curBounces;
	private float initialSpeed = 5;
	private MeshRenderer meshRender;
	private Behaviour haloRender;
	private RocketExplosion rocketExpScript;
	private MissileExplosion MissileExpScript;
	private JiveExplosion jiveHitExpScript;
	private JiveExplosion jiveTimeOutExpScript;
	private bool isOwnerDead = false;
	private FrobotMoveController moveControllerScript;
	private GameObject missileFlames;
	private GameObject missileSmoke;
	private Game game;
	private GameObject jiveSparkles;
	private GameObject jiveSwirl;
	private GameObject jiveTrail;
	private AnimatedTexture jiveStalker;
	/// <summary>
	/// Absolute Time.time deadline for the flight; Update pushes it later while the game is paused.
	/// </summary>
	private float curTimeOutTime = 0.0f;
	private ParticleEmitter ballEffect;
	private Component[] effectArray;
	
	public void Start()
	{
		game = (Game) GameObject.Find("Game").GetComponent(typeof(Game));
		
		audio.clip = soundFX;
		startPos = transform.position;
		curBounces = numBounces;
		
		// Only a rocket whose parent is tagged PrefabPlayer gets a move controller, and both
		// guided steering and the exiting-level check need it.
		if(transform.parent.gameObject.tag == "PrefabPlayer")
		{
			moveControllerScript = (FrobotMoveController) transform.parent.GetComponentInChildren(typeof(FrobotMoveController));
		
			if(moveControllerScript == null && Debug.isDebugBuild) Debug.Log("moveControllerScript == null", this);
		}
		
		meshRender = (MeshRenderer) GetComponentInChildren(typeof(MeshRenderer));
		
		if (meshRender == null)
		{
		}					
		else
			meshRender.enabled = turnedOn;
		
		haloRender = (Behaviour)this.gameObject.GetComponent("Halo");
		
		if(haloRender != null)
			haloRender.enabled = turnedOn;
		
		if(explosion == null && Debug.isDebugBuild) Debug.LogError("explosion == null", this);
		
		// The rocket kind decides which explosion component is cached, and each branch fills only
		// its own fields, so later code tests the same flags before using them.
		if(isMissle == false)
		{
		if(isGuideable == false)
		{
			rocketExpScript = (RocketExplosion) explosion.GetComponent(typeof(RocketExplosion));
			
			if(rocketExpScript == null && Debug.isDebugBuild)
				Debug.LogError("rocketExpScript == null", this);
		}
		else
		{
			jiveSparkles = GameObject.Find("jiveSparkles");
			jiveSwirl = GameObject.Find("jiveSwirlRoc");
			jiveTrail = GameObject.Find("jiveTrail");
			jiveStalker = (AnimatedTexture) GameObject.Find("jiveStalker").GetComponent(typeof(AnimatedTexture));
						
			jiveHitExpScript = (JiveExplosion) explosion.GetComponent(typeof(JiveExplosion));
			
			if(jiveHitExpScript == null && Debug.isDebugBuild)
				Debug.LogError("jiveHitExpScript == null", this);
			
			jiveTimeOutExpScript = (JiveExplosion) timeOutExplosion.GetComponent(typeof(JiveExplosion));
			
			if(jiveTimeOutExpScript == null && Debug.isDebugBuild)
				Debug.LogError("jiveTimeOutExpScript == null", this);
		}
		}
		else
		{
			missileFlames = GameObject.Find("missileFlames");
			missileSmoke = GameObject.Find("missileSmoke");
			
			MissileExpScript = (MissileExplosion) explosion.GetComponent(typeof(MissileExplosion));
					
			if(MissileExpScript == null  && Debug.isDebugBuild)
				Debug.LogError("MissileExpScript == null", this);			
		}
		
		ballEffect = (ParticleEmitter) this.gameObject.GetComponent(typeof(ParticleEmitter));
		
		if(ballEffect != null)
			ballEffect.emit = false;
		
		// Every child emitter starts silent, including one on the rocket itself; TurnOn starts
		// them again.
		effectArray = this.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		
		foreach(ParticleEmitter part in effectArray)
			part.emit = false;

	} // Start
	
	
	public void TurnOn()
	{
		if(turnedOn == false)
		{
			// After Dead the rocket can't be shown again, since nothing in the class clears
			// isOwnerDead.
			if(isOwnerDead == false)
			{
			turnedOn = true;
			if(meshRender != null) meshRender.enabled = true;
			if(haloRender != null) haloRender.enabled = true;
			if(ballEffect != null) ballEffect.emit = true;
			
			foreach(ParticleEmitter part in effectArray)
				part.emit = true;	
			}
		}
	} // TurnOn()
	
	
	public void TurnOff()
	{
		if(turnedOn == true)
		{		
		turnedOn = false;
		if(meshRender != null) meshRender.enabled = false;
		if(haloRender != null) haloRender.enabled = false;
		if(ballEffect != null) ballEffect.emit = false;
		
		foreach(ParticleEmitter part in effectArray)
			part.emit = false;	
		
		// A pending collision re-enable is cancelled and applied at once, so the owner's collider
		// is not left ignored once the rocket is parked.
		CancelInvoke("resetCollider");
		resetCollider();
		
		transform.position = startPos;
		
		velocity = Vector3.zero;
		if(isMissle == true)
		{	
			missileFlames.particleEmitter.emit = false;
			missileSmoke.particleEmitter.emit = false;		
		}	
		else if(isGuideable == true)
		{
			jiveSparkles.particleEmitter.emit = false;
			jiveSwirl.particleEmitter.emit = false;
			jiveTrail.particleEmitter.emit = false;
			jiveStalker.enable = false;
		}
		}
	} // TurnOff()
	
	public void Dead() // must be called when the rockets owner is disabled
	{
		isOwnerDead = true;
		if(isMissle == true)
		{	
			missileFlames.particleEmitter.emit = false;
			missileSmoke.particleEmitter.emit = false;		
		}	
		else if(isGuideable == true)
		{
			jiveSparkles.particleEmitter.emit = false;
			jiveSwirl.particleEmitter.emit = false;
			jiveTrail.particleEmitter.emit = false;
			jiveStalker.enable = false;
		}
	} // Dead() 

	
	public void SetSpeed(float initSpeed)
	{
		initialSpeed = initSpeed;
	}
	
	public void Update()
	{
		// While paused, the deadline moves forward by the frame time, so paused time doesn't count
		// toward timeOut and the rocket stays still.
		if(game.isEnemyPaused())
			curTimeOutTime += Time.deltaTime;
		else
			UpdateRocket();
	} // Update

		
	public void UpdateRocket()
	{
		if(isKilled == false)
		{			
			// Example: launched at Time.time 3 with timeOut 10, the rocket times out on the first
			// unpaused frame after 13.
			if(curTimeOutTime < Time.time)
				TimeOut();						
			else if(isGuideable == true)
			{
				if(moveControllerScript)
				{
					Vector3 moveVec = moveControllerScript.mousePoint - transform.position;
					// Slerp's factor is the frame time, so the velocity turns toward the pointer
					// direction gradually.
					velocity = Vector3.Slerp(velocity, moveVec, Time.deltaTime);
					// Only the direction of the turned velocity is used; the speed stays at the
					// absolute value of initialSpeed.
					transform.Translate(velocity.normalized * Mathf.Abs(initialSpeed) * Time.deltaTime);
					transform.Find("jiveStalker").Rotate(0,Time.deltaTime * GuideableRotationSpeed,0);
				}
			}
			else
				transform.Translate(velocity * Time.deltaTime);
		}
		else
			velocity = Vector3.zero;
		
		// Physics velocity is cleared each frame, so the rigidbody only reports collisions and
		// never moves the rocket itself.
		gameObject.rigidbody.velocity = Vector3.zero;
	} // UpdateRocket()
	
	
	public void OnCollisionStay(Collision collision)
	{
		// Staying in contact counts as a new hit, so a rocket pressed against a wall keeps
		// bouncing or dies.
		OnCollisionEnter(collision);
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Idle rockets parked at startPos ignore contacts.
		if(isDead()) return;
		
		contact = collision.contacts[0];
			
		if(curBounces > 0
			&& collision.gameObject.layer != 8 // enemy
			&& collision.gameObject.layer != 11) // sub part
		{
			curBounces--;
			
			// if we have enough bounces then deflect shot,
			// other wise bounce shoot straight out of where we hit
			
			dot = Vector3.Dot(-velocity, contact.normal);
			// Mirrors the velocity about the surface as v + 2(-v·n)n. Example: velocity (5,0,0)
			// hitting normal (-1,0,0) gives dot 10, reflection (-10,0,0) and new velocity
			// (-5,0,0).
			dot *= 2;
			
			reflection = contact.normal * dot;
			velocity += reflection;
			// The bounce stays in the horizontal plane and is rescaled to the launch speed.
			velocity.y = 0;
			velocity = velocity.normalized * Mathf.Abs(initialSpeed);
			
			UpdateRocket(); // update to stop too many collisions
			
		}
		else
		{	
			Vector3 rocketPos = transform.position;
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			
			// take care of projectiles that can destroy each other
			if(isIndestructible == true && collision.gameObject.tag == "Projectile")
			{
				Rocket other = (Rocket) collision.gameObject.GetComponent("Rocket");
				
				// Two indestructible projectiles destroy each other, but against any other
				// projectile this one passes unharmed.
				if(other && other.isIndestructible == true)
				{
					Kill();
					
					if(isGuideable == true)
						jiveHitExpScript.StartExplosion(rocketPos);
					else if(isMissle == false)
						rocketExpScript.StartExplosion(rocketPos);
					else
						MissileExpScript.StartMineExplosion(rocketPos);
				}
				else
				{
					// do nothing because we hit a projectile that
					// can't be destroyed and we ourselves can't
					// explode only damage things we can
				}
			}
			else
			{
				Kill();

				// The rocket is removed without an explosion when it hits the player while the
				// owner's controller reports leaving the level.
				if(collision.gameObject.tag == "Player"
					&& moveControllerScript
					&& moveControllerScript.IAmExitingLevel() )
					return;
				
				if(isGuideable == true)
					jiveHitExpScript.StartExplosion(rocketPos);
				else if(isMissle == false)
					rocketExpScript.StartExplosion(rocketPos);
				else
					MissileExpScript.StartMineExplosion(rocketPos);				
			}
		}
	} // OnCollisionEnter()
	
	
	public void ApplyDamage()
	{
		if(isDead()) return;
		
		Kill();
	}
	
	/// <summary>
	/// Plain rockets time out silently; missiles use the mine explosion and guided rockets use
	/// their separate timeOutExplosion.
	/// </summary>
	public void TimeOut()
	{
		Vector3 rocketPos = transform.position;
		
		if(isMissle == true)
			MissileExpScript.StartMineExplosion(rocketPos);	
		else if(isGuideable == true)
			jiveTimeOutExpScript.StartExplosion(rocketPos);

		Kill();
	}

	public void Kill()
	{
		// Repeated calls do nothing, because collision, damage, timeout and weapon switch can all
		// reach this method.
		if(isKilled) return;
		
		audio.Stop();
		
		CancelInvoke("resetCollider");
		resetCollider();
	
		curBounces = 0;
		velocity = Vector3.zero;
		isKilled = true;
		
		// Parking at startPos lets the launcher reuse the same object for a later shot.
		transform.position = startPos;
	
		if(isMissle == true)
		{	
			missileFlames.particleEmitter.emit = false;
			missileSmoke.particleEmitter.emit = false;	
		}	
		else if(isGuideable == true)
		{
			jiveSparkles.particleEmitter.emit = false;
			jiveSwirl.particleEmitter.emit = false;
			jiveTrail.particleEmitter.emit = false;
			jiveStalker.enable = false;
		}
	} // Kill()	
	
	/// <summary>
	/// Called right after launch with the owner's collider, which the launcher has told physics to
	/// ignore; after collisionDelay seconds, resetCollider turns those collisions back on.
	/// </summary>
	public void setResetCollider(Collider subCollider)
	{
		ownerCollider = subCollider;
		Invoke("resetCollider", collisionDelay);
	}	

	public void LaunchRocket(Vector3 velocityVec, Vector3 initPos)
	{
		// A rocket already in flight can't be relaunched, which is why the launcher searches for
		// one where isDead is true.
		if(isKilled == false) return;
		
		curTimeOutTime = Time.time + timeOut;
		
		transform.position = initPos;
		velocity = velocityVec;
		
		isKilled = false;		
		curBounces = numBounces;
		
		audio.Play();
		
		if(isMissle == true)
		{	
			missileFlames.particleEmitter.emit = true;
			missileSmoke.particleEmitter.emit = true;
			
			// The missile is turned to face its launch direction and then given a local forward
			// velocity, because Translate moves along the rocket's own axes.
			transform.LookAt(transform.position + velocity);
			
			velocity = new Vector3(0,0,Mathf.Abs(initialSpeed));
		}	
		else if(isGuideable == true)
		{
			jiveSparkles.particleEmitter.emit = true;
			jiveSwirl.particleEmitter.emit = true;
			jiveTrail.particleEmitter.emit = true;
			jiveStalker.enable = true;
		}
	} // LaunchRocket()

	
	public bool isDead()
	{
		return isKilled;
	}
	
	public void resetCollider()
	{
		if(rigidbody.collider != null
			&& ownerCollider != null)
			Physics.IgnoreCollision(rigidbody.collider, ownerCollider, false);
	}
	
	/// <summary>
	/// Only missiles and guided rockets explode when the weapon is switched; plain rockets keep
	/// flying.
	/// </summary>
	public void SwitchWeapon()
	{
		if(isKilled) return;
		
		if(isMissle == true || isGuideable == true)
		{
			Vector3 rocketPos = transform.position;
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
	        Kill();
			if(isMissle == false)
			{
				if(isGuideable == true)
					jiveHitExpScript.StartExplosion(rocketPos);
				else
	                rocketExpScript.StartExplosion(rocketPos);
			}
			else
				MissileExpScript.StartMineExplosion(rocketPos);		
		}
	}

	public void OnTriggerExit(Collider other)
	{
		// Leaving the room trigger removes the rocket without an explosion.
		if(other.gameObject.name == "RoomTrigger")
			ApplyDamage();

	}

	public void Main() {}
}
