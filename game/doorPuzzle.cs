/*
 * Runs one switch of a door puzzle: when an object whose tag is not one of the four excluded tags
 * touches or enters it, Activate records the press, lights the switch and, once enough switches
 * are pressed, slides the doors apart, optionally panning the main camera to them while player
 * control is off. The press count lives in every switch's triggerCount and changes only through
 * the shared doorPuzzleCount, which passes increment, decrement and keepOpen on to each sibling
 * switch. toggleSwitch and isActive track this switch's own part. Door and camera motion run as
 * InvokeRepeating callbacks that cancel themselves when the shared moveScript reports arrival.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class doorPuzzle : MonoBehaviour {
	
	/// <summary>
	/// Posts that receive a remote light, spawned two units above each, when the lights come on;
	/// either may be left empty.
	/// </summary>
	public GameObject lightPostL;
	public GameObject lightPostR;
	public GameObject generatorLightPrefab;
	public GameObject remoteLightPrefab;
	/// <summary>
	/// Lights created by turnLightsOn and turnRemoteLightsOn, kept so turnLightsOff can destroy
	/// them.
	/// </summary>
	public GameObject activatedLight;
	public GameObject activatedRemoteLightL;
	public GameObject activatedRemoteLightR;
	/// <summary>
	/// cameraPos and cameraRot are offsets set in the inspector; cameraLoc, cameraOrigin and the
	/// angles are recomputed before each camera move.
	/// </summary>
	public Vector3 cameraPos;
	public Vector3 cameraRot;
	public Vector3 cameraLoc;
	public Vector3 cameraAngle;
	/// <summary>
	/// Closed positions of the two doors, read in Awake; an open door sits doorDistance away,
	/// subtracted for the positive door and added for the negative one.
	/// </summary>
	public Vector3 doorL;
	public Vector3 doorR;
	public Vector3 doorDistance;
	public Vector3 cameraOrigin;
	public Vector3 cameraOriginAngle;

	/// <summary>
	/// Objects with any of these tags are ignored by the collision and trigger handlers, so they
	/// never press or release the switch.
	/// </summary>
	public string nonAgent1 = "Projectile";
	public string nonAgent2 = "Carryable";
	public string nonAgent3 = "Mine";
	public string nonAgent4 = "Untagged";
	
	public float doorSpeed = 1;
	/// <summary>
	/// waitTime1 delays every Deactivate, waitTime2 delays closing after the count is lowered, and
	/// waitTime3 paces each step of a camera sequence.
	/// </summary>
	public float waitTime1 = 0f;
	public float waitTime2 = 0f;
	public float waitTime3 = 0.7f;
	public float cameraSpeed = 1;

	/// <summary>
	/// Number of pressed switches in this group, kept the same on every switch by doorPuzzleCount;
	/// the door opens on the press that finds it at requisiteTriggers - 1.
	/// </summary>
	public int triggerCount = 0;
	/// <summary>
	/// Presses this switch has recorded but not yet released; a value of 1 marks the switch whose
	/// Deactivate closes the door.
	/// </summary>
	public int toggleSwitch = 0;
	public int requisiteTriggers = 1;

	/// <summary>
	/// When true, each activation schedules its own Deactivate, making the switch momentary;
	/// keepOpen clears it on every switch.
	/// </summary>
	public bool toggleDeactivate = true;
	/// <summary>
	/// When true, opening, closing and light changes play as a sequence: control off, camera to the
	/// doors, the action, camera back, control on.
	/// </summary>
	public bool moveToActivation = false;
	public bool stayOpen = false;
	public bool toggleActive = false;
	public bool isActive = false;

	private GameObject room;
	private GameObject bot;
	public GameObject trigObjPositive;
	public GameObject trigObjNegative;
	private GameObject targetCam;
	private Game game;
	private int index = 0;
	private doorPuzzleCount doorCount;
	private FrobotMoveController controller;
	private SuperUberMoveScript moveScript;

	/// <summary>
	/// Expects the switch three levels below its room, with doorPuzzleCount on its grandparent,
	/// plus an object named Game, a MainCamera-tagged camera and a Player-tagged bot carrying
	/// FrobotMoveController.
	/// </summary>
	public void Awake(){	
		print("Start");

		room = transform.parent.parent.parent.gameObject;
		if(room == null)
			Debug.LogError("room == null",this);
	
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		if(game == null)
			Debug.LogError("game == null",this);
	
		targetCam = GameObject.FindWithTag("MainCamera");
		if(targetCam == null)
			Debug.LogError("targetCam == null",this);

		doorCount = (doorPuzzleCount)transform.parent.parent.GetComponent(typeof(doorPuzzleCount));
		if(doorCount == null)
			Debug.LogError("doorCount == null",this);

		bot = GameObject.FindWithTag("Player");
		if(bot == null)
			Debug.LogError("bot == null",this);
	
		controller = (FrobotMoveController)bot.GetComponent(typeof(FrobotMoveController));
		if(controller == null)
			Debug.LogError("controller == null",this);
	
		// Door positions are read here, before any movement, so they are the closed positions that
		// openDoor and closeDoor move between.
		if(trigObjNegative != null)
			doorR = trigObjNegative.transform.position;
		if(trigObjPositive != null)
			doorL = trigObjPositive.transform.position;

		moveScript = new SuperUberMoveScript();	
	}

	/// <summary>
	/// Collision and trigger entry both start Activate; a tagged non-agent returns before anything
	/// changes.
	/// </summary>
	public void OnCollisionEnter (Collision collision){
		if (collision.gameObject.tag == nonAgent1 || 
		    collision.gameObject.tag == nonAgent2 ||
		    collision.gameObject.tag == nonAgent3 ||
		    collision.gameObject.tag == nonAgent4)
			return;

		StartCoroutine( Activate() );
	}
	
	public void OnTriggerEnter(Collider other) {
	if (other.CompareTag (nonAgent1) 	||
	    other.CompareTag (nonAgent2) 	||
	    other.CompareTag (nonAgent3) 	||
	    other.CompareTag (nonAgent4)	)
	    return;

	StartCoroutine (Activate ());
	}
	
	public void OnTriggerExit(Collider other) {
		if (other.CompareTag (nonAgent1) 	||
			other.CompareTag (nonAgent2) 	||
			other.CompareTag (nonAgent3) 	||
			other.CompareTag (nonAgent4)	)
			return;

		// A switch leaves only when the full count was reached; otherwise only this switch's own
		// toggle is undone, if a Deactivate has not already undone it.
		if (triggerCount == requisiteTriggers)
			StartCoroutine (Deactivate ());
		else if (toggleSwitch > 0)
			toggleSwitch --;
}

	/// <summary>
	/// Branches in order: the press that completes the count opens the door; a second press on an
	/// active toggle switch releases it; a first press below the count lights this switch and
	/// raises the count; anything else on an inactive switch only adds to toggleSwitch. Example
	/// with requisiteTriggers 2: the first switch sees triggerCount 0 and takes the third branch,
	/// raising it to 1; the second sees 1, equal to 2 - 1, and opens the door.
	/// </summary>
	public IEnumerator Activate() { //once activated, open door

		// Camera target is the doors' midpoint plus cameraPos, so doors at (0,0,0) and (4,0,0)
		// with cameraPos (0,5,-3) give (2,5,-3); with one door it is that door's position plus
		// cameraPos.
		if (trigObjPositive != null && trigObjNegative != null)
			cameraLoc = (trigObjPositive.transform.position + trigObjNegative.transform.position) / 2 + cameraPos;
		else if (trigObjPositive != null)
			cameraLoc = trigObjPositive.transform.position + cameraPos;
		else if (trigObjNegative != null)
			cameraLoc = trigObjNegative.transform.position + cameraPos;
		// The camera's current pose is saved so cameraFro can bring it back.
		cameraOrigin = targetCam.transform.position;
		cameraOriginAngle = targetCam.transform.eulerAngles;
		cameraAngle = targetCam.transform.eulerAngles + cameraRot;

		if (triggerCount == requisiteTriggers - 1 && toggleSwitch == 0) {	
			print("activating1");
			
			if (moveToActivation == true) {	
				print("movingCamera");
				isActive = true;
				// Control stays off for the whole sequence and is restored only after the camera
				// has returned.
				controller.toggleControl(false);
				doorCount.increment();
				toggleSwitch++;	
				// Waits until a later frame before the camera starts moving.
				yield return new WaitForSeconds(0);	
				cameraTo();
				StartCoroutine(turnLightsOn());
				// waitTime3 + 1 seconds lets the camera reach the doors before they open; with the
				// default 0.7 that is 1.7 seconds.
				yield return new WaitForSeconds(waitTime3 + 1);
				openSesame();
				yield return new WaitForSeconds(waitTime3);
				cameraFro();
				yield return new WaitForSeconds(waitTime3);
				controller.toggleControl(true);
			}
			
			else {				
				print("opening");
				isActive = true;
				toggleSwitch++;
				doorCount.increment();
				StartCoroutine(turnLightsOn());
				openSesame();
			}
			
			// stayOpen locks the door by clearing toggleDeactivate on every switch, so no later
			// activation schedules a Deactivate.
			if (stayOpen == true)
				doorCount.keepOpen();
			else if (toggleDeactivate == true) {
				print("deactivateCall1");
				StartCoroutine(Deactivate());
			}
		}
		
		else if (toggleActive == true && isActive == true) { //has lights been activated
			print("deactivatecall2");
			StartCoroutine(Deactivate());
		}
		
		else if (toggleSwitch == 0 && !isActive) { //have lights been toggled
			StartCoroutine(turnLightsOn());
			doorCount.increment();
			toggleSwitch++;
			isActive = true;
			
			if(toggleDeactivate == true) {
				print("deactivatcall3");
				StartCoroutine(Deactivate());
			}
		}
		
		else if (!isActive) //if triggered, but is additional switch is needed, continue
			toggleSwitch++;
	}

	/// <summary>
	/// After waitTime1, undoes one press. With the count full and stayOpen false, only the switch
	/// holding toggleSwitch 1 lowers the shared count and closes the door; others just drop their
	/// toggleSwitch. Below the full count, a momentary switch holding 1 lowers the count, resets
	/// itself and turns off its lights.
	/// </summary>
	public IEnumerator Deactivate() { //once deactivated, door closes
		
		print("deactivating1");
		yield return new WaitForSeconds(waitTime1);
		if (triggerCount == requisiteTriggers && stayOpen == false) {
				
				if (moveToActivation == true) {
					
					// The count is lowered before waiting, so a switch pressed during waitTime2
					// already sees requisiteTriggers - 1 and takes the opening branch.
					if (toggleSwitch == 1) { //will it need to continue to close?
						controller.toggleControl(false);
						doorCount.decrement();
						yield return new WaitForSeconds(waitTime2);
					
						// Camera target and origin are taken again after the waits, since the
						// camera may have moved in the meantime.
						if (trigObjPositive != null && trigObjNegative != null)
							cameraLoc = (trigObjPositive.transform.position + trigObjNegative.transform.position) / 2 + cameraPos;
						else if (trigObjPositive != null)
							cameraLoc = trigObjPositive.transform.position + cameraPos;
						else if (trigObjNegative != null)
							cameraLoc = trigObjNegative.transform.position + cameraPos;
						cameraAngle = targetCam.transform.eulerAngles + cameraRot;
						cameraOrigin = targetCam.transform.position;
						cameraOriginAngle = targetCam.transform.eulerAngles;
						yield return new WaitForSeconds(0);
						cameraTo();
						yield return new WaitForSeconds(waitTime3 + 1);
						StartCoroutine (turnLightsOff());
						closeSesame();
						yield return new WaitForSeconds(waitTime3);
						cameraFro();
						// toggleSwitch drops only after the door has closed and the camera has
						// started back.
						toggleSwitch --;
						yield return new WaitForSeconds(waitTime3);
						controller.toggleControl(true);
					}
					else if (toggleSwitch > 0)
						toggleSwitch --;
				}
				
				else {	
					
					if (toggleSwitch == 1) { //check above
						print ("close1");
						doorCount.decrement();
						yield return new WaitForSeconds(waitTime2);
						closeSesame();
						toggleSwitch --;
						StartCoroutine (turnLightsOff());
					}
					else if (toggleSwitch > 0) {
						print ("toggleDown1");
						toggleSwitch--;
					}
				}
		}

		else if (triggerCount > 0) { //for collisions
			// toggleSwitch is set to 0 rather than lowered, and isActive cleared, so the switch
			// can be pressed afresh.
			if (toggleSwitch == 1 && toggleDeactivate == true) {
				doorCount.decrement();
				yield return new WaitForSeconds(waitTime2);
				toggleSwitch = 0;
				isActive = false;
				StartCoroutine (turnLightsOff());
			}
			else
				toggleSwitch --;
			}

		else if (toggleSwitch > 0)
				toggleSwitch --;
	}
	
	/// <summary>
	/// Called every 0.017 seconds by openSesame; each door moves from its closed position toward
	/// doorL - doorDistance or doorR + doorDistance, and the repeat is cancelled when MoveUpdate
	/// returns true for either door.
	/// </summary>
	public void openDoor() { //animates door
		if (trigObjPositive != null)
			if (moveScript.MoveUpdate(trigObjPositive.transform, doorL, (doorL - doorDistance), doorSpeed))
				CancelInvoke("openDoor");
		if (trigObjNegative != null)
			if (moveScript.MoveUpdate(trigObjNegative.transform, doorR, (doorR + doorDistance), doorSpeed))
				CancelInvoke("openDoor");
	}

	public void closeDoor() { //animates door
		print("closing");
		if (trigObjPositive != null)
			if (moveScript.MoveUpdate(trigObjPositive.transform, (doorL - doorDistance), doorL, doorSpeed))
				CancelInvoke("closeDoor");
		if (trigObjNegative != null)
			if (moveScript.MoveUpdate(trigObjNegative.transform, (doorR + doorDistance), doorR, doorSpeed))
				CancelInvoke("closeDoor");
	}
	
	/// <summary>
	/// Stops any closing still running and calls ResetTime before the opening repeat begins;
	/// closeSesame mirrors this for closing.
	/// </summary>
	public void openSesame() {
		CancelInvoke("closeDoor");
		moveScript.ResetTime();
		InvokeRepeating ("openDoor", 0, 0.017f);
	}
	
	public void closeSesame() {
		CancelInvoke("openDoor");
		moveScript.ResetTime();	
		InvokeRepeating ("closeDoor", 0, 0.017f);
	}
	
	/// <summary>
	/// moveCamera and returnCamera move the camera between cameraOrigin and cameraLoc at
	/// cameraSpeed, using the same moveScript as the doors.
	/// </summary>
	public void moveCamera() { //animates camera
		if (moveScript.MoveUpdate(targetCam.transform, cameraOrigin, cameraLoc, cameraSpeed))
			CancelInvoke("moveCamera");
	}
	
	public void returnCamera() { //animates camera
		print ("returning camera");
		if (moveScript.MoveUpdate(targetCam.transform, cameraLoc, cameraOrigin, cameraSpeed))
			CancelInvoke("returnCamera");
	}
	
	/// <summary>
	/// Cancels a return still running and calls ResetTime before moving toward cameraLoc; cameraFro
	/// does the reverse.
	/// </summary>
	public void cameraTo() {
		CancelInvoke("returnCamera");
		moveScript.ResetTime();
		InvokeRepeating ("moveCamera", 0, 0.017f);
	}
	
	public void cameraFro() {
		CancelInvoke("moveCamera");
		moveScript.ResetTime();	
		InvokeRepeating ("returnCamera", 0, 0.017f);
	}

	/// <summary>
	/// Spawns this switch's light two units above it, parented to it, then the remote lights, with
	/// the camera sequence when moveToActivation is set; as its own coroutine it runs alongside the
	/// caller.
	/// </summary>
	public IEnumerator turnLightsOn() {
	
		if (generatorLightPrefab != null) {
			activatedLight = (GameObject)Instantiate(generatorLightPrefab, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			activatedLight.transform.parent = transform;
		}
	
		if (remoteLightPrefab != null) {
			
			if (moveToActivation == true) {	
				controller.toggleControl(false);
				// Focuses on the negative door, or on the positive one when only that is assigned.
				cameraLoc = (trigObjNegative != null ? trigObjNegative : trigObjPositive).transform.position + cameraPos;
				cameraAngle = targetCam.transform.eulerAngles + cameraRot;
				cameraOrigin = targetCam.transform.position;
				cameraOriginAngle = targetCam.transform.eulerAngles;
				yield return new WaitForSeconds(0);
				cameraTo();
				yield return new WaitForSeconds(waitTime3 + 1);
				turnRemoteLightsOn();
				yield return new WaitForSeconds(waitTime3);
				cameraFro();
				yield return new WaitForSeconds(waitTime3);
				controller.toggleControl(true);
			}
			else
				turnRemoteLightsOn();
		}
	}
	
	/// <summary>
	/// Destroys this switch's light, then the remote lights, playing the camera sequence when
	/// moveToActivation is set and either remote light exists.
	/// </summary>
	public IEnumerator turnLightsOff() {

		if (activatedLight != null)
			Destroy(activatedLight);
	
		if (activatedRemoteLightL != null || activatedRemoteLightR != null) {

			if (moveToActivation == true) {	
				controller.toggleControl(false);
				cameraLoc = (trigObjNegative != null ? trigObjNegative : trigObjPositive).transform.position + cameraPos;
				cameraAngle = targetCam.transform.eulerAngles + cameraRot;
				cameraOrigin = targetCam.transform.position;
				cameraOriginAngle = targetCam.transform.eulerAngles;				
				yield return new WaitForSeconds(0);
				cameraTo();
				yield return new WaitForSeconds(waitTime3 + 1);
				turnRemoteLightsOff();
				yield return new WaitForSeconds(waitTime3);
				cameraFro();
				yield return new WaitForSeconds(waitTime3);
				controller.toggleControl(true);
			}
			else
				turnRemoteLightsOff();
		}
	}

	/// <summary>
	/// Each assigned post gets a light two units above it, parented to the post; the stored
	/// references are replaced on each call.
	/// </summary>
	public void turnRemoteLightsOn() {
		if (lightPostL != null) {
			activatedRemoteLightL = (GameObject)Instantiate(remoteLightPrefab, lightPostL.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			activatedRemoteLightL.transform.parent = lightPostL.transform;
		}
		
		if (lightPostR != null) {
			activatedRemoteLightR = (GameObject)Instantiate(remoteLightPrefab, lightPostR.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			activatedRemoteLightR.transform.parent = lightPostR.transform;
		}
	}
	
	public void turnRemoteLightsOff() {
		Destroy(activatedRemoteLightL);
		Destroy(activatedRemoteLightR);
	}

	/// <summary>
	/// Called on every switch by doorPuzzleCount.keepOpen.
	/// </summary>
	public void keepOpen() {
		toggleDeactivate = false;
	}
	
	public void triggerIncrement() {
		triggerCount ++;
	}
	
	/// <summary>
	/// The count never drops below zero.
	/// </summary>
	public void triggerDecrement() {
		if (triggerCount > 0)
			triggerCount --;
	}
}
