using UnityEngine;

[System.Serializable]
public class SuperUberMoveScript {
	
	// used as a weight in between the positions that we move.
	public float curTime ;
	
	public SuperUberMoveScript()
	{
		curTime = 1;
	}
	
	// resets the time
	public void ResetTime()
	{
		// This flips the weight between 0 and 1 rather than always setting it to 0.
		curTime = 1 - curTime;
	}

	// called to update position
	public bool MoveUpdate(Transform moveTrans, Vector3 start, Vector3 end, float speed)
	{
		// interpolates between the positions of the two objects
		moveTrans.position = Vector3.Lerp(start, end, curTime);
		
		// weights the position
		curTime += Time.deltaTime * speed;
		// Vector3 equality is approximate in Unity. At weight 1 the platform reaches end and this
		// returns true.
		if ( moveTrans.position == end )
			return true;
		else
			return false;
	}

	// lerps between two rotations.
	public bool RotateUpdate(Transform moveTrans, Vector3 start, Vector3 end, float speed)
	{
		// This interpolates raw Euler angles, so values that wrap at 360 are not handled.
		moveTrans.eulerAngles = Vector3.Lerp(start, end, curTime);
		
		curTime += Time.deltaTime * speed;
		// Compared as rotations, since eulerAngles reads back normalized to 0..360.
		if ( moveTrans.rotation == Quaternion.Euler(end) )
			return true;
		else
			return false;
	}

	//needed to make UnityScript treat these as "classes"
	public void Main (){ }
}
