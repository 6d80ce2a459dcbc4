/*
 * Start stops the animation and the emitters. TurnOn and TurnOff play or stop the animation and
 * switch every listed ParticleEmitter, acting only when turnedOn changes.
 */
using UnityEngine;

public class FunkInhibitor : MonoBehaviour {
public ParticleEmitter[] effects;
public bool turnedOn = false;

public void Start () {
	this.animation.Stop();
	for(int i = 0; i < effects.Length; i++){
		this.effects[i].emit = false;
	}
}

public void TurnOn () {
	if(!turnedOn){
		this.turnedOn = true;
		this.animation.Play();
		for(int i = 0; i < effects.Length; i++){
			this.effects[i].emit = true;
		}
	}
}

public void TurnOff () {
	if(turnedOn){
		this.turnedOn = false;
		this.animation.Stop();
		for(int i = 0; i < effects.Length; i++){
			this.effects[i].emit = false;
		}
	}
}
}
