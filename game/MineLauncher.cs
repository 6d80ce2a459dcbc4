using UnityEngine;

[System.Serializable]
public class MineLauncher : MonoBehaviour {
	
    public float reloadTime = 0.5f;
	public Mine[] mineArray;

	
	private int curMine = 0;
	private Mine[] mineScript;
	private bool mineFound = false;
	
	/// <summary>
	/// Negative so the first FireAlt passes the reload check.
	/// </summary>
	private float lastShot = -10;

	public void Start () {
		
		mineScript = new Mine[mineArray.Length];
		for(var i = 0; i < mineArray.Length; i++)
			mineScript[i] = (Mine) mineArray[i].GetComponent(typeof(Mine));
	}

    public void FireAlt () {
    	//Reset that we found a mine to use
		mineFound = false;

		//You can only shoot it every reloadTime seconds
		if(Time.time > (reloadTime + lastShot)){
			curMine = 0;
			//Look through all the mines, to see if there are any ready to explode
			while(curMine < mineArray.Length){
				//if the mine is ready to explode, remote activate it
				if(mineScript[curMine].isReadyToExplode()){
					mineScript[curMine].Explode();

				//if it is exploding, that means it is not in use
				//we can now use this mine
				}else if (mineScript[curMine].isExploding()){
					mineFound = true;
					break;
				}

				curMine += 1;
			}

			if(!mineFound){
				// Every mine is busy and lastShot is unchanged, so the next press tries again.
				return;
			}

			// The launcher's grandparent is the player and is used as both owner and drop point.
			mineScript[curMine].setOwner(transform.parent.parent.gameObject);
			mineScript[curMine].FireMine(transform.parent.parent.position, Quaternion.identity);

			lastShot = Time.time;
		}
    }
	
	//Kills all the mines if the player switches weapons
	public void SwitchWeapon () {
		curMine = 0;
		//Kills all the mines
		while(curMine < mineArray.Length){
			// Idle mines are skipped. Mine.SwitchWeapon makes a live mine explode.
			if(!mineScript[curMine].isExploding()){
				mineScript[curMine].SwitchWeapon();
			}

			curMine += 1;
		}
    }
}
