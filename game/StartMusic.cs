using UnityEngine;
using System.Collections;
/****************************************************************************
  Starts the music the end of the first frame so that it 
  is not choppy. */ 
[System.Serializable]
public class StartMusic : MonoBehaviour
{
	
	// Use this for initialization
	public IEnumerator Start ()
	{
		//Wait for one frame
		yield return new WaitForEndOfFrame();
		
		//Play music
		audio.Play();
	}

	public void Main (){ } //needed to make UnityScript treat these as "classes"
}
