/*
 * Drives a third-person player character in Unity. Each frame Update reads keyboard and mouse
 * input and turns and moves the body through a CharacterController, relative to the main camera.
 * It also handles dashing, firing, weapon selection and picking up or throwing items, and it
 * carries the character along moving platforms. A child rotation node acts as a turret, which is
 * aimed at the point under the cursor on a horizontal plane. Other scripts switch control off and
 * on through toggleControl, the tutorial, boss and pause entry points, and EndTutorial, which
 * hands the end of a dialog back to the script that owns it. Two scripted sequences, leaving the
 * level and a meeting cutscene, take over from input and are stepped once per LateUpdate by
 * integer state counters.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add a CharacterController with this component, so Awake always
/// finds the controller that every movement path drives through controller.Move.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Third Person Player/Third Person Controller")]

public class FrobotMoveController : MonoBehaviour {
	/// <summary>
	/// Top walking speed in units per second: the input vector's length, capped at 1, is multiplied
	/// by this to get the speed that moveSpeed eases toward.
	/// </summary>
	public float speed1=2.5f;
		
	/// <summary>
	/// Multiplied by Time.deltaTime to form the Lerp factor pulling moveSpeed toward its target; at
	/// 60 frames per second the default 10 closes about 0.17 of the gap per frame.
	/// </summary>
	public float speedSmoothing=10;
		
	/// <summary>
	/// Degrees the body may turn per frame while walking, not per second; a smaller remaining angle
	/// is turned in one step. Dash ignores this and turns the whole angle at once.
	/// </summary>
	public float rotateSpeed=5;
		
	public float gravity=20;
		
	/// <summary>
	/// Scale applied to the movement vector whenever the body is not yet aligned with the input, so
	/// the default 0.5 halves walking speed while turning.
	/// </summary>
	public float turningForwardSpeed=0.5f;
		
	/// <summary>
	/// Radius of the overlap sphere around mount0Node that PickupItem searches for items.
	/// </summary>
	public float lookRadius=0.6f;
		
	public GameObject  	aimBall1;

	public GUITexture crossHair;
		
	public float mineThrowSpeed=10;
		
	public float dashSpeed=5;
		
	/// <summary>
	/// Whole dash length in seconds; movement uses full dashSpeed for the first quarter and then a
	/// factor that falls to zero, as traced in Dash.
	/// </summary>
	public float DashTimeLength=0.25f;
		
	public Vector3 mousePoint;
		
	/// <summary>
	/// Checked before a dash starts; nothing in this class changes it, so other scripts decide when
	/// dashing is allowed.
	/// </summary>
	public bool isDashAvilable=true;
		
	public roboHustle dashEffect;
		
	public particleEffectManager  teleportEffect;
		
	/// <summary>
	/// Holds a delay in seconds until ExitLevel state 2 adds Time.time to it; from then on state 3
	/// compares it with Time.time as an absolute time.
	/// </summary>
	public float teleportDelay=0;
		
	private GameObject aimBall2;
	
	/// <summary>
	/// Upper-body node whose world yaw getAim and faceDirection set directly, so it can face the
	/// cursor independently of the body.
	/// </summary>
	private Transform rotationNode;
	
	/// <summary>
	/// Mount point on the rotation node; it is the origin for aiming, the pickup search, the drop
	/// raycast and the placement of carried crates.
	/// </summary>
	private Transform mount0Node;
	
	/// <summary>
	/// Right-hand bone that mines picked up through PickupGrenade are parented to.
	/// </summary>
	private Transform handNode;
	
	/// <summary>
	/// Item currently carried, or null; crates hang from mount0Node and mines from handNode, and
	/// the pickup and drop paths branch on whether this is null.
	/// </summary>
	private Transform pickedUpItem;
	
	/// <summary>
	/// Starts false, so no movement or action input is read until toggleControl, PauseFrobot or one
	/// of the Start* entry points enables it.
	/// </summary>
	private bool isControllable=false;
	
	private Vector3 moveDirection= Vector3.zero;
	
	private float verticalSpeed=0;
	
	private float moveSpeed=0;
	
	private CollisionFlags collisionFlags;
	
	private CharacterController controller;
	
	/// <summary>
	/// Surface the controller last landed on; OnControllerColliderHit sets it during
	/// controller.Move, and each Update clears it after applying the platform's motion.
	/// </summary>
	private Transform activePlatform;
	
	/// <summary>
	/// Player position in the platform's local space, stored at the end of Update so that the next
	/// frame can measure how far the platform moved.
	/// </summary>
	private Vector3 activeLocalPlatformPoint;
	
	private Vector3 activeGlobalPlatformPoint;
	
	private Vector3 lastPlatformVelocity;
	
	private Vector3 newGlobalPlatformPoint;
	
	private Vector3 moveDistance;
	
	private Camera theCamera;
	
	private Vector3 forward;
	
	private Vector3 right;
	
	/// <summary>
	/// Raw axis values written by UpdateSmoothedMovementDirection; Dash reads whatever was stored
	/// by the last call, so when a dash starts they come from the previous frame.
	/// </summary>
	private float v=0;
	
	private float h=0;
	
	private Vector3 targetDirection;
	
	private Vector3 oppForward;
	
	private float angle1=0;
	
	private float angle1a=0;
	
	private float smallestAngle1=0;
	
	private int diretionAngle1=0;
	
	private float angle2=0;
	
	private float angle2a=0;
	
	private float smallestAngle2=0;
	
	private int diretionAngle2=0;
	
	private Vector3 cross;
	
	private int dir1=0;
	
	private int dir2=0;
	
	private int smallestDirection=0;
	
	private float curSmooth=0;
	
	private float targetSpeed=0;
	
	private Vector3 movement;
	
	private float distance=0;
	
	private Ray ray;
	
	private Plane groundPlane;
	
	private Vector3 result;
	
	private Vector3 directionVector;
	
	private float myAngle=0;
	
	private Vector3 cursorPosition;
	
	private MultiPlayerHealthController multiPlayerHealth;
	
	private Game gameScript;
	
	private BoxCollider pickedUpItemBoxCollider;
	
	/// <summary>
	/// True from the frame a dash starts until Dash finds the timer spent or no direction input;
	/// while true, Update skips walking, firing, weapon keys and item handling.
	/// </summary>
	private bool isDashing=false;
	
	/// <summary>
	/// Absolute Time.time at which the current dash ends.
	/// </summary>
	private float dashTime=0;

	private PlayerWeaponController weaponScript;
	
	private bool inTutorial=false;
	
	private roomTrigger roomScript;
	
	private Brobot bossScript;
	
	private MeetGirl1 meetGirl1Script;
	
	private Shield shieldScript;
	
	/// <summary>
	/// Together with switchedWeapons: reset at the top of Update, set by this frame's input
	/// handling, and read by WasInputPressed at the end of the same Update.
	/// </summary>
	private bool wasInputPressed=false;
	
	private bool switchedWeapons=false;
	
	private InGameMenus Hud;
	
	/// <summary>
	/// Time.time until which the Hud keeps the state chosen on input; each input frame pushes it 3
	/// seconds ahead.
	/// </summary>
	private float displayHudTime=0;
	
	/// <summary>
	/// When true, UpdateCursor parks the crosshair off screen and skips aiming. It starts true, is
	/// changed through HideCursor, and is set again when a scripted sequence starts.
	/// </summary>
	private bool hideCursor=true;
	
	/// <summary>
	/// Nothing in this class clears it once StartExitLevel sets it; Update then ignores input and
	/// LateUpdate runs ExitLevel every frame.
	/// </summary>
	private bool isExitingLevel=false;
	
	private bool inBossDialog=false;
	
	private bool inMeetGirl1Dialog=false;
	
	private bool isPaused=false;
	
	private Mine curMineScript;
	
	private Transform curMineTransform;
	
	private Vector3 MoveToPosition;
	
	private Vector3 StartMoveToPosition;
	
	private SuperUberMoveScript MoveScript;
	
	/// <summary>
	/// Exit step: 0 moves to the end point, 1 starts the victory clip, 2 waits for it and starts
	/// the teleport effect, 3 lifts the player after teleportDelay and waits for the effect, 4
	/// loads the next level.
	/// </summary>
	private int ExitLevelState=0;
	
	private float victoryLength=0;
	
	/// <summary>
	/// Step of the meeting sequence run by FindGirl1, from 0 up to 9; it only ever increases.
	/// </summary>
	private int FindGirl1State=0;
	
	private bool isFindGirl1=false;
	
	private GameObject girlObject;
	
	private GameObject rewardObject;
	
	private float AnimationTimer=0;
	
	/// <summary>
	/// Set by StartFindGirl1 so that StartEnterRoomTutorial starts the meeting sequence instead of
	/// the room tutorial.
	/// </summary>
	private bool startWhenInRoom=false;
	
	/// <summary>
	/// Destination of the final walk in meeting state 9.
	/// </summary>
	private Vector3 transPosition;


/// <summary>
/// Many tutorial paths act only when roomScript is set, so this must run before
/// StartEnterRoomTutorial fires 0.25 seconds after Start for the room tutorial to begin.
/// </summary>
public	void  SetRoom ( GameObject room  ) {
		roomScript = (roomTrigger)room.GetComponent(typeof(roomTrigger));
	}
	
	// Use this for initialization
public	void  Awake (  ) {
		// Scene objects below are found by name; if one is absent, its field stays null.
		weaponScript = (PlayerWeaponController)GetComponent(typeof(PlayerWeaponController));
		controller = (CharacterController) GetComponent (typeof(CharacterController));
		if (crossHair==null) {
			Debug.LogError ("crossHair was not found", this);
		}
		theCamera = Camera.main;
		if (!theCamera)
			Debug.LogError ("the main camera was not found", this);
		
		rotationNode = this.transform.Find("controller/rotation") as Transform;
		if (!rotationNode) {
			Debug.LogError ("No rotation node in GameObject", this);
		}
		mount0Node = this.transform.Find("controller/rotation/mount0") as Transform;
		if (!mount0Node) {
			Debug.LogError ("No mount0Node in GameObject", this);
		}
		handNode = this.transform.Find("controller/rotation/pelvis/twist/spine/Rshoulder/Rupperarm/Rlowerarm/Rhandrotation/Rhand") as Transform;
		if (!handNode) {
			Debug.LogError ("No handNode in GameObject", this);
		}
		
		multiPlayerHealth = (MultiPlayerHealthController)this.gameObject.GetComponent(typeof(MultiPlayerHealthController));
	
		GameObject foundObject = GameObject.Find("Game");
		if (foundObject != null) {
			gameScript = (Game)foundObject.GetComponent(typeof(Game));
		}
		foundObject = GameObject.Find("brobot");
		if (foundObject != null) {
			bossScript = (Brobot)foundObject.GetComponent(typeof(Brobot));
		}
		foundObject = GameObject.Find("MeetGirl1");
		if (foundObject != null) {
			meetGirl1Script = (MeetGirl1)foundObject.GetComponent(typeof(MeetGirl1));
		}
		foundObject = GameObject.Find("InGameMenus");
		if (foundObject != null) {
			Hud = (InGameMenus)foundObject.GetComponent(typeof(InGameMenus));
		}

	
		// Every clip loops by default. The action clips below are then made to hold their last
		// frame or ping-pong, and they are put on higher layers so they override the walk and idle
		// clips on layer 0.
		animation.wrapMode= WrapMode.Loop;
	
		animation["studmissle"].wrapMode= WrapMode.ClampForever;
		animation["discoball"].wrapMode= WrapMode.ClampForever;
		animation["bullet"].wrapMode= WrapMode.ClampForever;
		animation["grenadethrow"].wrapMode= WrapMode.ClampForever;
		animation["pickup"].wrapMode= WrapMode.PingPong;
		animation["dropbox"].wrapMode= WrapMode.ClampForever;
		animation["victory"].wrapMode= WrapMode.PingPong;
	
		animation["mirror"].wrapMode= WrapMode.PingPong;
		// Additive blending makes the mirror clip add to the current pose on layer 2 instead of
		// replacing it.
		animation["mirror"].blendMode= AnimationBlendMode.Additive;
		animation["mirror"].weight= 1;
	
		
	
		animation["bullet"].layer=1;
		animation["studmissle"].layer=2;
		animation["discoball"].layer=2;
	
		animation["grenadethrow"].layer=3;
		
		animation["pickup"].layer=3;
		animation["dropbox"].layer=3;
		
		animation["mirror"].layer=2;
	
		animation["victory"].layer=1;
		// Stops any auto-played clip, so nothing runs until Update chooses idle or walk.
		animation.Stop();
	}
	
	public void Start () {
		// Update calls isShieldUp on this in the dash check and the primary-fire check.
		shieldScript = (Shield)GetComponentInChildren(typeof(Shield));
		if (!shieldScript) {
			Debug.LogError ("No shieldScript in GameObjects children", this);
		}
		
		// Because this runs after 0.25 seconds, SetRoom or StartFindGirl1 calls made before then
		// decide which path StartEnterRoomTutorial takes.
		Invoke("StartEnterRoomTutorial", 0.25f);
	}
	
	
	
	//this reads the keyboard input to update the Hud
public	bool  WasInputPressed (  ) {
		
		// A weapon switch this frame wins and calls HideHud(false). Other input calls
		// HideHud(true) and restarts a 3 second window, and once that window passes with no input,
		// HideHud(false) is called each frame; for example, a last input at 10.0 s holds the input
		// state until 13.0 s.
		if(switchedWeapons)
			Hud.HideHud(false);
		else if(wasInputPressed) {
			Hud.HideHud(true);
			displayHudTime=Time.time+3;
		} else if(displayHudTime<Time.time)
			Hud.HideHud(false);
		
		
		return false;	
	}
	
	
public	void  StartEnterRoomTutorial (  ) {
		// A pending meeting sequence takes priority over the room tutorial; with neither, nothing
		// starts.
		if(startWhenInRoom)
			SetupFindGirl1();
		else if(roomScript != null)
			roomScript.BeginEnterRoomTutorial();
	}
	
/// <summary>
/// With a room set, control is removed and inMeetGirl1Dialog routes the next EndTutorial to
/// meetGirl1Script; without a room, the call only gives control back.
/// </summary>
public	void  StartMeetGirl1 (  ) {
		if(roomScript != null) {
			inTutorial = true;
			inMeetGirl1Dialog = true;
			toggleControl(false);
		}
		else
			toggleControl(true);
	}
	
/// <summary>
/// Same pattern as StartMeetGirl1, but it marks the boss dialog so that EndTutorial goes to
/// bossScript.
/// </summary>
public	void  StartBoss (  ) {
		if(roomScript != null) {
			inTutorial = true;
			inBossDialog = true;
			toggleControl(false);
		}
		else
			toggleControl(true);
	}
	
public	void  StartTutorial (  ) {
		if(roomScript != null) {
			inTutorial = true;
			toggleControl(false);
		}
		else
			toggleControl(true);
	}
	
/// <summary>
/// Routes the end to one owner, checked in order: meeting dialog, boss dialog, room. The dialog
/// flags take the owner's return value, so a true result keeps that dialog active and the next
/// EndTutorial goes to the same script. Control is not restored here.
/// </summary>
public	void  EndTutorial (  ) {
		inTutorial=false;
		if(inMeetGirl1Dialog) {
			if(meetGirl1Script != null)
				inMeetGirl1Dialog=meetGirl1Script.EndTutorial();
			else
				print("meetGirl1Script == null");
		} else if(inBossDialog) {
			if(bossScript != null)
				inBossDialog = bossScript.EndTutorial();
			else
				print("bossScript == null");
		} else if(roomScript != null) {
			roomScript.EndTutorial();
		} else {
			print("roomScript == null");
		}
	}
	
	//checks if player is in the bottom half of a 480 pixel high screen
public	bool  isInBottom (  ) {
		
		//if the character is above the bottom half of the screen, return false
		if(theCamera.WorldToScreenPoint(this.transform.position).y>(480/2)) {
			return false; 
		} else
			return true;
	}
	
public	void  DropCarried ( bool isThrown  ) {
		if(pickedUpItem != null) {
			// Sets bits 9 and 10 and then inverts them, so the raycast tests every layer except 9
			// and 10.
			int layers=((1<<10) | (1<<9));
    		layers=~layers;
			// The item is released only if nothing lies within 1.88 units along mount0Node's
			// negative up axis; otherwise the call does nothing and the item stays carried.
			if(!Physics.Raycast(mount0Node.position, -mount0Node.up, 1.88f, layers)) {
				pickedUpItem.parent=null;
				animation.Play("dropbox");
				pickedUpItemBoxCollider.isTrigger=false;
				pickedUpItem.GetComponent<Rigidbody>().useGravity=true;
				pickedUpItem.GetComponent<Rigidbody>().isKinematic=false;
				pickedUpItem.rotation=Quaternion.identity;
				// Moves the released item 0.5 units along mount0Node's negative up axis.
				pickedUpItem.position=pickedUpItem.position + mount0Node.up*(0.5f*-1);
				pickedUpItemBoxCollider=null;
				pickedUpItem=null;
			}
		}
	}
	
public	void  PauseFrobot ( bool pause  ) {
		isPaused=pause;
		// Unpausing always restores control, even if control was off for another reason before the
		// pause.
		toggleControl(!isPaused);
	}
	
	/*
	* @desc - sets bool value that will ALLOW & DISALLOW player character manipulation of MOTION
	* @param - bool TURN CONTROLLER ON/OFF */
public	void  toggleControl ( bool  controllable  ) {
			//here is the if else statement that turns on and off control
			isControllable = controllable;
	}
	
	/*
	* @desc - informs if player character can be manipulated right now
	* @param - n/a */
public	bool  detectControllable (  ) {
		
			return isControllable;
	
	}
	
	
public	bool  IsGrounded (  ) {
		// Reflects the flags returned by the most recent controller.Move made in
		// UpdateSmoothedMovementDirection or Dash.
		return (collisionFlags & CollisionFlags.CollidedBelow) !=0;
	}
	
	
public	float  DetectMotion (  ) {
		return moveSpeed;
	}
	
/// <summary>
/// Turns the body instantly through the whole angle toward the target and copies the body's
/// rotation to the turret node. The world offset's x and z are reused as camera-right and
/// camera-forward amounts, so with the camera looking along world +z the direction is unchanged.
/// </summary>
public	void  faceDirection ( Vector3 newPos  ) {
		int dir=1;
		
		forward = theCamera.transform.TransformDirection (Vector3.forward);
		forward.y=0;
		forward=forward.normalized;
		// (z, 0, -x) is forward turned 90 degrees clockwise seen from above; forward (0,0,1) gives
		// right (1,0,0).
		right=new Vector3(forward.z, 0, (forward.x *-1));
		
		
		Vector3 newDirection=newPos-this.transform.position;
		newDirection=newDirection.normalized;
		targetDirection = newDirection.x * right + newDirection.z * forward;
		
		angle1 = Vector3.Angle(targetDirection, this.transform.forward);
		cross= Vector3.Cross(targetDirection, this.transform.forward);
		// A positive cross y means the target lies to the left of forward, so the rotation is
		// negated to turn left.
		if ( cross.y>0)
			dir=-1;
		this.transform.RotateAround(this.transform.position, Vector3.up , angle1*dir);
		rotationNode.eulerAngles=this.transform.eulerAngles;
	}
	
/// <summary>
/// Reads raw axes, turns the body gradually toward the camera-relative input, picks the walk or
/// idle clip, and moves the controller with eased speed plus a constant downward pull.
/// </summary>
public	void  UpdateSmoothedMovementDirection (  ) {
		
		forward = theCamera.transform.TransformDirection (Vector3.forward);
		forward.y=0;
		forward=forward.normalized;
		right=new Vector3(forward.z, 0, (forward.x *-1));
		v = UnityEngine.Input.GetAxisRaw("Vertical");
		h = UnityEngine.Input.GetAxisRaw("Horizontal");
		
		
		// With v=1 and h=1 this diagonal has length about 1.41; only the speed factor below is
		// capped at 1, not this vector.
		targetDirection = h * right + v * forward;
		

		if(v!=0 || h!=0) {
			
			if(!animation.IsPlaying("groovin"))
				animation.CrossFade("groovin", 0.3f);
			
			
			// The body is treated as two-faced: whichever of its front or back is nearer the input
			// turns toward it, and since the two angles sum to 180, no turn exceeds 90 degrees.
			oppForward=this.transform.forward*-1;
			
			///  Some math to set up moving and turing
			angle1 = Vector3.Angle(targetDirection, this.transform.forward);
			angle1a = Vector3.Angle(this.transform.forward,targetDirection);
			smallestAngle1 = 0f;
			diretionAngle1 = 1;
			angle2 = Vector3.Angle(targetDirection, oppForward);
			angle2a = Vector3.Angle(oppForward, targetDirection);
			smallestAngle2 = 0f;
			diretionAngle2 = 1;
			dir1 = 1;
			dir2 = 1;
			smallestDirection = 0;
			
			if(angle1<angle1a){
				cross= Vector3.Cross(targetDirection, this.transform.forward);
				smallestAngle1=angle1;
				if(cross.y<0)
					dir1=-1;
			} else {
				// A cross product with negative y means the target is to the left of the reference
				// axis, so the turn sign becomes negative; the same test is repeated against
				// oppForward.
				cross= Vector3.Cross(this.transform.forward, targetDirection);
				smallestAngle1=angle1a;
				if(cross.y<0)
					dir1=-1;
			}
			

			if(angle2<angle2a) {
				cross= Vector3.Cross(targetDirection, oppForward);
				smallestAngle2=angle2;
				if(cross.y<0)
					dir2=-1;
		
			} else {
				
				cross= Vector3.Cross(oppForward, targetDirection);
				smallestAngle2=angle2a;
				if(cross.y<0)
					dir2=-1;
			}
			
			// Uses the turn sign of whichever face is nearer the input.
			if(smallestAngle1<smallestAngle2)
				smallestDirection=dir1;
			else
				smallestDirection=dir2;
			
			
			///  If we are facing the correct direction
			if(smallestAngle1==0f) {
			///  If were are not facing the correct direction
			} else if(smallestAngle2==0f) {
				// Input exactly opposite the front: the back already faces it, so the body moves
				// along the unit vector oppForward without turning.
				targetDirection=oppForward;
							
			/// IF we are facing near the wrong direction
			} else if(smallestAngle1<smallestAngle2) {
				// With rotateSpeed 5, an error of 30 degrees turns 5 this frame; an error of 3
				// degrees turns exactly 3, which brings the body to the zero-angle case on a later
				// frame.
				targetDirection*=turningForwardSpeed;
				if((smallestAngle1-rotateSpeed)>0)
					this.transform.RotateAround(this.transform.position, Vector3.up , rotateSpeed*smallestDirection);
				else
					this.transform.RotateAround(this.transform.position, Vector3.up , smallestAngle1*smallestDirection);
			} else {
				targetDirection*=turningForwardSpeed;
				if((smallestAngle2-rotateSpeed)>0)
					this.transform.RotateAround(this.transform.position, Vector3.up , rotateSpeed*smallestDirection);
				else
					this.transform.RotateAround(this.transform.position, Vector3.up , smallestAngle2*smallestDirection);
			}
			// Feeds the Hud timer in WasInputPressed.
			wasInputPressed=true;
		} else {
			// No input: stop any playing sound and fall back to the idle clip.
			if(audio.isPlaying)
				audio.Stop();
			if (!animation.IsPlaying("Take 001"))
				animation.Play("Take 001");
		}
		
		
		curSmooth = speedSmoothing * Time.deltaTime;
		
		// With speed1 2.5, aligned input of length 1 targets 2.5, and the 0.5-scaled vector used
		// while turning targets 1.25.
		targetSpeed=Mathf.Min(targetDirection.magnitude, 1.0f);
		
		targetSpeed*=speed1;
			
		// moveSpeed is also what DetectMotion reports; after input stops it keeps decaying,
		// although the zero targetDirection already stops horizontal motion.
		moveSpeed = Mathf.Lerp (moveSpeed, targetSpeed, curSmooth);
		
		// The -10 on y is a constant downward speed that keeps the controller pressed down; it is
		// scaled by deltaTime with the rest of the vector.
		movement = targetDirection * (moveSpeed) + new Vector3(0, -10, 0);
		movement *= Time.deltaTime;
		collisionFlags = controller.Move(movement);
	}
	
public	void  Update (  ) {
		
		switchedWeapons=false;
		wasInputPressed=false;
		
		if(isExitingLevel) { //Player is exiting the level, forced movement, no control
			//do nothing
			
		} else {
			

			// This step must run and clear activePlatform before any controller.Move, because
			// OnControllerColliderHit during those moves sets it again for the end of this frame.
			if (activePlatform!=null) {
				// Finds where last frame's local point is now; if the platform moved 0.1 in x, the
				// player shifts 0.1 in x and the velocity is 0.1 divided by deltaTime.
				newGlobalPlatformPoint=activePlatform.TransformPoint(activeLocalPlatformPoint);
							
				moveDistance=newGlobalPlatformPoint-activeGlobalPlatformPoint;
				this.transform.position=this.transform.position+moveDistance;
				lastPlatformVelocity=moveDistance/Time.deltaTime;
			}
			else
				lastPlatformVelocity=Vector3.zero;
			
			activePlatform=null;
			
			
			
			
			// Three modes: normal input while controllable, menu input while paused, and otherwise
			// only a tutorial-ending click.
			if(isControllable) {
				
				if(isDashing) {
					Dash();
				} else {
				
					// A dash starts when space is released. Dash runs at once with the previous
					// frame's v and h, and if both are zero it ends the dash immediately, so no
					// effect starts.
					Vector3 position=new Vector3();
					//This checks to see if the Player is trying to dash
					if(UnityEngine.Input.GetKeyUp("space") && isDashAvilable && !shieldScript.isShieldUp() ) {
						dashTime=Time.time+DashTimeLength;
						position=this.transform.position;
						Dash();
						if(isDashing)
							dashEffect.StartEffect(position);
						wasInputPressed=true;
					}
	
					
					// Walking and actions run only when no dash is active, including a dash
					// started just above.
					if(!isDashing) {
						UpdateSmoothedMovementDirection();
					
			
						
						
						
						//This checks to see if the player is doing something else
						if (UnityEngine.Input.GetMouseButtonDown (1)) {
							weaponScript.FireAlt();
							wasInputPressed=true;
						}
						if (UnityEngine.Input.GetMouseButtonDown (0) && !shieldScript.isShieldUp()) {
							weaponScript.Fire();
							wasInputPressed=true;
						}
						
						if (UnityEngine.Input.GetKeyUp ("1")) {
							switchedWeapons=true;
							weaponScript.SelectWeapon(0);
						}
						
						if (UnityEngine.Input.GetKeyUp ("2")) {
							switchedWeapons=true;
							weaponScript.SelectWeapon(1);
						}
						if (UnityEngine.Input.GetKeyUp ("3")) {
							switchedWeapons=true;
							weaponScript.SelectWeapon(2);
						}
						if (UnityEngine.Input.GetKeyUp ("4")) {
							switchedWeapons=true;
							weaponScript.SelectWeapon(3);
						}
						
	
						if (Hud != null && UnityEngine.Input.GetKeyUp (KeyCode.Escape)) {
							gameScript.PauseGame(true);
						}
						
						if (UnityEngine.Input.GetKeyUp (KeyCode.Alpha9)) {
							gameScript.NextLevel();
						}
						
						
								
						// Releasing "e" picks up or drops; otherwise a carried item is kept
						// aligned with the turret each frame.
						if (UnityEngine.Input.GetKeyUp ("e")) {
							PickupItem();
							wasInputPressed=true;
						} else if (pickedUpItem !=null)
							pickedUpItem.rotation=mount0Node.rotation;

						if (UnityEngine.Input.GetKeyUp (KeyCode.F1) && roomScript != null) {
							roomScript.StartTutorial();
						}

					}
				}
				//This updates the cursor from the mouse
				UpdateCursor();
			} else if(isPaused) {
				if(audio.isPlaying)
						audio.Stop();
				
				controller.Move(new Vector3(0,0,0));
			
				if(Hud != null) Hud.SetAbutton(UnityEngine.Input.GetMouseButtonDown (0));
				
				if (UnityEngine.Input.GetKeyUp (KeyCode.Escape)) {
					gameScript.PauseGame(false);
				}
				
				// Converts the crosshair's 0 to 1 viewport position to pixels with y flipped for a
				// top-left origin; on 800 by 600, (0.25, 0.75) gives (200, 150).
				if(Hud != null) Hud.SetCursorPos(new Vector2(crossHair.transform.position.x*Screen.width,
					Screen.height-(crossHair.transform.position.y*Screen.height)));
			} else {
				if(audio.isPlaying)
						audio.Stop();
				controller.Move(new Vector3(0,0,0));
				if(inTutorial) {
					UpdateCursor();
					// A click ends the tutorial only once the Hud, if there is one, reports the
					// level intro done.
					if(UnityEngine.Input.GetMouseButtonDown (0) && (Hud == null || Hud.isLevelIntroDone()))
						EndTutorial();
				}
			}		
		
		}
		
		
		
		// Records where the player stands on the platform, in world and local space, for next
		// frame's platform step.
		if (activePlatform!=null) {
			activeGlobalPlatformPoint=this.transform.position;
			activeLocalPlatformPoint=activePlatform.InverseTransformPoint(this.transform.position);
		}
		// Runs after all of this frame's input flags have been set.
		if (isControllable && Hud != null)
			WasInputPressed();
	}
	
/// <summary>
/// A running scripted sequence replaces the cursor update; both sequences set hideCursor when they
/// start.
/// </summary>
public	void  LateUpdate (  ) {
		if(isExitingLevel) {
			ExitLevel();
		} else if(isFindGirl1) {
			FindGirl1();
		} else {
			UpdateCursor();
		}
	}
	
public	void  OnControllerColliderHit ( ControllerColliderHit hit  ) {
			// Hits made while moving upward are ignored.
			if (hit.moveDirection.y > 0.01f) 
				return;
		
			// Only a mostly downward move onto a nearly flat surface, with normal y above 0.9,
			// counts as standing on a platform.
			if (hit.moveDirection.y < -0.9f) {
				if (hit.normal.y > 0.9f) {
					activePlatform = hit.collider.transform;
				}
			}
		}
	
public	void  Reset (  ) {
			// Unity's editor calls Reset when the component is added or reset, so the object gets
			// the Player tag.
			gameObject.tag = "Player";
	}
	
public	void  HideCursor ( bool isHidden  ) {
			hideCursor=isHidden;
	}
	
public	void  UpdateCursor (  ) {
		
			// Minus screen size minus 64 lies far outside the 0 to 1 viewport range that the
			// crosshair is placed in, so the crosshair is hidden; on WiiPlayer, getMouse3DPoint
			// also reads this field.
			if(hideCursor) {
				cursorPosition.x = (Screen.width+64)*-1;
				cursorPosition.y = (Screen.height+64)*-1;
				cursorPosition.z=0;
				Vector3 crossHairPosition=crossHair.transform.position;
				crossHairPosition.x= cursorPosition.x;
				crossHairPosition.y=cursorPosition.y;
				crossHair.transform.position=crossHairPosition;
			} else {
				Vector3 crossHairPosition=crossHair.transform.position;
				// Mouse pixels become viewport fractions clamped to 0 to 1: on an 800 wide screen,
				// x 400 gives 0.5, 900 gives 1 and -5 gives 0.
				if(UnityEngine.Input.mousePosition.x<=Screen.width && (UnityEngine.Input.mousePosition.x / Screen.width)>=0) {
					crossHairPosition.x = UnityEngine.Input.mousePosition.x / Screen.width;
				} else if(UnityEngine.Input.mousePosition.x > Screen.width) {
					crossHairPosition.x = 1;
				} else {
					crossHairPosition.x = 0;
				}
			
				if(UnityEngine.Input.mousePosition.y <=Screen.height && (UnityEngine.Input.mousePosition.y / Screen.height)>=0) {
					crossHairPosition.y = UnityEngine.Input.mousePosition.y / Screen.height;
				} else if(UnityEngine.Input.mousePosition.y > Screen.height) {
					crossHairPosition.y = 1;
				} else {
					crossHairPosition.y = 0;
				}
				crossHair.transform.position=crossHairPosition;
			
				// Aiming happens only while the cursor is shown.
				this.getAim();
			}
	}
	
/// <summary>
/// Three points with equal y define a horizontal plane at the mount's height, and the cursor ray is
/// intersected with it, so the aim point stays level whatever the floor shape.
/// </summary>
public	Vector3  getMouse3DPoint (  ) {
			// The Raycast hit below gives us a point in 3D space
			distance = 0.0f;
		
			// Make a ray, and a plane that intercepts the ray. 
			// The plane represents the surface we are pointing at.
			
			if(Application.platform==RuntimePlatform.WiiPlayer)
				ray = theCamera.ScreenPointToRay (cursorPosition);
			else
				ray = theCamera.ScreenPointToRay (UnityEngine.Input.mousePosition);
			
			// This defines a horizontal plane at the body's height
			groundPlane = new Plane(new Vector3(10, mount0Node.position.y, 10), new Vector3(73, mount0Node.position.y, 33), new Vector3(-130, mount0Node.position.y, -54));

			// Plane.Raycast writes the distance along the ray, and the returned point uses it
			// whether or not the call reports a hit.
			groundPlane.Raycast(ray, out distance);
			result = ray.origin + ray.direction * distance;
			return result;
		}
		

	
public	void  getAim (  ) {
			mousePoint=getMouse3DPoint();
			
			//This is how we make just the turret move
			directionVector = mousePoint - mount0Node.position;
			distance = Vector3.Distance (mount0Node.position, mousePoint);
			// Atan2(x, z) gives the yaw from world +z toward +x, matching Unity's y rotation; an
			// offset of (1, 0, 1) gives 45 degrees.
			myAngle=Mathf.Atan2(directionVector.x, directionVector.z);
			
			//If the cursor is too close to the turret, it gets twitchy.
			if(distance>0.19f) {
				rotationNode.eulerAngles=new Vector3(0, myAngle*Mathf.Rad2Deg, 0);
			}
	}
	
	/* When presssing "e", this function can pickup, put down, and fire the Mine
	*/
	/* This picks up the Mine's gameObject and relies on its functions
		*/
public	bool  PickupGrenade ( Mine mineScript, Transform mineTransform  ) {
		// Returns true only when a mine is newly attached to the hand. If a Grenade-tagged item is
		// already carried, it starts the throw clip and schedules GrenadeThrow for the clip's
		// midpoint. The current mine fields are overwritten on every call, and GrenadeThrow acts
		// on whatever they hold when it fires.
		curMineScript=mineScript;
		curMineTransform=mineTransform;
		if(pickedUpItem!=null) {
			if(pickedUpItem.gameObject.tag=="Grenade" && !animation.IsPlaying("grenadethrow")) {
				animation.Play("grenadethrow");
				Invoke("GrenadeThrow", animation["grenadethrow"].length/2);
			}
		} else
			if(!mineScript.isHeld() && !mineScript.isMineActive()) {
				animation.Play("pickup");
				mineScript.setHeld(true);
				pickedUpItem=mineTransform;
				pickedUpItem.GetComponent<Rigidbody>().useGravity=false;
				pickedUpItem.GetComponent<Rigidbody>().isKinematic=true;
				pickedUpItem.rotation=handNode.rotation;
				pickedUpItem.position=handNode.position;
				pickedUpItem.parent=handNode;
				pickedUpItemBoxCollider=(BoxCollider)pickedUpItem.GetComponent(typeof(BoxCollider));
				// As a trigger, the held mine no longer collides physically.
				pickedUpItemBoxCollider.isTrigger=true;
				return true;
			}
		
		return false;
	}
	
/// <summary>
/// Hands the mine back to physics, records this player as its owner, clears the held state and
/// launches it; it relies on pickedUpItemBoxCollider having been set by PickupGrenade.
/// </summary>
public	void  GrenadeThrow (  ) {
				pickedUpItem=curMineTransform;
				pickedUpItemBoxCollider.isTrigger=false;
				pickedUpItem.GetComponent<Rigidbody>().useGravity=true;
				pickedUpItem.GetComponent<Rigidbody>().isKinematic=false;
				curMineScript.setOwner(this.gameObject);
				curMineScript.setHeld(false);
				CapsuleCollider col=(CapsuleCollider)pickedUpItem.GetComponent(typeof(CapsuleCollider));
				col.isTrigger=false;
				
				
				
				// Velocity works out to 0.3 times mineThrowSpeed straight up, plus mineThrowSpeed
				// along mount0Node's negative up axis; with speed 10 that is 3 upward plus 10
				// along that axis.
				pickedUpItem.GetComponent<Rigidbody>().velocity=((new Vector3(0,0.3f*-1, 0))+mount0Node.TransformDirection(Vector3.up))*(mineThrowSpeed*-1);
				
				
				col.isTrigger=true;
				
				pickedUpItemBoxCollider=null;
				pickedUpItem.parent=null;
				pickedUpItem=null;
	}
	
	/* This drops the carried item, or picks up the nearest item in reach
		*/
public	void  PickupItem (  ) {
		// A carried non-grenade is dropped, and a carried grenade is left alone. With nothing
		// carried, the nearest collider on layer 10 or 11 within lookRadius whose object is not
		// tagged Mine is picked up; nearestDistance starts at 100, beyond any hit inside the small
		// search sphere.
		if(pickedUpItem !=null) {
			if(pickedUpItem.gameObject.tag!="Grenade")
				DropCarried(true);
		} else {
		
		
		bool itemFound=false;

		int layerMask = 1 << 10 | 1 << 11;
		float itemDistance=0;
		float nearestDistance=100;
		Collider nearestItem=null;
		Collider[] itemsNear=Physics.OverlapSphere(mount0Node.position, lookRadius, layerMask);
		foreach (Collider candidate in itemsNear) {
			itemDistance=Vector3.Distance(mount0Node.position, candidate.transform.position);
			if(itemDistance<nearestDistance && candidate.gameObject.tag!="Mine") {
				itemFound=true;
				nearestDistance=itemDistance;
				nearestItem=candidate;
			}
		}
		if(itemFound) {
			animation.Play("pickup");
			pickedUpItem=nearestItem.transform;
			pickedUpItem.GetComponent<Rigidbody>().useGravity=false;
			pickedUpItem.GetComponent<Rigidbody>().isKinematic=true;
			pickedUpItem.rotation=mount0Node.rotation;
			// Placed 2.4 above the body's origin plus 0.7 along mount0Node's negative up axis,
			// then parented to mount0Node so that it turns with the turret.
			pickedUpItem.position=this.transform.position+(new Vector3(0,2.5f-0.1f, 0))+mount0Node.TransformDirection(new Vector3(0,0.7f*-1, 0));
			pickedUpItem.parent=mount0Node;
						
			// Picked items need a Rigidbody and a BoxCollider; the collider stays a trigger while
			// carried, and DropCarried reverses this.
			pickedUpItemBoxCollider=(BoxCollider)pickedUpItem.GetComponent(typeof(BoxCollider));
			pickedUpItemBoxCollider.isTrigger=true;
		}
		}
	}
	
	/* this causes the player character to DASH in the direction it is moving
		*/
public	void  Dash (  ) {
		// Uses the same two-faced turning as walking, but snaps the whole angle in one frame.
		// Movement is multiplied by dashSpeed for the first quarter of DashTimeLength, then by a
		// factor falling linearly to zero; once that factor turns negative, the dash ends with no
		// move that frame.
		if(v!=0 || h!=0) {
			isDashing=true;
			forward = theCamera.transform.TransformDirection (Vector3.forward);
			forward.y=0;
			forward=forward.normalized;
			right=new Vector3(forward.z, 0, (forward.x *-1));
			targetDirection = h * right + v * forward;
			
			oppForward=this.transform.forward*-1;
			
			///  Some math to set up moving and turing
			angle1 = Vector3.Angle(targetDirection, this.transform.forward);
			angle1a = Vector3.Angle(this.transform.forward,targetDirection);
			smallestAngle1 = 0f;
			diretionAngle1 = 1;
			angle2 = Vector3.Angle(targetDirection, oppForward);
			angle2a = Vector3.Angle(oppForward, targetDirection);
			smallestAngle2 = 0f;
			diretionAngle2 = 1;
			dir1 = 1;
			dir2 = 1;
			smallestDirection = 0;
			
			if(angle1<angle1a){
				cross= Vector3.Cross(targetDirection, this.transform.forward);
				smallestAngle1=angle1;
				if(cross.y<0)
					dir1=-1;
			} else {
				cross= Vector3.Cross(this.transform.forward, targetDirection);
				smallestAngle1=angle1a;
				if(cross.y<0)
					dir1=-1;
			}
			

			if(angle2<angle2a) {
				cross= Vector3.Cross(targetDirection, oppForward);
				smallestAngle2=angle2;
				if(cross.y<0)
					dir2=-1;
		
			} else {
				
				cross= Vector3.Cross(oppForward, targetDirection);
				smallestAngle2=angle2a;
				if(cross.y<0)
					dir2=-1;
			}
			
			if(smallestAngle1<smallestAngle2)
				smallestDirection=dir1;
			else
				smallestDirection=dir2;
			
			
			///  If we are facing the correct direction
			if(smallestAngle1==0f) {
			///  If were are not facing the correct direction
			} else if(smallestAngle2==0f) {
				targetDirection=oppForward;
							
			/// IF we are facing near the wrong direction
			} else if(smallestAngle1<smallestAngle2) {
				targetDirection*=turningForwardSpeed;
					this.transform.RotateAround(this.transform.position, Vector3.up , smallestAngle1*smallestDirection);
			} else {
				targetDirection*=turningForwardSpeed;
					this.transform.RotateAround(this.transform.position, Vector3.up , smallestAngle2*smallestDirection);
			}
			
			curSmooth = speedSmoothing * Time.deltaTime;
			
			targetSpeed=Mathf.Min(targetDirection.magnitude, 1.0f);
			targetSpeed*=speed1;
			moveSpeed = Mathf.Lerp (moveSpeed, targetSpeed, curSmooth);
			
			movement = targetDirection * (moveSpeed) + new Vector3(0, -10, 0);
			movement *= Time.deltaTime;
			
			
			if(Time.time>dashTime-(DashTimeLength*0.75f)) {
				// With DashTimeLength 0.25 and dashSpeed 5, the ramp spans 0.1875 s; with 0.1 s
				// left the factor is 5 / 0.1875 × 0.1, about 2.67, and it reaches 0 at dashTime.
				float dashFactor=((dashSpeed/(DashTimeLength*0.75f))*(dashTime-Time.time));
				if(dashFactor<0) {
					isDashing=false;
					movement=Vector3.zero;
					dashTime=Time.time;
				}else 
					movement*=dashFactor;
			} else {
				movement*=dashSpeed;
			}
			collisionFlags = controller.Move(movement);
		} else {
			// Releasing all direction input ends the dash at once and resets dashTime to now.
			isDashing=false;
			dashTime=Time.time;
			
			if(audio.isPlaying)
				audio.Stop();
		}
	}
	
	//Tells whether the player character is exiting the level
public	bool  IAmExitingLevel (  ) {
		return isExitingLevel;
	}
	
	
	//Starts to set up how the player character will exit the level
public	void  StartExitLevel ( Vector3 moveToPos  ) {
		// Clears the meeting flag even when it returns early. If not already exiting or
		// respawning, it kills every Mine and Projectile tagged object that carries the matching
		// script, drops the carried item, selects weapon 0, hides the cursor and starts a move
		// from here to moveToPos that LateUpdate steps through ExitLevel.
		isFindGirl1=false;
		PlayerHealthController health = (PlayerHealthController)gameObject.GetComponent(typeof(PlayerHealthController));
		
		if(isExitingLevel || health.IAmRespawning()) {
			return;
		}
		GameObject[] mineObjects=GameObject.FindGameObjectsWithTag("Mine");
		GameObject[] rocketObjects=GameObject.FindGameObjectsWithTag("Projectile");
		Mine mine;
		Rocket rocket;
		
		mine=null;
		foreach(GameObject mineObject in mineObjects) {
			mine=(Mine)mineObject.GetComponent(typeof(Mine));
			if(mine!=null)
				mine.Kill();
		}
		
		rocket=null;
		foreach(GameObject rocketObject in rocketObjects) {
			rocket=(Rocket)rocketObject.GetComponent(typeof(Rocket));
			if(rocket!=null)
				rocket.Kill();
		}
		
		DropCarried(true);
		weaponScript.SelectWeapon(0);
		
		hideCursor=true;
		
		isExitingLevel=true;
		
		MoveToPosition=moveToPos;
		StartMoveToPosition=this.transform.position;
		MoveScript=new SuperUberMoveScript();
		MoveScript.ResetTime();
	}
	
	
	//Moves the player character to the end of the level to be "teleported" to the next level
public	void  ExitLevel (  ) {
		
		if(ExitLevelState==0) {
			// When MoveUpdate returns true the state advances; until then the body keeps facing
			// along the path.
			if(MoveScript.MoveUpdate(this.transform, StartMoveToPosition, MoveToPosition, 1.5f))
				ExitLevelState=1;
			
			// Adding the whole path vector to the current position gives a point ahead along the
			// path for faceDirection to turn toward.
			Vector3 newDirection=this.transform.position+(MoveToPosition-StartMoveToPosition);
			this.faceDirection(newDirection);
			
		} else if(ExitLevelState==1) {
			animation.Play("victory");
			ExitLevelState=2;
			victoryLength=animation["victory"].length+Time.time;
		} else if(ExitLevelState==2) {
			if(victoryLength<Time.time) {
				if(audio.isPlaying)
						audio.Stop();
				teleportEffect.gameObject.transform.position=this.transform.position;
				teleportEffect.StartEffect();
				victoryLength=teleportEffect.EffectLength()+Time.time;
				// Converts the relative delay into an absolute time; this runs once, because the
				// state moves to 3 right after.
				teleportDelay+=Time.time;
				ExitLevelState=3;
			}
			// Body yaw is fixed at 180, and the turret yaw is computed from the body's forward and
			// negated, so both face world -z.
			this.transform.eulerAngles=new Vector3(0, 180, 0);
			myAngle=Mathf.Atan2(this.transform.forward.x,this.transform.forward.z);
			rotationNode.eulerAngles=new Vector3(0, myAngle*Mathf.Rad2Deg * -1, 0);
				
		} else if(ExitLevelState==3) {
			if(teleportDelay<Time.time) {
				// After teleportDelay, the player is placed at height 25 on every frame until the
				// effect ends.
				int height=25;
				Vector3 newPosition=this.transform.position;
				newPosition.y=height;
				this.transform.position=newPosition;
			}
			if(victoryLength<Time.time) {
				teleportEffect.EndEffect();
				ExitLevelState=4;
			}
		} else if(ExitLevelState==4) {
			// NextLevel is called on every LateUpdate while the state stays at 4.
			gameScript.NextLevel();
		}
	}
	
	
	//Starts the event for the player character to meet the girl
public	void  StartFindGirl1 ( Vector3 moveToPos, Vector3 moveToPos2  ) {
		// Only stores the targets and flags the sequence; SetupFindGirl1 begins it when
		// StartEnterRoomTutorial runs.
		startWhenInRoom=true;
		MoveToPosition=moveToPos;
		transPosition=moveToPos2;
	}
	
	
	//sets up how the player character acts and moves in the meeting girl event
public	void  SetupFindGirl1 (  ) {
		
		// Performs the same clean-up as StartExitLevel, then sets isFindGirl1 so that LateUpdate
		// steps FindGirl1. It marks the room as a tutorial, which needs SetRoom to have been
		// called, and finds the scene objects that the sequence animates.
		startWhenInRoom=false;
		PlayerHealthController health = (PlayerHealthController)gameObject.GetComponent(typeof(PlayerHealthController));
		
		if(isFindGirl1 || health.IAmRespawning()) {
			return;
		}
		GameObject[] mineObjects=GameObject.FindGameObjectsWithTag("Mine");
		GameObject[] rocketObjects=GameObject.FindGameObjectsWithTag("Projectile");
		Mine mine;
		Rocket rocket;
		
		mine=null;
		foreach(GameObject mineObject in mineObjects) {
			mine=(Mine)mineObject.GetComponent(typeof(Mine));
			if(mine!=null)
				mine.Kill();
		}
		
		rocket=null;
		foreach(GameObject rocketObject in rocketObjects) {
			rocket=(Rocket)rocketObject.GetComponent(typeof(Rocket));
			if(rocket!=null)
				rocket.Kill();
		}
		
		DropCarried(true);
		weaponScript.SelectWeapon(0);
		
		hideCursor=true;
		
		isFindGirl1=true;
		
		StartMoveToPosition=this.transform.position;
		MoveScript=new SuperUberMoveScript();
		MoveScript.ResetTime();
		
		
		roomScript.isTutorial=true;
		
		
		girlObject=GameObject.Find("Paula");
		GirlCutscene girlScript=(GirlCutscene)girlObject.GetComponent(typeof(GirlCutscene));
		rewardObject=GameObject.Find("Reward");
	}
	
	
	//plays out the events for how the player characer acts and moves in the meeting girl even.
public	void  FindGirl1 (  ) {
		// Control is forced off every frame. States: 0 walks to MoveToPosition; 1 faces the other
		// character and starts the room tutorial; 2 waits, then plays the hand-over clips; 3 puts
		// the reward in the other hand; 4 moves it to handNode; 5 hides it; 6 starts the meeting
		// dialog; 7 waits and plays victory; 8 sets up the last walk; 9 walks to transPosition.
		toggleControl(false);
		
		Vector3 newPos=new Vector3();
		
		if(FindGirl1State==0) {
			if(MoveScript.MoveUpdate(this.transform, StartMoveToPosition, MoveToPosition, 1)) {
				FindGirl1State++;
				MoveScript.ResetTime();
			}
			newPos=this.transform.position+(MoveToPosition-StartMoveToPosition);
			faceDirection(newPos);
		} else if(FindGirl1State==1) {
			faceDirection(girlObject.transform.position);
			FindGirl1State++;
			
			if(roomScript != null)
				roomScript.StartTutorial();
			
		} else if(FindGirl1State==2) {
			// Advances as soon as inTutorial is false, which EndTutorial ensures; if nothing set
			// it when the tutorial started, this passes on the next frame.
			if(!inTutorial) {
				girlObject.animation.Play("handsup");
				animation.Play("pickup");
				AnimationTimer=girlObject.animation["handsup"].length+Time.time;
				FindGirl1State++;
			}
		} else if(FindGirl1State==3) {
			if(AnimationTimer<Time.time) {
				// The other character needs a hand bone at exactly this path.
				Transform girlHand= girlObject.transform.Find("controller/rotation/pelvis/twist/spine/Rshoulder/Rlowerarm/Rhandrotation/Rhand");
				rewardObject.transform.position=girlHand.position;
				StartMoveToPosition=rewardObject.transform.position;
				MoveToPosition=handNode.position;
				AnimationTimer=Time.time+1;
				FindGirl1State++;
			}
		} else if(FindGirl1State==4) {
			// Because && short-circuits, MoveUpdate moves the reward from the other hand toward
			// handNode only after the one second wait has passed.
			if(AnimationTimer<Time.time &&
				MoveScript.MoveUpdate(rewardObject.transform, StartMoveToPosition, MoveToPosition, 0.5f)) {
				girlObject.animation.Stop();
				animation.Stop();
				MoveScript.ResetTime();
				AnimationTimer=Time.time+1;
				FindGirl1State++;
			}
		} else if(FindGirl1State==5) {
			if(AnimationTimer<Time.time) {
				rewardObject.SetActiveRecursively(false);
				
				FindGirl1State++;
			}
			
		} else if(FindGirl1State==6) {
			FindGirl1State++;
			
			if(roomScript != null) {
				// Starts the meeting dialog, whose end state 7 waits for.
				meetGirl1Script.StartTutorial();
			}
			
		} else if(FindGirl1State==7) {
			if(!inTutorial) {
				girlObject.animation.Play("dance");
				animation.Play("victory");
				AnimationTimer=animation["victory"].length+Time.time;
				FindGirl1State++;
			}
		} else if(FindGirl1State==8) {
			if(AnimationTimer<Time.time) {
				animation.Stop();
				girlObject.animation.Stop();
				StartMoveToPosition=this.transform.position;
				MoveToPosition=transPosition;
				FindGirl1State++;
			}
		} else if(FindGirl1State==9) {
			// State 9 has no successor: the walk toward transPosition is updated on every
			// LateUpdate, and MoveUpdate's result is ignored.
			if(MoveScript.MoveUpdate(this.transform, StartMoveToPosition, MoveToPosition, 1)) {
			}
			newPos=this.transform.position+(MoveToPosition-StartMoveToPosition);
			faceDirection(newPos);
		}
		
		
	}
}
