/*
 * Slides obj's local position to destination1 over duration1 seconds each time the player enters
 * this trigger, stepping a linear interpolation about 90 times per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class placeScript : MonoBehaviour {
		
		public Transform obj;
		
		public Vector3 destination1;
		
		public float duration1 = 2;
		
		private bool opening = false;
		
		private float tSteps = 0;
		
		private float tStepDuration = 0;
		
		private float tStepSize = 0;
		
		private int index = 0;
		
		private float tLerpVal = 0;

	public void OnTriggerEnter(Collider other)
	{
			// Starts from the local position that the slide writes; a slide still running is stopped first.
			if (other.CompareTag("Player")) { StopAllCoroutines(); StartCoroutine(moveObject(obj.transform.localPosition, destination1, duration1)); }
	}

	/// <summary>
	/// The step counters are fields, so only one slide may run at a time, which the stop in
	/// OnTriggerEnter ensures; duration1 2 gives 180 steps of about 0.0111 s.
	/// </summary>
	public IEnumerator moveObject(Vector3 Pos1, Vector3 Pos2, float duration1)
	{
			tSteps = Mathf.Ceil((duration1 * 90));
			tStepDuration = (duration1 / tSteps);
			tStepSize = (1 / tSteps);
			index = 0;
			while ((index < tSteps))
			{
				tLerpVal = (index * tStepSize);
				obj.transform.localPosition = Vector3.Lerp(Pos1, Pos2, tLerpVal);
				yield return new WaitForSeconds(tStepDuration);
				index = (index + 1);
			}
			obj.transform.localPosition = destination1;
	}

	public void Main()
	{

	}
}
