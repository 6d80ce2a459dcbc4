/*
 * Plays an explosion as a flipbook. The material's texture is treated as a grid of
 * uvAnimationTileX by uvAnimationTileY frames, and UpdateRocketExplosion shows one cell per
 * frameDelay, rescheduling itself with Invoke until maxFrames have played. StartRocketExplosion
 * places and aims the object and starts the chain. The object returns to its saved start position
 * and rotation when the frames run out, on TurnOff, or on Dead.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RocketExplosionOLD : MonoBehaviour
{
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;
	public int maxFrames = 10;
	public float frameDelay = 0.033f;
	public bool turnedOn = false;
	public AudioClip soundFX = default(AudioClip);
	
	private int curFrame;
	private Vector3 startPos;
	private Quaternion startRot;	
	private MeshRenderer meshRender;
	private bool isOwnerDead = false;
	
	// Use this for initialization
	public void Start()
	{
		audio.clip = soundFX;
		startPos = transform.position;
		startRot = transform.rotation;
		
		meshRender = (MeshRenderer) GetComponentInChildren(typeof(MeshRenderer));
		
		if (meshRender == null)
		{
			if(Debug.isDebugBuild) Debug.LogError ("meshRender == null", this);
		}					
		else
			meshRender.enabled = turnedOn;
	} // Start
		
	
	public void TurnOn()
	{
		if(turnedOn == false)
		{
			turnedOn = true;
			meshRender.enabled = true;
		}
	} // TurnOn()
	
	
	public void TurnOff()
	{
		// Once Dead has run, TurnOff does nothing, since Dead has already hidden and reset the
		// object.
		if(turnedOn == true && isOwnerDead == false)
		{
			turnedOn = false;
			meshRender.enabled = false;
			
			CancelInvoke();
			
			transform.position = startPos;
			transform.rotation = startRot;

			curFrame = 0;
		}
	} // TurnOff()
	
	public void Dead() // must be called when the rockets owner is disabled
	{
		isOwnerDead = true;
		meshRender.enabled = false;
		
		CancelInvoke();
						
		transform.position = startPos;
		transform.rotation = startRot;
		
		curFrame = 0;
	} // Dead() 
	
	
	public void StartRocketExplosion(Vector3 pos, Quaternion rot, Vector3 forward)
	{
		Invoke("UpdateRocketExplosion", .001f);
		audio.Play();
		
		curFrame = 0;
	
		transform.position = pos;
		transform.right = forward;
		// The sprite's right axis is aimed along the shot direction, and it is placed 0.75 units
		// ahead of the hit point.
		transform.position = transform.position + (forward * .75f);
	} // StartRocketExplosion
	
	
	public void UpdateRocketExplosion()
	{
		if(curFrame < maxFrames)
		{
		Vector2 uvAnimationTile = new Vector2(1.0f/uvAnimationTileX, 1.0f/uvAnimationTileY);
	
		// Calculate current position in grid
		int u = curFrame % uvAnimationTileX;
		int v = curFrame / uvAnimationTileX;
			
		// Cells are read left to right starting from the top row. Example with a 4 by 4 grid:
		// frame 5 gives u 1, v 1, offset (0.25, 0.5) and scale (0.25, 0.25).
		Vector2 uvOffset = new Vector2(u * uvAnimationTile.x, 1.0f - uvAnimationTile.y - v*uvAnimationTile.y);
		
		
		renderer.material.SetTextureOffset("_MainTex", uvOffset);
        renderer.material.SetTextureScale("_MainTex", uvAnimationTile);
 		
		// Schedules itself again after frameDelay, so frames advance at that rate until maxFrames.
		Invoke("UpdateRocketExplosion", frameDelay);
		}
		else
		{
			transform.position = startPos;
			transform.rotation = startRot;
			
			curFrame = 0;
		}
		
		curFrame++;
	} // UpdateRocketExplosion
	
	
	public void Main() {}
}
