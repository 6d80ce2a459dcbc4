/*
 * Draws a four-player HUD in which each panel shows a portrait, a life label to its right and the
 * selected weapon icon below it. Player 0 sits top-left, 3 bottom-left, 2 top-right and 1
 * bottom-right. SetLifeHud and SetWeapon only write the arrays that OnGUI reads on its next pass,
 * so each array needs at least four entries.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationMultiPlayer : MonoBehaviour
{
	public Texture[] frobotIcon;	//0-1-2-3 player number
	public Texture[] weaponIcons;
	public string[] lifeStr;
	
	
	public int[] selectedAltWeapon;

	public void OnGUI()
	{
		Rect portraitPos = new Rect( 16, 16, frobotIcon[0].width,
				frobotIcon[0].height);
		Rect lifePos = new Rect(portraitPos.x+portraitPos.width,
				portraitPos.y+32, 32, 24);
		Rect weaponIconPos = new Rect(portraitPos.x, portraitPos.y+portraitPos.height, 64,64);
		GUI.DrawTexture( portraitPos, frobotIcon[0] );
		GUI.Label(lifePos,lifeStr[0]);
		GUI.DrawTexture(weaponIconPos, weaponIcons[ selectedAltWeapon[0] ]);
		
		// Bottom panels subtract the portrait height, a 16 px margin and the 64 px weapon icon:
		// with a 600 px screen and a 64 px portrait, y = 456 and the icon ends at 584.
		portraitPos = new Rect( 16, Screen.height- frobotIcon[3].height - 16 -64, frobotIcon[3].width,
				frobotIcon[3].height);
		lifePos = new Rect(portraitPos.x+portraitPos.width,
				portraitPos.y+32, 32, 24);
		weaponIconPos = new Rect(portraitPos.x, portraitPos.y+portraitPos.height, 64,64);
		GUI.DrawTexture( portraitPos, frobotIcon[3] );
		GUI.Label(lifePos,lifeStr[3]);
		GUI.DrawTexture(weaponIconPos, weaponIcons[ selectedAltWeapon[3] ]);
		
		
		// With an 800 px screen and a 64 px portrait, x = 704, so the 32 px life label ends at the
		// right edge.
		portraitPos = new Rect( Screen.width- frobotIcon[2].width-32, 16, frobotIcon[2].width,
				frobotIcon[2].height);
		lifePos = new Rect(portraitPos.x+portraitPos.width,
				portraitPos.y+32, 32, 24);
		weaponIconPos = new Rect(portraitPos.x, portraitPos.y+portraitPos.height, 64,64);
		GUI.DrawTexture( portraitPos, frobotIcon[2] );
		GUI.Label(lifePos,lifeStr[2]);
		GUI.DrawTexture(weaponIconPos, weaponIcons[ selectedAltWeapon[2] ]);
		
		
		portraitPos = new Rect( Screen.width- frobotIcon[1].width-32, Screen.height- frobotIcon[1].height - 16 -64, frobotIcon[1].width,
				frobotIcon[1].height);
		lifePos = new Rect(portraitPos.x+portraitPos.width,
				portraitPos.y+32, 32, 24);
		weaponIconPos = new Rect(portraitPos.x, portraitPos.y+portraitPos.height, 64,64);
		GUI.DrawTexture( portraitPos, frobotIcon[1] );
		GUI.Label(lifePos,lifeStr[1]);
		GUI.DrawTexture(weaponIconPos, weaponIcons[ selectedAltWeapon[1] ]);

	}
	public void SetLifeHud(int player,int value)
	{
		lifeStr[player]="x "+value;
	}
	public void SetWeapon(int player,int value)
	{
		// OnGUI uses this value as an index into weaponIcons, so it must be within that array.
		selectedAltWeapon[player]=value;
	}
}
