using UnityEngine;

/// <summary>
/// Camera-relative movement for the rigidbody robot; computes speed, heading and gravity each frame
/// but does not move the body itself.
/// </summary>
public class FrobotRigidScript : MonoBehaviour {

    public float speed1 = 0.5f;
    public float speedSmoothing = 10.0f;
    public float rotateSpeed = 500.0f;
    	public float gravity = 20.0f;



	
	public Transform wheelFL;
	public Transform wheelBL;
	public Transform wheelFR;
	public Transform wheelBR;
	private bool isControllable = true;

	private Vector3 moveDirection = Vector3.zero;
	private float verticalSpeed = 0.0f;
	private float moveSpeed = 0.0f;
	private bool movingBack = false;
    private bool isMoving = false;

	private CollisionFlags collisionFlags; 

	public bool IsGrounded () {
		// collisionFlags is never assigned here, so this stays false unless something else sets
		// it.
		return ((collisionFlags & CollisionFlags.Below) != 0);
	}

	public float DetectMotion () {
		return moveSpeed;
	}
	
	public void  ApplyGravity (){

		// Apply gravity
		if (isControllable) {	

			// verticalSpeed only grows more negative; nothing in this class resets it on landing.
			verticalSpeed -= gravity * Time.deltaTime;
		}
	}

  public void UpdateSmoothedMovementDirection (){
    Transform cameraTransform = Camera.main.transform;

    // Forward vector relative to the camera along the x-z plane	

    Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);

    // Flattening then normalizing keeps speed the same however steeply the camera pitches; a
    // camera looking straight down gives a zero forward.
    forward.y = 0;
    forward = forward.normalized;

    // Right vector relative to the camera
    // Always orthogonal to the forward vector
    Vector3 sideways = new Vector3(forward.z, 0, -forward.x);

    // Raw axes skip Unity's input smoothing; smoothing is done by the Lerp below instead.
    float v = UnityEngine.Input.GetAxisRaw("Vertical");
    float h = UnityEngine.Input.GetAxisRaw("Horizontal");

    if (v < -0.2f)
        movingBack = true;
    else
        movingBack = false;

    bool wasMoving = isMoving;
    // 0.01 is a dead zone so tiny analog drift does not count as moving.
    isMoving = Mathf.Abs (h) > 0.01f || Mathf.Abs (v) > 0.01f;

    // Target direction relative to the camera
    Vector3 targetDirection = h * sideways + v * forward;

    // Grounded controls
    if ( targetDirection != Vector3.zero ) {

        // If we are really slow, just snap to the target direction
        if (moveSpeed < speed1 * 0.0f) {
            moveDirection = targetDirection.normalized;
        }
        // Otherwise smoothly turn towards it
        else {
            // Turn rate is capped per frame, e.g. 500 degrees/s at 60 fps is about 8.3 degrees,
            // converted to radians; 1000 lets the length change freely before normalizing.
            moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
            moveDirection = moveDirection.normalized;
        }
    }	

    // Smooth the speed based on the current target direction
    float curSmooth = speedSmoothing * Time.deltaTime;

    // Choose target speed
    //* We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
    float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);


    // Clamping to 1 first means full diagonal input (length about 1.41) moves no faster than
    // straight input: speed1 0.5 gives 0.5 either way.
    targetSpeed *= speed1;

    // With smoothing 10 at 60 fps the factor is about 0.17, so speed closes about a sixth of the
    // gap per frame; Lerp clamps the factor to 1 at low frame rates.
    moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
}



    /// <summary>
    /// Order matters: input is cleared before direction and gravity are read so an uncontrollable
    /// robot sees zero axes.
    /// </summary>
    public void Update () {
		
    	if (!isControllable)
    	{
    		// kill all inputs if not controllable.
    		UnityEngine.Input.ResetInputAxes();
    	}

        UpdateSmoothedMovementDirection();
        ApplyGravity();
		
		// movement is built but not applied here; only the rotation below takes effect.
		Vector3 movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0);
		CapsuleCollider  csCollider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
		wheelBL.collider.material.dynamicFriction = 1.0f;
		wheelBL.collider.material.staticFriction =  1.0f;

		wheelBR.collider.material.dynamicFriction = 1.0f;
		wheelBR.collider.material.staticFriction =  1.0f;

		wheelFL.collider.material.dynamicFriction = 1.0f;
		wheelFL.collider.material.staticFriction =  1.0f;		

		wheelFR.collider.material.dynamicFriction = 1.0f;
		wheelFR.collider.material.staticFriction =  1.0f;		

        // LookRotation of a zero vector logs a warning, which happens until the first input sets
        // moveDirection.
        transform.rotation = Quaternion.LookRotation(moveDirection);


    }
	
    	
	public void  Reset (){
		gameObject.tag = "Player";
	}

	public void  Main (){
	}

}
