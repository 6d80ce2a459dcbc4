using UnityEngine;

	   /// <summary>
	   /// Same movement logic as the rigidbody version, but actually moves through the required
	   /// CharacterController.
	   /// </summary>
	   [RequireComponent (typeof(CharacterController))]
	[AddComponentMenu ("Third Person Player/Third Person Controller")]
	
	public class FrobotScript : MonoBehaviour {
		public float speed1 = 0.5f;
		public float speedSmoothing = 10.0f;
		public float rotateSpeed = 500.0f;
		
		public float gravity = 20.0f;
		
		
		private bool isControllable = true;
		
		private Vector3 moveDirection = Vector3.zero;
		private float verticalSpeed = 0.0f;
		private float moveSpeed = 0.0f;
		private bool movingBack = false;
        	private bool isMoving = false;
		
		private CollisionFlags collisionFlags; 


		public bool IsGrounded () {
			// Set from the last Move call, so this reflects the previous frame's contact.
			return ((collisionFlags & CollisionFlags.CollidedBelow) != 0);
		}

		public float DetectMotion () {
			return moveSpeed;
		}
		
		public void  ApplyGravity (){
			
			// Apply gravity
			if (isControllable) {	
				
		        // Reset on the ground, so fall speed only grows while airborne.
		        if (IsGrounded ())
		        	verticalSpeed = 0.0f;
		        else
		        	verticalSpeed -= gravity * Time.deltaTime;
		    }
		}


  public void UpdateSmoothedMovementDirection (){
    Transform cameraTransform = Camera.main.transform;

    // Forward vector relative to the camera along the x-z plane	

    Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);

    forward.y = 0;
    // Normalizing after dropping y keeps ground speed independent of camera pitch.
    forward = forward.normalized;

    // Right vector relative to the camera
    // Always orthogonal to the forward vector
    Vector3 sideways = new Vector3(forward.z, 0, -forward.x);

    float v = UnityEngine.Input.GetAxisRaw("Vertical");
    float h = UnityEngine.Input.GetAxisRaw("Horizontal");

    if (v < -0.2f)
        movingBack = true;
    else
        movingBack = false;

    bool wasMoving = isMoving;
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
            // Caps turning at rotateSpeed degrees per second, converted to radians per frame.
            moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
            moveDirection = moveDirection.normalized;
        }
    }	

    // Smooth the speed based on the current target direction
    float curSmooth = speedSmoothing * Time.deltaTime;

    // Choose target speed
    //* We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
    float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);


    // Clamp to 1 before scaling so diagonal input is not faster than straight input.
    targetSpeed *= speed1;

    moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
}

		
		
		public void  Update (){
			
    	if (!isControllable)
    	{
    		// kill all inputs if not controllable.
    		UnityEngine.Input.ResetInputAxes();
    	}

  UpdateSmoothedMovementDirection ();
        ApplyGravity ();

CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
// Move takes a per-call displacement, not a velocity, so the velocity is scaled by deltaTime here.
collisionFlags  = controller.Move((moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0)) * Time.deltaTime);
        // moveDirection starts at zero, so the authored facing is kept until input first sets a heading.
        if (moveDirection != Vector3.zero)
            transform.rotation = Quaternion.LookRotation (moveDirection);
		
		}
		
    	
		public void  Reset (){
			gameObject.tag = "Player";
		}
		
		public void  Main (){
		}
	}
