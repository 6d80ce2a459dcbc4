using UnityEngine;

/*
this is the "Objects" that holds text to display
*/
[System.Serializable]
public class myText : MonoBehaviour
{
	
	/// <summary>
	/// Each entry is one piece of text for something else to display.
	/// </summary>
	public string[] text;
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
