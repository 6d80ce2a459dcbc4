using UnityEngine;

/** 
This script is used for localization.
 */
[System.Serializable]
public class Localization : MonoBehaviour
{
	// Dialog from tutorial set also used by lasers
	public string[] 	tutorial;
	// Text for all the variations of computer yelling, used by forcesquare
	public string[] 	randomStr;
	public Texture[]    dialogHead;
	public Texture[]	randomDialogHead;
	// used by the titla card
	public string		levelTitleStr;
	public string		levelNumberStr;
	//All text used in the menus
	public string[]		menuText;

	//Constructor initializes important strings.
	public Localization() {
		// The level title and number start as placeholders until the inspector or other scripts
		// set them.
		levelTitleStr = "temp";
		levelNumberStr = "temp";
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
