/*
 * Starts a repeating back-and-forth motion of obj and switches on lights the first time anything
 * collides with this object. The collision schedules repeated calls to pace and starts
 * turnLightsOn. Each pace call launches paired move and rotate coroutines on obj. turnLightsOn
 * spawns a light above this object and one above lightPost, and can pan the main camera to watch
 * the remote one appear and then pan back. All motion goes through moveObject and rotateObject,
 * which step a linear interpolation about 90 times per second and finish exactly on the target.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class paceScriptGenerator : MonoBehaviour {
	
		public GameObject doorR;
		
		public GameObject lightPost;
		
		public GameObject targetCam;
		
		public GameObject room;
		
		public GameObject lightPrefab;
		
		public GameObject activatedLight;
		
		public GameObject activatedRemoteLight;
		
		public Vector3 doorDistance;
		
		public Vector3 cameraPos;
		
		public Vector3 cameraRot;
		
		public string nonAgent1 = "Projectile";
		
		public string nonAgent2 = "Particle";
		
		public string nonAgent3 = "Untagged";
		
		public string nonAgent4 = "Untagged";
		
		public float waitTime1 = 0;
		
		public float waitTime2 = 0;
		
		public float activationTime = 0;
		
		/// <summary>
		/// Seconds for each camera move; the pan also holds one extra second before the remote
		/// light changes and cameraTime seconds after it.
		/// </summary>
		public float cameraTime = .7f;
		
		public int triggerCount = 0;
		
		public int toggleSwitch = 0;
		
		public int requisiteTriggers = 1;
		
		public bool freezeActivation = false;
		
		public bool toggleDeactivate = true;
		
		public bool moveToActivation = false;
		
		public bool stayOpen = false;
		
		public bool toggleActive = false;
		
		public bool isActive = false;
		
		public bool lightOn = true;
		
		public bool remoteLightOn = true;
		
		public GameObject obj;
		

		
		/// <summary>
		/// World-space offset for one pace; with goBack set it is negated after each call, so moves
		/// alternate +dist, -dist.
		/// </summary>
		public Vector3 dist;
		
		public Vector3 rot;
		
		public float pauseTime = 0;
		
		public float duration1 = 1;
		
		public float duration2 = 2;
		
		/// <summary>
		/// Set by the first collision; nothing in this class clears it, so pacing and lights start
		/// only once.
		/// </summary>
		public bool activated = false;
		
		public bool goBack = true;
		
		private bool opening = false;
		
		/// <summary>
		/// Every running move and rotate coroutine writes this and reads it on the next line, so
		/// overlapping coroutines do not disturb one another's interpolation.
		/// </summary>
		private float tLerpVal = 0;
		
		private float tSteps = 0;
		
		private float tStepDuration = 0;
		
		private float tStepSize = 0;
		
		private int index = 0;

		public void Start()
		{
				targetCam = GameObject.FindWithTag("MainCamera");
		}

		public void OnCollisionEnter(Collision collision)
		{
				// Any collider sets this off; there is no tag check.
				if ((activated != true))
				{
						activated = true;
						// The first pace runs after pauseTime seconds, then every duration2
						// seconds; pauseTime 0 and duration2 2 give calls at 0, 2 and 4 s.
						InvokeRepeating("pace", pauseTime, duration2);
						StartCoroutine(turnLightsOn());
				}
		}

		public void pace()
		{
				bool test = true;
				// Each call starts from obj's current position and angles, so the targets are
				// relative offsets, not fixed endpoints.
				StartCoroutine(moveObject(obj, obj.transform.position, (obj.transform.position + dist), duration1));
				StartCoroutine(rotateObject(obj, obj.transform.eulerAngles, (obj.transform.eulerAngles + rot), duration1));
				if ((goBack == test))
				{
						// Flipping after the coroutines have taken the old values makes the next
						// call head back; with goBack false every call adds the same offset and
						// obj keeps drifting.
						dist = -dist;
						rot = -rot;
				}
		}

		public IEnumerator turnLightsOn()
		{
				if ((lightOn == true))
				{
						// Spawned 2 units above this object and parented to it, so it follows the
						// object.
						activatedLight = (GameObject)Instantiate(lightPrefab, (transform.position + new Vector3(0, 2, 0)), Quaternion.identity);
						activatedLight.transform.parent = transform;
				}
				if ((remoteLightOn == true))
				{
						if ((moveToActivation == true))
						{
								// The original pose is captured up front so the return pan goes
								// back to where the camera was before it moved.
								Vector3 targetPos = (doorR.transform.position + cameraPos);
								Vector3 targetRot = (targetCam.transform.eulerAngles + cameraRot);
								Vector3 origPos = targetCam.transform.position;
								Vector3 origRot = targetCam.transform.eulerAngles;
								yield return new WaitForSeconds(0);
								StartCoroutine(moveObject(targetCam, targetCam.transform.position, targetPos, cameraTime));
								StartCoroutine(rotateObject(targetCam, targetCam.transform.eulerAngles, targetRot, cameraTime));
								// Waits until the camera has arrived, plus one second, before the
								// remote light appears.
								yield return new WaitForSeconds((cameraTime + 1));
								activatedRemoteLight = (GameObject)Instantiate(lightPrefab, (lightPost.transform.position + new Vector3(0, 2, 0)), Quaternion.identity);
								activatedRemoteLight.transform.parent = lightPost.transform;
								yield return new WaitForSeconds(cameraTime);
								StartCoroutine(moveObject(targetCam, targetCam.transform.position, origPos, cameraTime));
								StartCoroutine(rotateObject(targetCam, targetCam.transform.eulerAngles, origRot, cameraTime));
						}
						else
						{
								activatedRemoteLight = (GameObject)Instantiate(lightPrefab, (lightPost.transform.position + new Vector3(0, 2, 0)), Quaternion.identity);
								activatedRemoteLight.transform.parent = lightPost.transform;
						}
				}
		}

		/// <summary>
		/// Mirrors turnLightsOn step for step, destroying the lights instead of spawning them, with
		/// the same camera pan and timing.
		/// </summary>
		public IEnumerator turnLightsOff()
		{
				if ((lightOn == true)) Destroy(activatedLight);
				if ((remoteLightOn == true))
				{
						if ((moveToActivation == true))
						{
								Vector3 targetPos = (doorR.transform.position + cameraPos);
								Vector3 targetRot = (targetCam.transform.eulerAngles + cameraRot);
								Vector3 origPos = targetCam.transform.position;
								Vector3 origRot = targetCam.transform.eulerAngles;
								yield return new WaitForSeconds(0);
								StartCoroutine(moveObject(targetCam, targetCam.transform.position, targetPos, cameraTime));
								StartCoroutine(rotateObject(targetCam, targetCam.transform.eulerAngles, targetRot, cameraTime));
								yield return new WaitForSeconds((cameraTime + 1));
								Destroy(activatedRemoteLight);
								yield return new WaitForSeconds(cameraTime);
								StartCoroutine(moveObject(targetCam, targetCam.transform.position, origPos, cameraTime));
								StartCoroutine(rotateObject(targetCam, targetCam.transform.eulerAngles, origRot, cameraTime));
						}
						else
						{
								Destroy(activatedRemoteLight);
						}
				}
		}

		public IEnumerator moveObject(GameObject obj, Vector3 Pos1, Vector3 Pos2, float tDuration)
		{
				// tDuration 0.7 gives ceil(63) = 63 steps of about 0.0111 s, each advancing the
				// lerp by 1/63; with tDuration 0 the loop is skipped and obj jumps straight to
				// Pos2.
				float tSteps = Mathf.Ceil((tDuration * 90));
				float tStepDuration = (tDuration / tSteps);
				float tStepSize = (1 / tSteps);
				int index = 0;
				while ((index < tSteps))
				{
						// The last pass uses (tSteps-1)/tSteps, so the exact end is set after the
						// loop; each wait lasts at least a frame, so below 90 fps the move takes
						// longer than tDuration.
						tLerpVal = (index * tStepSize);
						obj.transform.position = Vector3.Lerp(Pos1, Pos2, tLerpVal);
						yield return new WaitForSeconds(tStepDuration);
						index = (index + 1);
				}
				// tSteps, index and the step sizes are locals, so coroutines running at once keep
				// their own counters.
				obj.transform.position = Pos2;
		}

		public IEnumerator rotateObject(GameObject obj, Vector3 Rot1, Vector3 Rot2, float tDuration)
		{
				float tSteps = Mathf.Ceil((tDuration * 90));
				float tStepDuration = (tDuration / tSteps);
				float tStepSize = (1 / tSteps);
				int index = 0;
				while ((index < tSteps))
				{
						tLerpVal = (index * tStepSize);
						// Angles are interpolated as plain numbers per axis: from 350 to 10 the
						// turn sweeps back through 180 rather than 20 degrees forward.
						obj.transform.eulerAngles = Vector3.Lerp(Rot1, Rot2, tLerpVal);
						yield return new WaitForSeconds(tStepDuration);
						index = (index + 1);
				}
				obj.transform.eulerAngles = Rot2;
		}

		public void Main()
		{

		}
}
