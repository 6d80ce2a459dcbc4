using UnityEngine;

/* old keymover script controls movement of rotating switches.
although the name is deceiving, this is used only to control
movement of a key.
*/
[System.Serializable]
public class Moveable : MonoBehaviour
{
	
	/// <summary>
	/// The empty Update keeps the component attachable.
	/// </summary>
	public void  Update (){
		
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
