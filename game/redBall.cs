/*
 * Shows a ball that grows by growAmount and turns by rotateAmount degrees about world Y every
 * frameDelay, then hides itself and resets its scale. StartEffect and EndEffect are its entry
 * points; Start only hides it and fixes the starting scale.
 */
using UnityEngine;

[System.Serializable]
public class redBall : MonoBehaviour
{	
	public int maxFrames = 11;
	public float frameDelay = 0.033f;
	public float growAmount = 0.5f;
	public float rotateAmount = 35;

	private float NextFrame = 0;
	private int curFrame = 0;
	private Vector3 startScale;
	private MeshRenderer meshRender;
	private particleEffectManager particleManager;
	private AnimatedTexture animatedTex;
	
	public void Start()
	{
		// Every run starts from this fixed half-size scale, not the scale set on the object.
		startScale = new Vector3(0.5f, 0.5f, 0.5f);
		animatedTex = (AnimatedTexture)GetComponentInChildren(typeof(AnimatedTexture));
		if (animatedTex == null)
		{
			if (Debug.isDebugBuild) Debug.LogError("animatedTex == null", this);
		}
		else
			animatedTex.enable = false;
		meshRender = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
		if (meshRender == null)
		{
			if (Debug.isDebugBuild) Debug.LogError("meshRender == null", this);
		}
		else 
			meshRender.enabled = false;
	}
	
	public void StartEffect()
	{
		animatedTex.enable = true;
		meshRender.enabled = true;
		NextFrame = 0;
		curFrame = 0;
		transform.localScale = startScale;
		Invoke("UpdateEffect", 0.033f);
	}
	
	public void EndEffect()
	{		
		animatedTex.enable = false;
		meshRender.enabled = false;		
		NextFrame = 0;
		curFrame = 0;
		transform.localScale = startScale;
		CancelInvoke("UpdateEffect");
	}
	
	/// <summary>
	/// Each step reschedules itself frameDelay later, when NextFrame is reached.
	/// </summary>
	public void UpdateEffect()
	{				
		// A call before NextFrame does nothing and does not reschedule.
		if (Time.time >= NextFrame)
		{		
			curFrame++;
			
			// curFrame counts from 1 here, so maxFrames 11 gives 10 growth steps: at default
			// values the scale goes from 0.5 to 5.5 before EndEffect.
			if (curFrame < maxFrames)
			{
				NextFrame = Time.time + frameDelay;					
				Vector3 scale = transform.localScale;
				scale.x = scale.x + growAmount;
				scale.y = scale.y + growAmount;
				scale.z = scale.z + growAmount;
				transform.localScale = scale;
				transform.Rotate(0, rotateAmount, 0, Space.World);
				Invoke("UpdateEffect", frameDelay);
			}
			else EndEffect();
		}
	}
}
