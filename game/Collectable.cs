/*
 * When a Player-tagged collider enters this trigger, records the current level's pickup and saves
 * it if SaveGameData was found, then moves the object away.
 */
using UnityEngine;

[System.Serializable]
public class Collectable : MonoBehaviour {

	private SaveData saveData;
	public void Start () {
		GameObject saveDataObject = GameObject.Find ("SaveGameData");
		if(saveDataObject)
			saveData = saveDataObject.GetComponent<SaveData>();	
	}

	public void OnTriggerEnter (Collider collision){
		print("OnTriggerEnter");
		if(collision.gameObject.tag == "Player"){
			print ("collision.gameObject.tag == Player");
			if(saveData)
			{
				print("saveData");
				SaveData.SetHairpick(SaveData.GetLoadLevel());
				saveData.SaveState();
			}
			Vector3 pos = transform.position;
			// Lowers the object 100 units instead of destroying it.
			pos.y = pos.y - 100;
			transform.position = pos;
		}
	}
}
