/*
 * Plays a looping flipbook on this object's material by stepping the texture offset across a grid
 * of tiles, one frame every frameDelay seconds through Invoke. Start begins the loop at once,
 * showing the renderer only if turnedOn; TurnOn and TurnOff show or hide it, while Dead hides it,
 * stops the loop and sets a flag that makes later TurnOff calls do nothing.
 */
using UnityEngine;

[System.Serializable]
public class frobotExplode : MonoBehaviour
{
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;
	public int maxFrames = 10;
	public float frameDelay = 0.033f;
	public bool turnedOn = false;
		
	private float NextFrame = 0;
	private int curFrame = 0;
	private Vector3 startPos;	
	private Quaternion startRot;
	private MeshRenderer meshRender;
	private bool isOwnerDead = false;
	
	public void Start()
	{
		startPos = transform.position;
		startRot = transform.rotation;
		meshRender = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
		if(meshRender == null)
		{
			if (Debug.isDebugBuild) Debug.LogError("meshRender == null", this);
		}
		else
			meshRender.enabled = turnedOn;
		StartRocketExplosion(transform.position, transform.rotation, transform.forward);	
	}
	
	public void TurnOn()
	{
        if( turnedOn == false )
        { 
            turnedOn = true;
             	    // set renderer same as turnedOn
		    meshRender.enabled = true;								
		    // If TurnOff cancelled the loop, start it again.
		    if (!IsInvoking("UpdateRocketExplosion")) StartRocketExplosion(transform.position, transform.rotation, transform.forward);
        }
	}
	
	public void TurnOff()
	{	
		if( turnedOn == true && isOwnerDead == false) 
        { 
             // turn off
             turnedOn = false;
             // set renderer same turnedOn
		    meshRender.enabled = false;								
		    CancelInvoke();		
		    // Back to the pose recorded in Start, so a later restart begins from there at frame 0.
		    transform.position = startPos;
		    transform.rotation = startRot;
		    NextFrame = 0;
		    curFrame = 0;
        }
	}	
	
	public void Dead()
	{
		isOwnerDead = true;
		meshRender.enabled = false;								
		CancelInvoke();		
		transform.position = startPos;
		transform.rotation = startRot;
		NextFrame = 0;
		curFrame = 0;
	}
	
	public void StartRocketExplosion(Vector3 pos, Quaternion rot, Vector3 forward)
	{		
		// The first frame runs almost at once; the counters reset below still come first, since
		// Invoke only fires on a later update.
		Invoke("UpdateRocketExplosion", 0.001f);
		NextFrame = 0;
		curFrame = 0;

	}
	
	public void UpdateRocketExplosion()
	{
		NextFrame = Time.time + frameDelay;		
		if (curFrame < maxFrames) 
		{
			Vector2 uvAnimationSize = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
			int u = curFrame % uvAnimationTileX;
			int v = curFrame / uvAnimationTileX;		
			// Rows are counted down from the top of the texture: with a 4x4 grid, frame 5 gives u
			// = 1, v = 1, tile size 0.25 and offset (0.25, 0.5).
			Vector2 uvTextureOffset = new Vector2(u * uvAnimationSize.x, 1.0f - uvAnimationSize.y - v * uvAnimationSize.y);		
			renderer.material.SetTextureOffset ("_MainTex", uvTextureOffset);
			renderer.material.SetTextureScale  ("_MainTex", uvAnimationSize);
			Invoke("UpdateRocketExplosion", frameDelay);
			curFrame++;
		}
		else
		{
			transform.position = startPos;
			transform.rotation = startRot;
			NextFrame = 0;
			curFrame = 0;
			// Restarting at the last frame makes the explosion loop forever, from frame 0.
			StartRocketExplosion(transform.position, transform.rotation, transform.forward);
		}	
	}	
}
