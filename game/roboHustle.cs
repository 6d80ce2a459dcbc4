using UnityEngine;

/// <summary>
/// Moves a particle effect to a position and stops it after the effect's length.
/// </summary>
public class roboHustle : MonoBehaviour {
	public bool turnedOn = true;		//start on
	private particleEffectManager particleManager;
	private Vector3 startPos;
	private bool isOwnerDead = false;

	public void Start () {
		this.startPos = this.transform.position;
		this.particleManager = (particleEffectManager)this.GetComponent(typeof(particleEffectManager));
	}
	
	public void StartEffect(Vector3 pos){
		this.transform.position = pos;
		particleManager.StartEffect();	
		// The scheduled stop uses the manager's own effect length; an earlier run's pending stop is
		// cancelled so it doesn't end this one.
		CancelInvoke("StopEffect");
		Invoke("StopEffect", particleManager.EffectLength());		
	}
		
	public void StopEffect(){
		CancelInvoke("StopEffect");		
		this.particleManager.EndEffect();
	}
	
	/// <summary>
	/// Once the owner is dead TurnOn has no effect.
	/// </summary>
	public void Dead(){
		this.isOwnerDead = true;
	}

	public void TurnOn(){
		if(!this.turnedOn && !this.isOwnerDead){
			this.turnedOn = true;
		}
	}
	
	public void TurnOff(){
		if(this.turnedOn){
			this.turnedOn = false;
			CancelInvoke("StopEffect");
			this.particleManager.EndEffect();
		}
	}
}
