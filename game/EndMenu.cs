/*
 * Returns to scene index 0 fifteen seconds after this component starts.
 */
using System;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class EndMenu : MonoBehaviour
{
	public void Start()
	{
		Invoke("LoadLevel", 15);
	}

	public void LoadLevel()
	{
		Application.LoadLevel(0);
	}
}
