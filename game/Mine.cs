/*
 * Runs one mine or grenade that waits at its start position until fired, then either drops as a
 * remote mine or is handed to the player's move controller and counted down by a self-repeating
 * timer. The exploding flag doubles as the idle marker: true means parked and free to fire, false
 * means armed. Explode passes the current position to the MissileExplosion on the explosion
 * object, then Kill returns the mine to its start position, parent and particle-off state. Each
 * method that touches particles branches on remoteMine, because Start looks up only that kind's
 * pair of scene objects.
 */
using UnityEngine;

[System.Serializable]
public class Mine : MonoBehaviour {

	public GameObject explosion;
	public float explodeTime = 10;
	public bool turnedOn = false;
	public float framesPerSec = 0.02f;
	public float blinkDelayTime = 0.25f;
	public float blinkStartTime = 7;
	public AudioClip explosionSound;
	public AudioClip dropSound;
	public AudioClip timerTickSound;

	public bool remoteMine = false;

	/// <summary>
	/// Starts true so an unfired mine counts as idle; Explode does nothing while this is true.
	/// </summary>
	private bool exploding = true;
	private GameObject owner;
	private Vector3 startPos;
	private Quaternion startRotation;
	private MeshRenderer meshRender;
	private MissileExplosion mineExpScript;

	private bool isOwnerDead = false;
	/// <summary>
	/// Absolute game time at which the countdown ends.
	/// </summary>
	private float timeToExplode = 0;
	/// <summary>
	/// Seconds-remaining threshold for the next warning tick; mineTimer lowers it after each tick.
	/// </summary>
	private float blinkTime = 0;

	private bool isMineHeld = false;
	private bool isActive = false;
	private Transform savedParent;
	private bool readyToExplode = false;
	private FrobotMoveController moveControllerScript;

	private GameObject grenadePulse;
	private GameObject grenadeWarning;

	private GameObject mineBlink;
	private GameObject minePulse;

	public void Start () {
		startPos = transform.position;
		startRotation = transform.rotation;
		//Find the move script for the player object
		if(transform.parent.gameObject.tag == "PrefabPlayer"){
			// The controller is looked up only under a parent tagged "PrefabPlayer"; the grenade
			// branch of FireMine calls it.
			moveControllerScript = (FrobotMoveController) transform.parent.GetComponentInChildren(typeof(FrobotMoveController));				
			if (moveControllerScript == null && Debug.isDebugBuild )
				Debug.Log ("moveControllerScript == null", this);
		}
		meshRender = (MeshRenderer) GetComponentInChildren(typeof(MeshRenderer));

		if(meshRender == null){
			if (Debug.isDebugBuild ) {
				Debug.LogError ("meshRender == null", this);
			}
		}else{
			meshRender.enabled = turnedOn;
		}

		if (explosion == null && Debug.isDebugBuild )
			Debug.LogError ("explosion == null", this);

		mineExpScript = (MissileExplosion) explosion.GetComponent(typeof(MissileExplosion));

		if (mineExpScript == null && Debug.isDebugBuild )
			Debug.LogError ("mineExpScript == null", this);



		// Only this mine kind's pair is found by name, so the other pair stays null.
		if(remoteMine){
			mineBlink = GameObject.Find("mineBlink");
			minePulse = GameObject.Find("minePulse");
		}else{
			grenadePulse = GameObject.Find("grenadePulse");
			grenadeWarning = GameObject.Find("grenadeWarning");
		}
		// Kill puts the mine back under this parent after it has been carried.
		savedParent = transform.parent;
	}

	public void TurnOn() {
		if(!turnedOn && !isOwnerDead){
			turnedOn = true;
			meshRender.enabled = true;
		}
	}

	public void TurnOff() {

		if(turnedOn){
			readyToExplode = false;
			turnedOn = false;
			meshRender.enabled = false;
			CancelInvoke("mineTimer");
			// Setting exploding back to true marks the mine idle again.
			exploding = true;
			transform.position = startPos;
			
			if(remoteMine){
				mineBlink.particleEmitter.emit = false;
				minePulse.particleEmitter.emit = false;
			}else{
				grenadePulse.particleEmitter.emit = false;
				grenadeWarning.particleEmitter.emit = false;
			}
		}
	}

	//Turn the mine off and wait for it to be turned on again or deleted
	public void Dead() {
		isMineHeld = false;
		// Unlike TurnOff this runs even when turnedOn is false and leaves turnedOn alone;
		// isOwnerDead stops later TurnOn calls from showing the mesh.
		isOwnerDead = true;
		readyToExplode = false;
		meshRender.enabled = false;
		CancelInvoke("mineTimer");
		exploding = true;
		transform.position = startPos;
			
		if(remoteMine){
			mineBlink.particleEmitter.emit = false;
			minePulse.particleEmitter.emit = false;
		}else{
			grenadePulse.particleEmitter.emit = false;
			grenadeWarning.particleEmitter.emit = false;
		}
		
	}
	
	public void setOwner(GameObject other) {
		owner = other;
	}

	//Used by Frobot, it sets the location of the mine and arms it 
	public void FireMine(Vector3 pos, Quaternion rot) {
	
		if(remoteMine){
			mineBlink.particleEmitter.emit = true;
			minePulse.particleEmitter.emit = true;
			transform.position = pos;
			audio.PlayOneShot(dropSound);
			isMineHeld = false;
			// Gravity lets the dropped mine fall; readyToExplode makes isReadyToExplode report
			// true until Kill clears it.
			rigidbody.useGravity = true;
			//explode after a remote activates
			readyToExplode = true;

		}else{
			// If PickupGrenade refuses, the return skips the state changes below, so exploding
			// stays true and the grenade remains free.
			if(moveControllerScript.PickupGrenade(this, transform)){
				 grenadePulse.particleEmitter.emit = true;
				 // mineTimer reschedules itself every framesPerSec seconds (0.02 by default) until
				 // the fuse runs out.
				 Invoke("mineTimer", framesPerSec);
			}else
				return;
		}

		isActive = false;
		exploding = false;
		timeToExplode = Time.time + explodeTime;
		// With explodeTime 10 and blinkStartTime 7, blinkTime is 3, so ticks begin with 3 seconds
		// left. A remote mine also gets a deadline but no timer, so it goes off only when Explode
		// is called.
		blinkTime = explodeTime - blinkStartTime;

	}
	        
	//Handle the blinking for the mine
	public void mineTimer() {
		
		var timeLeft = timeToExplode - Time.time;

		// Returning here stops the timer chain because no new Invoke is made.
		if(timeToExplode < Time.time){
			Explode();
			return;
		}
		else if (timeLeft < blinkTime){
			grenadePulse.particleEmitter.emit = false;
			grenadeWarning.particleEmitter.emit = true;
			audio.PlayOneShot(timerTickSound);
			// Each tick lowers the threshold by blinkDelayTime, so ticks come at 3, 2.75, 2.5
			// seconds left and so on.
			blinkTime -= blinkDelayTime;
		}

		Invoke("mineTimer", framesPerSec);
	}

	public bool isReadyToExplode() {
		if(remoteMine && readyToExplode)
			return true;

		return false;
	}

	public bool isExploding(){
		return exploding;
	}

    public void ApplyDamage (int damage) {
    	// Any hit detonates the mine; the damage amount is not used.
    	Explode();
    }
    
    public void Explode() {
		if(!exploding){
	    	// The position is read before Kill moves the mine back to startPos.
	    	var minePos = transform.position;
	    	Kill();
	    	mineExpScript.StartMineExplosion(minePos);
			audio.PlayOneShot(explosionSound);
		}
		return;
    }

	//Turn the mine off and wait for it to be turned on again or deleted
    public void Kill () {

		CancelInvoke("mineTimer");
        readyToExplode = false;
		exploding = true;
        isMineHeld = false;
        isActive = false;
        transform.position = startPos;
        // Kill leaves the body non-kinematic but with gravity off and zero velocity, so the parked
        // mine stays still at its start position.
        gameObject.rigidbody.isKinematic = false;
		
		transform.parent = savedParent;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;

		if(remoteMine){
			mineBlink.particleEmitter.emit = false;
			minePulse.particleEmitter.emit = false;
		}else{
			grenadePulse.particleEmitter.emit = false;
			grenadeWarning.particleEmitter.emit = false;
		}

    }

	//Used to tell if the mine is in front of the player or back on the belt
	public bool isMineActive() {
		return isActive;
	}

	public bool isHeld() {
		return isMineHeld;
	}
    
	public void setHeld(bool held) {
		isMineHeld = held;
    }

    public void SwitchWeapon () {
    	// Switching weapons detonates an armed mine instead of just putting it away.
    	Explode();
    }
}
