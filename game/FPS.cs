/*
 * In debug builds, shows on the GUIText the mean of per-frame rates over each updateInterval
 * window. dontDisplay blanks the text and stops updates, and release builds never change it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;


[Serializable]
[RequireComponent(typeof(GUIText))]
public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public bool dontDisplay = false;
	private float accum = 0f;
	private float frames = 0f;
	private float timeleft = 0f;

	public void Start()
	{
		if (Debug.isDebugBuild)
		{
			if (!GetComponent<GUIText>())
			{
				Debug.LogError("FramesPerSecond needs a GUIText component!");
				enabled = false;
				return;
			}
			timeleft = updateInterval;
		}
		if (dontDisplay)
			GetComponent<GUIText>().text = string.Empty;
	}
	
	public void Update()
	{
		if (dontDisplay)
			return;
		if (Debug.isDebugBuild)
		{
			timeleft -= Time.deltaTime;
			// Adding timeScale/deltaTime per frame averages the rates; for example, frames of 0.02
			// s and 0.04 s show 37.50.
			accum += Time.timeScale / Time.deltaTime;
			frames = (frames + 1);
			if (!(timeleft > 0.0))
			{
				GetComponent<GUIText>().text = string.Empty + (accum / frames).ToString("f2");
				timeleft = updateInterval;
				accum = 0f;
				frames = 0;
			}
		}
	}

}
