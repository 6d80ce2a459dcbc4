/*
 * A door that opens only after a set number of OpenDoor calls, one for each counted enemy, Brobot
 * or Lock under the same parent. Once that total is reached, openDoorUpdate reschedules itself
 * every 0.017 s and slides each panel by doorDistance until both panels stop.
 */
using UnityEngine;

public class EnemyDoor : MonoBehaviour {
 
    public bool particlesOn = false;
    
	public GameObject activatedParticle;
    
    public GameObject particleEffect;
	
	public Vector3 doorDistance;
	
	public Vector3 doorL;
	
	public Vector3 doorR;
	
	public float doorSpeed = 1.0f;
	
	public AudioClip doorSound;
	
	private GameObject trigObjPositive;
	
	private GameObject trigObjNegative;
	
	private int triggerCount = 0;
   
	private int requisiteTriggers = 1;

	SuperUberMoveScript moveScript;


	public void Start () {
        int i = 0;        
 
        //get the number of enemies
        Component[] enemies = this.transform.parent.gameObject.GetComponentsInChildren(typeof (EnemyHealthController));
        for(i = 0; i < enemies.Length; i++){
            EnemyHealthController healthScript = (EnemyHealthController) enemies[i].GetComponent(typeof(EnemyHealthController));
            if(!healthScript.isInvincible || (healthScript.isInvincible && healthScript.isKilledByMissle)){
                this.requisiteTriggers++;
            }
        }
        
        //get bbots
        enemies = this.transform.parent.gameObject.GetComponentsInChildren(typeof (BrobotHealthController));
        for(i = 0; i < enemies.Length; i++){                        
            this.requisiteTriggers++;   
        }
		
		//get locks
        enemies = this.transform.parent.gameObject.GetComponentsInChildren(typeof (Lock));
        for(i = 0; i < enemies.Length; i++){                        
            this.requisiteTriggers++;   
        }
        
        // This undoes the starting 1 when anything was counted. With 3 enemies and 1 lock, 1 + 4 =
        // 5 becomes 4; with none, the count stays 1, so the first OpenDoor call opens the door.
        if(requisiteTriggers > 1){
            this.requisiteTriggers--;
        }
        
        enemies = null;
		
        //set the override trigger positions
        Transform trigTransform = this.transform.Find("DoorObj/TrigObjPos");
        if(trigTransform == null){
            Debug.Log("TrigObjPos obj not found, but it can be ok", this); 
        }        
		else{
            this.trigObjPositive = trigTransform.gameObject;
            this.doorL = trigObjPositive.transform.position;
        }
        
        trigTransform = this.transform.Find("DoorObj/TrigObjNeg");
        if(trigTransform == null){
            Debug.Log("TrigObjNeg obj not found, but it can be ok", this);        
        }        
		else{
            this.trigObjNegative = trigTransform.gameObject;
            this.doorR = trigObjNegative.transform.position;
        }  
        
        trigTransform = null;
		
		moveScript = new SuperUberMoveScript();
	}
	
	public void OpenDoor () {	
		bool particleOverrideOn = true;
		this.triggerCount++;
		// Because this is an exact equality, the door opens once, and calls past the total don't
		// restart it.
		if(this.triggerCount == this.requisiteTriggers){
			if(particlesOn == particleOverrideOn){
				this.particleEffect = (GameObject)Instantiate(activatedParticle, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
				this.particleEffect.transform.parent = this.transform;
            }			
			
			moveScript.ResetTime();			
			Invoke("openDoorUpdate", .017f);
			audio.PlayOneShot(this.doorSound);
		}
		
	}
	
		//// Move to a position over time
  	public void openDoorUpdate() {
		bool moving = false;
		if(trigObjPositive != null){
			// The positive panel moves toward -doorDistance and the negative panel toward
			// +doorDistance. A false result from MoveUpdate counts as not yet arrived and keeps
			// the loop going.
			if(!moveScript.MoveUpdate(trigObjPositive.transform, doorL, doorL - doorDistance, doorSpeed)){
				moving = true;
			}
		}
		if(trigObjNegative != null){
			if(!moveScript.MoveUpdate(trigObjNegative.transform, doorR, doorR + doorDistance, doorSpeed)){
				moving = true;
			}
		}
		
		if(moving){		
			Invoke("openDoorUpdate", 0.017f);
		}   
	}
}
