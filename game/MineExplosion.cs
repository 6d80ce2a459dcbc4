/*
 * Plays a scripted explosion: StartMineExplosion moves the object to a point, sends ApplyDamage to
 * everything within explosionRadius, and starts UpdateMineExplosion. That method reschedules
 * itself every frameDelay, growing the object and spinning it until curFrame reaches maxFrames,
 * then resets position, scale and counters. TurnOff and Dead end a running explosion by jumping
 * the counter to the last frame.
 */
using UnityEngine;

[System.Serializable]
public class MineExplosion : MonoBehaviour {

	public int maxFrames = 11;
	public float frameDelay = 0.033f;
	public float explosionRadius = 2;
	public bool turnedOn = false;
	public float damage = 1;

	private float NextFrame = 0;
	private int curFrame = 0;
	private Vector3 startPos;
	private Vector3 startScale;
	private MeshRenderer meshRender;

	private bool isOwnerDead = false;

	public void Start () {
		startPos = transform.position;
		// The reset scale is fixed at 0.5 rather than read from the transform.
		startScale = new Vector3(0.5f, 0.5f, 0.5f);
		meshRender = (MeshRenderer) GetComponentInChildren(typeof(MeshRenderer));

		if(meshRender == null){
			if (Debug.isDebugBuild ) {
				Debug.LogError ("meshRender == null", this);
			}
		}else{
			meshRender.enabled = turnedOn;
		}
	}

	public void TurnOn() {
		if(!turnedOn && !isOwnerDead){
			turnedOn = true;
			meshRender.enabled = true;
		}
	}

	public void TurnOff() {
		if(turnedOn){
			turnedOn = false;
			meshRender.enabled = false;
			CancelInvoke();
			NextFrame = Time.time;
			// With NextFrame at the current time, the call below increments past maxFrames and
			// takes the reset branch at once.
			curFrame = maxFrames;
			UpdateMineExplosion();
		}
	}

	//Turn the mine off and wait for it to be turned on again or deleted
	public void Dead() {
		isOwnerDead = true;
		meshRender.enabled = false;
		CancelInvoke();
		NextFrame = Time.time;
		curFrame = maxFrames;
		UpdateMineExplosion();
	}

    public void StartMineExplosion (Vector3 pos) {
        // The first step waits a fixed 0.033 seconds; NextFrame 0 makes its time check pass.
        Invoke("UpdateMineExplosion", 0.033f);
        NextFrame = 0;
        curFrame = 0;
        transform.localScale = startScale; 
		transform.position = pos;
		//Apply damage to anything in the explosion radius
		
		var hitColliders = Physics.OverlapSphere(pos, explosionRadius);
		
		foreach (var hitCollider in hitColliders) { 
			// Objects with no ApplyDamage receiver are skipped without an error.
			hitCollider.SendMessageUpwards("ApplyDamage", (int)damage, SendMessageOptions.DontRequireReceiver);
		}
    }
    
    public void UpdateMineExplosion() {
        if(Time.time >= NextFrame) {
            curFrame++;
			
            // With maxFrames 11, frames 1 to 10 each add 0.5 to every axis, taking the scale from
            // 0.5 to 5.5; frame 11 resets.
            if(curFrame < maxFrames) {
                NextFrame = Time.time + frameDelay;
                Vector3 scale = transform.localScale;
                scale.x = scale.x + 0.5f;
                scale.y = scale.y + 0.5f;
                scale.z = scale.z + 0.5f;
                transform.localScale = scale;
                transform.Rotate(0,35,0);
                Invoke("UpdateMineExplosion", frameDelay);
            }else{
				transform.position = startPos;
				transform.localScale = startScale; 
				NextFrame = 0;
				curFrame = 0;
			}
        }
    }
}
