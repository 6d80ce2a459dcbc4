using UnityEngine;

[System.Serializable]
public class FrobotAnimation : MonoBehaviour {
	public float moveSpeedScale = 1F;
	
	public void Start () {
	animation.wrapMode = WrapMode.Loop;
	animation["idle"].layer = -1;
	animation["move"].layer = -1;
	animation.SyncLayer(-1);
	
			// We are in full control here - don't let any other animations play when we start
    animation.Stop();

	animation.Play("move");
	}
	public void Update () {
		// Only forward input above 0.2 plays move; backward or slight input fades to idle.
		if(UnityEngine.Input.GetAxis("Vertical") > 0.2F)
			animation.CrossFade("move");
		else animation.CrossFade("idle");
	}
}
