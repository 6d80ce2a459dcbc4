/*
 * Sets up a character's animation clips and stops playback on start, plays clips on request, and
 * walks and turns it toward target points. A move needs startMoveTo first, which records the start
 * position and a fresh move script; moveTo is then called each frame until it returns true.
 */
using UnityEngine;

[System.Serializable]
public class GirlCutscene : MonoBehaviour {
	
	private Vector3 MoveStartPosition;
	private SuperUberMoveScript MoveScript;

	public void Start () {
		animation.wrapMode = WrapMode.Once;
		animation["Take 001"].wrapMode = WrapMode.Once;
		animation["dance"].wrapMode = WrapMode.Loop;
		animation["handsup"].wrapMode = WrapMode.ClampForever;
		animation.Stop();
		MoveScript = new SuperUberMoveScript();
		MoveScript.ResetTime();
	}
	
	public void UpdateCutscene () {
	}
	
	public void PlayAnimationClip (AnimationClip animClip) {
		animation.clip = animClip;
		animation.Play ();
	}
	
	public void startMoveTo () {
		MoveStartPosition = transform.position;
		MoveScript = new SuperUberMoveScript();
		MoveScript.ResetTime();
	}
	
	public bool moveTo (Vector3 moveToPos) {
		if (MoveScript.MoveUpdate(transform, MoveStartPosition, moveToPos, 0.8f)) {
		    return true;
		}
		// Aims along the start-to-target offset, so the heading stays fixed for the whole move.
		Vector3 lookPos = transform.position + (moveToPos - MoveStartPosition);
		
		faceDirection(lookPos);
		
		return false;
	}
	
	public bool LookAtPos (Vector3 moveToPos) {
		Vector3 lookPos = transform.position + (moveToPos - MoveStartPosition);
		return faceDirection(lookPos);
	}
	
	public bool faceDirection (Vector3 newPos) {

		var camForward = Camera.main.transform.TransformDirection(Vector3.forward);
		camForward.y = 0;
		camForward = camForward.normalized;
		// With a camera looking along +x, camRight is (0,0,-1), so a target direction of (0,0,1)
		// maps to (1,0,0).
		Vector3 camRight = new Vector3(camForward.z, 0 , (camForward.x * -1) );
		
		var targetDir = newPos - transform.position;
		targetDir = targetDir.normalized;
		
		var rotateToBy = (targetDir.x * camRight + targetDir.z * camForward);

		var angle = Vector3.Angle(rotateToBy, transform.forward);
				
		var direction = 1;
		if (Vector3.Cross(rotateToBy, transform.forward).y > 0) {
			direction = -1;
		}
		
		transform.RotateAround(transform.position, Vector3.up, angle * direction );
		
		// The whole angle is turned in one call, but this test uses the angle measured before
		// turning, so true means the object already faced the target.
		if (angle < .001f) {
			return true;
		}
		return false;
	}
	
	public void Main () {
	}
}
