using UnityEngine;
using System.Collections;

/// <summary>
/// Takes the first object named KeyObject that touches it, then opens every EnemyDoor under the
/// same parent.
/// </summary>
public class Lock : MonoBehaviour {
	
	private GameObject key;

 	//this way, we can just turn on all doors, even specific levels
 	private EnemyDoor[] enemyDoor;
	

	public void Start () {
		 enemyDoor = this.transform.parent.gameObject.GetComponentsInChildren<EnemyDoor>();
	}

	public IEnumerator OnCollisionEnter(Collision collision) {	
		// Once a key is held, later collisions are ignored.
		if(this.key == null){
			if(collision.gameObject.name == "KeyObject"){		
			
				this.key = collision.gameObject;			
				Animation anim;
		
				//setup the key
				this.key.collider.isTrigger = true;
				this.key.rigidbody.freezeRotation = true;
				this.key.rigidbody.useGravity = false;
				this.key.rigidbody.velocity = Vector3.zero;
				this.key.transform.position = this.transform.position;

				//start the key animation
				anim = (Animation)this.key.GetComponentInChildren(typeof (Animation));  
				anim.Play();
				
				//remove this part of the key prest for replay
				this.key.layer = 0;
				this.key.tag = "Untagged";
				// The doors open only after the key animation finishes.
				yield return new WaitForSeconds(anim.clip.length);	  
			
				//open all the doors
				if(enemyDoor != null){
					foreach(EnemyDoor door in this.enemyDoor){
						door.OpenDoor();
					}			
				}
	  		}
		}		
	}
}
