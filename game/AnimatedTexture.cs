/*
 * Plays a sprite-sheet animation by stepping the main texture's offset through a grid of tiles
 * while enabled; the texture is scaled to show one tile.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimatedTexture : MonoBehaviour {
	public bool enable = false;
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;
	public float framesPerSecond = 10.0f;
	
	private Vector2 size;
	private float curTime = 0;
    public void Start () {
		 size = new Vector2 (1.0f /uvAnimationTileX, 1.0f / uvAnimationTileY);

	}
	
	public void Update ()
	{
		if(!enable)
		{	
			curTime = 0;
			return;
		}
		
		curTime += Time.deltaTime * framesPerSecond;
		
		float index = curTime;
		index = index % (uvAnimationTileX * uvAnimationTileY);
		
		int u = (int)(index % uvAnimationTileX);
		int v = (int)(index / uvAnimationTileX);
		
		// Rows count down from the top. With a 4 by 4 grid, tile row v = 1 gives a y offset of 1 -
		// 0.25 - 0.25 = 0.5.
		Vector2 offset = new Vector2 (u * size.x, 1.0f - size.y - v * size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", size);
	}
}
