using UnityEngine;
using System.Collections;

public class machineTrigger1 : MonoBehaviour {

//----------------------------------------------------
//	PLATFORM MACHINE TRIGGER
//	For platform Machine 1
//	Starts the platforms moving up and down, when the player is standing on them
//----------------------------------------------------

	public GameObject room; //the room which contains the 'HingeTriggerRoom' script - located on the gate
	public float stopDelay = 0.0f; //how long the machine will take to stop
	
	public float hingeVelocity1 = 40f, hingeForce1 = 1000f;//the spin speed and force being passed
	
	//special tags that are ignored
	public string nonAgent1 = "Projectile";
	public string nonAgent2 = "Particle";
	public string nonAgent3 = "Debris";
	public string nonAgent4 = "Untagged";
	
	private HingeTriggerRoom hinge;
	/// <summary>
	/// Counts agents inside so the machine stops only when the last one leaves, not on every exit.
	/// </summary>
	private int counter = 0; // the number of objects 'in' the trigger area
	
	void Start () { hinge = (HingeTriggerRoom)room.GetComponent(typeof(HingeTriggerRoom)); }
	
	// works out which objects should be counted
	void OnTriggerEnter(Collider other) {
		// Ignored tags neither increment the counter nor start the machine.
		if(other.CompareTag(nonAgent1) || other.CompareTag(nonAgent2) || other.CompareTag(nonAgent3) || other.CompareTag(nonAgent4)){ return; }
		
		counter +=1;
		// Restarts the machine on every counted entry, passing this trigger's speed and force.
		hinge.startMachine(hingeVelocity1,hingeForce1);
	
	}
	
	// invokes the stopMachine, with a delay (if desired)
	IEnumerator OnTriggerExit(Collider other) {
		if(other.CompareTag(nonAgent1) || other.CompareTag(nonAgent2) || other.CompareTag(nonAgent3) || other.CompareTag(nonAgent4)){ 
			Debug.Log("*hit transparent thing*");
			yield return new WaitForSeconds(0);
		}
		else{	
			counter -=1;
			// Clamped to zero so exits from objects that entered before Start cannot drive the
			// count negative.
			if (counter <=0) {
				counter =0;
				// The stop waits for stopDelay; an agent entering during the delay keeps the
				// machine running.
				yield return new WaitForSeconds(stopDelay);
				if (counter > 0) yield break;
				hinge.stopMachine();
				Debug.Log("*should cause stop*");
			}
		}
	}
}
