using System;
using UnityEngine;

[Serializable]
public class GUItest : MonoBehaviour
{
	public Texture2D MenuTex;
	public Texture2D LoadingTex;
	private Game game;
	private bool loadStarted = false;
	
	public void Start()
	{
		guiTexture.texture = MenuTex;
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
	}
	
	public void Update()
	{
		// The loadStarted flag makes later clicks ignored so NextLevel is called once.
		if (UnityEngine.Input.GetMouseButtonDown(0) && !loadStarted) {
			guiTexture.texture = LoadingTex;
			loadStarted = true;
			// The short delay lets the loading texture draw before the level loads.
			Invoke("StartNextLevel", .25f);
		}
	}

	public void StartNextLevel()
	{
		game.NextLevel();
	}

}
