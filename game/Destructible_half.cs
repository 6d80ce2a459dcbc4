/*
 * Any damage of 1 or more destroys this object through Kill. Kill starts the explosion at this
 * object's position and then lifts the object to y = 25 instead of destroying it.
 */
using UnityEngine;

public class Destructible_half : MonoBehaviour {

	public GameObject Explode;
	public Vector3 Position;
	breakableWallExplosion ExplodeScript;

	public void Start()
	{		
		this.ExplodeScript = (breakableWallExplosion)Explode.GetComponent(typeof (breakableWallExplosion));
	}
	
	// Call this function to damage an object by the following amount
	public void ApplyDamage(int damage){	
		if(damage < 1){return;}
		Kill();
	}
	

	public void Kill(){		
		// As a sibling, the explosion does not follow this object when it is moved up.
		this.Explode.transform.parent = this.transform.parent;
		this.ExplodeScript.StartExplosion(this.transform.position);
		Vector3 pos = this.transform.position;
		pos.y = 25;
		this.transform.position = pos;
	}
	
}
