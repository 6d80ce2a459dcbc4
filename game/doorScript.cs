/*
 * Runs a switch or trigger that opens a pair of sliding door leaves, and can add lights and a
 * camera pan, once enough triggers are counted. Collisions and trigger entries start the Activate
 * coroutine, and trigger exits start Deactivate. Both branch on the shared counters triggerCount,
 * requisiteTriggers and toggleSwitch and on the isActive flag. Activate and Deactivate call
 * openSesame or closeSesame and cameraTo or cameraFro, and each of those starts a
 * self-rescheduling Invoke loop that steps one move per frame until it finishes. A doorOpenCount
 * on the room ancestor is incremented or decremented alongside each open or close.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

/// <summary>
/// Awake must run before any trigger fires, because every handler uses the references it caches.
/// </summary>
[Serializable] public class doorScript : MonoBehaviour
{
	public GameObject lightPostL;
	public GameObject lightPostR;
	public GameObject generatorLightPrefab;
	public GameObject remoteLightPrefab;
	public GameObject activatedLight;
	public GameObject activatedRemoteLightL;
	public GameObject activatedRemoteLightR;
	public Vector3 cameraPos;
	public Vector3 cameraRot;
	public Vector3 cameraLoc;
	public Vector3 cameraAngle;
	public Vector3 doorL;
	public Vector3 doorR;
	public Vector3 doorDistance;
	public Vector3 cameraOrigin;
	public Vector3 cameraOriginAngle;
	public string nonAgent1 = "Projectile";
	public string nonAgent2 = "Carryable";
	public string nonAgent3 = "Mine";
	public string nonAgent4 = "Untagged";
	public string nonAgent5 = "Grenade";
	public float doorSpeed = 1F;
	public float waitTime1 = 0F;
	public float waitTime2 = 0F;
	public float waitTime3 = 0.7F;
	public float cameraSpeed = 1F;
	/// <summary>
	/// Counts triggers reported through triggerIncrement and triggerDecrement. Activate opens the
	/// door only when this is exactly one short of requisiteTriggers, and Deactivate closes it only
	/// when the two are equal.
	/// </summary>
	public int triggerCount = 0;
	/// <summary>
	/// Counts activations that have not been undone yet. Every decrement in this class is clamped
	/// back to 0, and most close paths only run when it equals 1.
	/// </summary>
	public int toggleSwitch = 0;
	public int requisiteTriggers = 1;
	public bool toggleDeactivate = true;
	public bool moveToActivation = false;
	public bool stayOpen = false;
	public bool toggleActive = false;
	public bool toggledOn = false;
	public bool toggleActiveLights = false;
	public bool isActive = false;
	public AudioClip doorSound;
	public Animation switchAnimation;
	/// <summary>
	/// The room is the fourth ancestor of this switch, so Awake needs at least four parents above
	/// this object.
	/// </summary>
	private GameObject room;	
	private GameObject bot;	
	private GameObject trigObjPositive;
	private GameObject trigObjNegative;
	private GameObject  targetCam;
	private Game  game;
	private int index = 0;
	private doorOpenCount doorCount;
	private FrobotMoveController controller;
	private SuperUberMoveScript moveScriptNegative;
	private SuperUberMoveScript moveScriptPositive;
	private SuperUberMoveScript moveScriptCam;
	/// <summary>
	/// Nothing in this class reads this field.
	/// </summary>
	private float frameDelay = 0.0025F;
	private particleEffectManager transporterEffect;
	/// <summary>
	/// Nothing in this class reads this field.
	/// </summary>
	private bool iAmActive = false;
	public void Awake()
	{
		GameObject teleporterObj = GameObject.Find("teleporterActive");
		if (teleporterObj) transporterEffect = teleporterObj.GetComponent<particleEffectManager>();
		// The door leaves are searched for under this same ancestor. Either leaf may be missing,
		// and every later use checks for null before touching one.
		room = transform.parent.parent.parent.parent.gameObject;
		if (room == null) Debug.LogError ("room == null", this);
		Transform trigTransform = transform.parent.parent.parent.parent.Find("DoorObj/TrigObjPos");
		if (trigTransform == null) Debug.Log ("TrigObjPos obj not found, but it can be ok", this);
		else
		{
			trigObjPositive = trigTransform.gameObject;
			// This starting position is the closed position for the left leaf. openDoor slides the
			// leaf from here and closeDoor returns it here.
			doorL = trigObjPositive.transform.position;
		}
		trigTransform = transform.parent.parent.parent.parent.Find("DoorObj/TrigObjNeg");
		if (trigTransform == null) Debug.Log ("TrigObjNeg obj not found, but it can be ok", this);
		else
		{
			trigObjNegative = trigTransform.gameObject;
			doorR = trigObjNegative.transform.position;
		}
		GameObject gameObj = GameObject.Find("Game");
		if (gameObj) game = gameObj.GetComponent<Game>();
		if (game==null) Debug.Log ("game is nullf", this);
		targetCam = GameObject.FindWithTag("MainCamera");
		if (targetCam == null) Debug.LogError ("targetCam == null", this);
		doorCount = transform.parent.parent.parent.parent.GetComponent<doorOpenCount>();
		if (doorCount == null) Debug.LogError ("doorCount == null", this);

		bot = GameObject.FindWithTag("Player");
		if (bot == null) Debug.LogError ("bot == null", this);
		controller = bot.GetComponent<FrobotMoveController>();
		if (controller == null) Debug.LogError ("controller == null", this);
		
		// Each door leaf and the camera gets its own mover, so the three moves keep separate
		// timing and can run together.
		moveScriptNegative = new SuperUberMoveScript();
		moveScriptPositive = new SuperUberMoveScript();
		moveScriptCam = new SuperUberMoveScript();
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Objects named "Missile" or carrying any of the five ignored tags never count as an
		// agent, so they cannot press the switch.
		if(collision.gameObject.name == "Missile" || collision.gameObject.tag == nonAgent1 || collision.gameObject.tag == nonAgent2 || collision.gameObject.tag == nonAgent3 || collision.gameObject.tag == nonAgent4 || collision.gameObject.tag == nonAgent5) return;
		if (!isActive) StartCoroutine(Activate());
	}
	public void OnTriggerEnter(Collider other)	
	{
		bool truth = true;
		if(other.CompareTag(nonAgent1) || other.CompareTag(nonAgent2) || other.CompareTag(nonAgent3) || other.CompareTag(nonAgent4) || other.CompareTag(nonAgent5)) return;
		// On an active switch, a second entry either closes a toggled-on switch or is only counted
		// in toggleSwitch.
		if (!isActive) StartCoroutine(Activate());
		else if (toggledOn == truth) StartCoroutine(Deactivate());	//for toggle trigger switches with multiple triggers
		else toggleSwitch ++;					//for toggle triggers switches with multiple triggers
	}	
	public void OnTriggerExit(Collider other)	
	{
		bool truth = true;
		if(other.CompareTag(nonAgent1) || other.CompareTag(nonAgent2) || other.CompareTag(nonAgent3) || other.CompareTag(nonAgent4) || other.CompareTag(nonAgent5)) return;
		// When the exact number of triggers is met on a non-toggle switch, leaving it closes the
		// door. Otherwise the exit marks a toggle switch as on, or takes back one count.
		if (triggerCount == requisiteTriggers && toggleActive == false)
		{
			isActive = false;			
			StartCoroutine(Deactivate());
		}
		else if (toggleActive == truth && toggleSwitch == 1) toggledOn = true;	//for toggle shooting switches
		else 
		{
			toggleSwitch--;						//for toggle shooting switches
			if (toggleSwitch < 0) toggleSwitch = 0;			//for toggle shooting switches
		}
	}	
	public IEnumerator Activate()
	{
		// The camera target is the midpoint of the two leaves plus cameraPos, or a single leaf
		// plus the offset. With neither leaf present, cameraLoc keeps its previous value.
		if (trigObjPositive != null && trigObjNegative != null) cameraLoc = (trigObjPositive.transform.position + trigObjNegative.transform.position) / 2 + cameraPos;
		else if (trigObjPositive != null) cameraLoc = trigObjPositive.transform.position + cameraPos;
		else if (trigObjNegative != null) cameraLoc = trigObjNegative.transform.position + cameraPos;
		cameraOrigin = targetCam.transform.position;
		cameraOriginAngle = targetCam.transform.eulerAngles;
		cameraAngle = targetCam.transform.eulerAngles + cameraRot;
		// This is the opening case. For example, with requisiteTriggers 1, triggerCount 0 and
		// toggleSwitch 0, the first activation opens the door.
		if (triggerCount == requisiteTriggers - 1 && toggleSwitch == 0)	
		{	
			if (moveToActivation == true)
			{
				isActive = true;
				// Player control stays off for the whole cutscene. With the default waitTime3 of
				// 0.7, the waits are 2.7 s, 1.7 s and 1 s, so the player is frozen for about 5.4
				// s.
				controller.toggleControl(false);
				doorCount.increment();
				toggleSwitch+=1;
				yield return new WaitForSeconds(0F);
				// When a remote light prefab is set, turnLightsOn runs its own camera pan, so this
				// pan is skipped to avoid starting two at once.
				if (remoteLightPrefab == null) cameraTo();
				StartCoroutine(turnLightsOn());
				yield return new WaitForSeconds(waitTime3+2);
				openSesame();
				yield return new WaitForSeconds(waitTime3+1);
				if (remoteLightPrefab == null) cameraFro();
				yield return new WaitForSeconds(1F);
				controller.toggleControl(true);
			}
			else
			{
				isActive = true;
				toggleSwitch+=1;
				doorCount.increment();
				StartCoroutine(turnLightsOn());				
				openSesame();
			}			

			// stayOpen hands the door to doorOpenCount. Otherwise, with toggleDeactivate still
			// true, a close is scheduled straight away, and Deactivate checks the trigger count
			// again after waitTime1.
			if (stayOpen == true) doorCount.keepOpen();
			else if (toggleDeactivate == true) StartCoroutine(Deactivate());
		}
		//for trigger switches with multiple triggers to remain operational
		else if (toggleActive == true) StartCoroutine(Deactivate());	//for toggle trigger switches with multiple triggers
		//for activation toggle switches with multiple triggers
		else if (toggleSwitch == 0 && isActive == false)
		{
			// For a switch that is not the last needed trigger: lights and count change, but no
			// door moves.
			StartCoroutine(turnLightsOn());
			doorCount.increment();
			toggleSwitch+=1;
			isActive = true;
			if (toggleDeactivate == true) StartCoroutine(Deactivate());
		} 
		else if (isActive == false) toggleSwitch+=1;		//when multiple triggers are involved
		yield return null;
	}
	public IEnumerator Deactivate()
	{ 
		// Each branch below compares the counters as they stand after this wait, not as they were
		// when Deactivate was started.
		yield return new WaitForSeconds(waitTime1);		
		if (triggerCount == requisiteTriggers && stayOpen == false)			//if all trigger conditions met exactly 
		{
			if (moveToActivation == true)
			{
				// Only the activation that brought toggleSwitch to 1 runs the full close cutscene.
				// Extra activations just take back their own count.
				if (toggleSwitch == 1)
				{
					controller.toggleControl(false);
					doorCount.decrement();
					yield return new WaitForSeconds(waitTime2);
					if (trigObjPositive != null && trigObjNegative != null) cameraLoc = (trigObjPositive.transform.position + trigObjNegative.transform.position) / 2 + cameraPos;
					else if (trigObjPositive != null) cameraLoc = trigObjPositive.transform.position + cameraPos;
					else if (trigObjNegative != null) cameraLoc = trigObjNegative.transform.position + cameraPos;
					cameraAngle = targetCam.transform.eulerAngles + cameraRot;
					cameraOrigin = targetCam.transform.position;
					cameraOriginAngle = targetCam.transform.eulerAngles;
					yield return new WaitForSeconds(0F);
					cameraTo();
					yield return new WaitForSeconds(waitTime3+1);
					// A toggle switch that has toggleActiveLights keeps its lights on and stays
					// active after closing. Every other switch goes dark.
					if (toggleActive == true && toggleActiveLights == true)
					{
						StartCoroutine(turnLightsOn());
						isActive = true;
					} 
					else
					{
						StartCoroutine(turnLightsOff());
						isActive = false;
					}
					closeSesame();
					yield return new WaitForSeconds(waitTime3+1);
					cameraFro();
					toggleSwitch-=1;
					if (toggleSwitch < 0) toggleSwitch = 0;
					yield return new WaitForSeconds(waitTime3+1);
					controller.toggleControl(true);
				}
				else
				{
					toggleSwitch-=1;
					if (toggleSwitch < 0) toggleSwitch = 0;
				}
			}
			else
			{
				if (toggleSwitch == 1)
				{
					doorCount.decrement();
					yield return new WaitForSeconds(waitTime2);
					// Without moveToActivation, the door closes after waitTime2 with no camera pan
					// and no freeze of player control.
					closeSesame();
					toggleSwitch-=1;
					if (toggleSwitch < 0) toggleSwitch = 0;
					if (toggleActive == true && toggleActiveLights == true) 
					{
						StartCoroutine(turnLightsOn());
						isActive = true;
					}
					else
					{
						StartCoroutine(turnLightsOff());
						isActive = false;
					}
				}
				else
				{
					toggleSwitch-=1;
					if (toggleSwitch < 0) toggleSwitch = 0;
				}
			}
		}
        else if (triggerCount > 0)		//for doors with multiple triggers
		{			
			// This resets toggleSwitch to 0 outright instead of decrementing it, and clears
			// isActive after a second wait of waitTime1. It does not call closeSesame.
			if (toggleSwitch == 1 && toggleDeactivate == true)	//toggling on with multiple triggers - invokes close door
			{
				doorCount.decrement();
				StartCoroutine(turnLightsOff());
				yield return new WaitForSeconds(waitTime1);
				toggleSwitch = 0;
				isActive = false;
			}
			else
			{
				toggleSwitch--;
				if (toggleSwitch < 0) toggleSwitch = 0;			
			}			
		}
        else if (toggleSwitch > 0)		//for toggled remote doors with no triggers
		{			
            toggleSwitch--;
            if (toggleSwitch < 0) toggleSwitch = 0;			
		}
		yield return null;
	}		
	public void openDoor()			//invokes openDoor
	{		
		bool pending = false;		
		if (trigObjPositive != null)
		{
			// The positive leaf slides by minus doorDistance and the negative leaf by plus
			// doorDistance, so the two leaves part in opposite directions. For example, with doorL
			// at (5,0,0) and doorDistance at (2,0,0), the left leaf moves to (3,0,0). A true
			// return from MoveUpdate is treated as the move being finished.
			if (moveScriptPositive.MoveUpdate(trigObjPositive.transform, doorL, doorL - doorDistance, doorSpeed))
			{
				if (toggleActiveLights == true) 
				{
					StartCoroutine(turnLightsOff());
					isActive = false;
				}
				// This runs for each leaf that reports finished, so a door with two leaves can
				// start the transporter effect twice.
				if (remoteLightPrefab != null && remoteLightPrefab.name == "Transporter") transporterEffect.StartEffect();
			}
			else pending = true;
		}
		if (trigObjNegative != null)
		{
			if (moveScriptNegative.MoveUpdate(trigObjNegative.transform, doorR, doorR + doorDistance, doorSpeed))
			{
				if (toggleActiveLights == true)
				{
					StartCoroutine(turnLightsOff());
					isActive = false;
				}
				if (remoteLightPrefab != null && remoteLightPrefab.name == "Transporter") transporterEffect.StartEffect();
			}
			else pending = true;
		}
		// The method calls itself again one frame later until no leaf is still moving.
		if (pending == true) Invoke("openDoor", Time.deltaTime);	
	}
	public void closeDoor()			//invokes closeDoor
	{
		bool pending = false;
		if (trigObjPositive != null)
		{
			// This is the reverse of openDoor: each leaf goes from its open offset back to the
			// closed position recorded in Awake.
			if (moveScriptPositive.MoveUpdate(trigObjPositive.transform, doorL - doorDistance, doorL, doorSpeed))
			{
				if (toggleActiveLights == true) 
				{
					StartCoroutine(turnLightsOff());
					isActive = false;
				}
				if (remoteLightPrefab != null && remoteLightPrefab.name == "Transporter") transporterEffect.StartEffect();
			}
			else pending = true;
		}
		if (trigObjNegative != null)
		{
			if (moveScriptNegative.MoveUpdate(trigObjNegative.transform, doorR + doorDistance, doorR, doorSpeed))
			{
				if (toggleActiveLights == true)
				{
					StartCoroutine(turnLightsOff());
					isActive = false;
				}
				if (remoteLightPrefab != null && remoteLightPrefab.name == "Transporter") transporterEffect.StartEffect();
			}
			else pending = true;
		}
		if (pending == true) Invoke("closeDoor", Time.deltaTime);
	}
	public void openSesame()
	{
		// Cancelling the opposite loop first keeps openDoor and closeDoor from driving the same
		// leaves at once. ResetTime is called on both movers before the first step of each new
		// move.
		CancelInvoke("closeDoor");
		moveScriptPositive.ResetTime();
		moveScriptNegative.ResetTime();
		Invoke("openDoor", Time.deltaTime);
		// audio is the legacy shortcut to this object's AudioSource. Only the opening plays the
		// door sound.
		if (doorSound != null) audio.PlayOneShot(doorSound);	
	}
	public void closeSesame()
	{
		CancelInvoke("openDoor");
		moveScriptPositive.ResetTime();
		moveScriptNegative.ResetTime();
		Invoke("closeDoor", Time.deltaTime);
	}
	public void moveCamera()
	{
		bool pending = false;
		// Only the position is moved, from the origin recorded at activation to cameraLoc.
		if (moveScriptCam.MoveUpdate(targetCam.transform, cameraOrigin, cameraLoc, cameraSpeed))
		{
		}
		else pending = true;
		if (pending == true) Invoke("moveCamera", Time.deltaTime);			
	}
	
	public void returnCamera()
	{
		bool pending = false;
		if (moveScriptCam.MoveUpdate(targetCam.transform, cameraLoc, cameraOrigin, cameraSpeed))
		{
			// Enemies are unpaused only when the camera has fully returned, which ends the pause
			// that cameraTo started.
			if (game) game.pauseEnemy(false);
		}
		else pending = true;
		if (pending == true) Invoke("returnCamera", Time.deltaTime);			
	}
	public void cameraTo()
	{
		// Before the pan, every Mine and every Rocket found on objects with these tags is killed.
		GameObject[] gameObjs = GameObject.FindGameObjectsWithTag("Mine");
		GameObject[] gameObjsR = GameObject.FindGameObjectsWithTag("Projectile");
		Mine thisMine = null;
		foreach (GameObject go in gameObjs) 
		{
			thisMine = go.GetComponent<Mine>();
			if (thisMine != null) thisMine.Kill();
		} 		
		Rocket thisRocket = null;
		foreach (GameObject goR in gameObjsR) 
		{
			thisRocket = goR.GetComponent<Rocket>();
			if (thisRocket != null) thisRocket.Kill();
		} 
		
		CancelInvoke("returnCamera");
		moveScriptCam.ResetTime();
		Invoke("moveCamera", Time.deltaTime);
		// Enemies stay paused until returnCamera finishes.
		if (game) game.pauseEnemy(true);
	}
	
	public void cameraFro()
	{
		CancelInvoke("moveCamera");
		moveScriptCam.ResetTime();
		Invoke("returnCamera", Time.deltaTime);
	}
	public IEnumerator turnLightsOn()
	{
		if (switchAnimation) switchAnimation.Play("right");
		if (generatorLightPrefab != null)
		{
			// The generator light spawns 0.25 units above the switch and is parented to it.
			// turnLightsOff destroys it through activatedLight.
			activatedLight = (GameObject)Instantiate(generatorLightPrefab, transform.position + new Vector3(0, 0.25f, 0), Quaternion.identity);			
			activatedLight.transform.parent = transform;
		}
		if (remoteLightPrefab != null)
		{
			if (moveToActivation == true)
			{
				controller.toggleControl(false);
				// The remote light pan always targets the negative leaf, so this path needs
				// TrigObjNeg to exist.
				cameraLoc = trigObjNegative.transform.position + cameraPos;
				cameraAngle = targetCam.transform.eulerAngles + cameraRot;
				cameraOrigin = targetCam.transform.position;
				cameraOriginAngle = targetCam.transform.eulerAngles;
				yield return new WaitForSeconds(0F);
				cameraTo();
				yield return new WaitForSeconds(waitTime3+2);
				turnRemoteLightsOn();		
				yield return new WaitForSeconds(waitTime3+1);
				cameraFro();
				yield return new WaitForSeconds(1F);
				controller.toggleControl(true);
			}
			else turnRemoteLightsOn();
		}
		yield return null;
	}
	public IEnumerator turnLightsOff()
	{
		if (switchAnimation) switchAnimation.Play("left");
		if (activatedLight != null) Destroy(activatedLight);
		// The remote lights are turned off only when at least one of them exists, so a switch
		// without remote lights skips the camera pan here.
		if (activatedRemoteLightL != null || activatedRemoteLightR != null)
		{
			if (moveToActivation == true)
			{
				controller.toggleControl(false);
				cameraLoc = trigObjNegative.transform.position + cameraPos;
				cameraAngle = targetCam.transform.eulerAngles + cameraRot;
				cameraOrigin = targetCam.transform.position;
				cameraOriginAngle = targetCam.transform.eulerAngles;
				yield return new WaitForSeconds(0F);
				cameraTo();
				yield return new WaitForSeconds(waitTime3+2);
				turnRemoteLightsOff();
				yield return new WaitForSeconds(waitTime3+1);
				cameraFro();
				yield return new WaitForSeconds(1F);
				controller.toggleControl(true);
			}
			else turnRemoteLightsOff();
		}
		yield return null;
	}
	public void turnRemoteLightsOn()
	{
		if (lightPostL != null)
		{
			// Each remote light spawns 2 units above its post and is parented to it. The stored
			// reference is replaced on every call.
			activatedRemoteLightL = (GameObject)Instantiate(remoteLightPrefab, lightPostL.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			activatedRemoteLightL.transform.parent = lightPostL.transform;			
		}
		if (lightPostR != null)
		{
			activatedRemoteLightR = (GameObject)Instantiate(remoteLightPrefab, lightPostR.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			activatedRemoteLightR.transform.parent = lightPostR.transform;			
		}
	}
	public void turnRemoteLightsOff()
	{
		Destroy(activatedRemoteLightL);
		Destroy(activatedRemoteLightR);
	}
	public void keepOpen()
	{
		// After this call, Activate no longer schedules Deactivate, so later activations leave the
		// door open.
		toggleDeactivate = false;
	}

	public void triggerIncrement()
	{
		triggerCount++;
	}
	public void triggerDecrement()
	{
		// The count is floored at 0, so extra decrements cannot push it negative.
		if (triggerCount>0) triggerCount--;
	}
}
