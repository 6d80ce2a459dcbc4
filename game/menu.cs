using UnityEngine;

[System.Serializable]
public class menu : MonoBehaviour {
	
	
	/// <summary>
	/// The empty Update keeps the component with its MonoBehaviour callbacks.
	/// </summary>
	public void  Update (){
		
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
