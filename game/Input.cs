using UnityEngine;

/*
this class was intended to give us input that overrided the typical
Input.GetAxis commands that come standard with unity. This class is
compatible, but doesn't really do anything.
*/
[System.Serializable]
public class Input : MonoBehaviour
{
	/// <summary>
	/// The empty Update keeps the component attachable. Its name hides UnityEngine.Input, so other
	/// scripts must use the full name.
	/// </summary>
	public void  Update (){
		
	}
	
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
