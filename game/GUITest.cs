using System;
using UnityEngine;

[Serializable]
public class GUItest : MonoBehaviour
{
	public Texture2D MenuTex;
	public Texture2D LoadingTex;
	private Game game;
	private bool test = false;
	
	public void Start()
	{
		guiTexture.texture = MenuTex;
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
	}
	
	public void Update()
	{
		// The test flag makes later clicks ignored so NextLevel is called once.
		if (UnityEngine.Input.GetMouseButtonDown(0) && !test) {
			guiTexture.texture = LoadingTex;
			test = true;
			// The short delay lets the loading texture draw before the level loads.
			Invoke("StartNextLevel", .25f);
		}
	}

	public void StartNextLevel()
	{
		game.NextLevel();
	}

}
