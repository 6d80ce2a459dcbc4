/*
 * Groups the doorPuzzle switches under this object so that a press on any one updates
 * triggerCount, and keepOpen, on all of them.
 */
using UnityEngine;

[System.Serializable]

public class doorPuzzleCount : MonoBehaviour {
	
	private doorPuzzle[] switches;
	private doorPuzzle doorTrig;
	
	public void Start() {
		
		// The search includes this object itself; switches is filled only here, so increment,
		// decrement and keepOpen depend on Start having run.
		Component[] components = GetComponentsInChildren(typeof(doorPuzzle));
		
		if (components == null)
			Debug.LogError("components == null",this);
		else
			switches = (doorPuzzle[])(new UnityScript.Lang.Array(components)).ToBuiltin(typeof(doorPuzzle));
	}
	
	public void increment() {
		foreach(doorPuzzle trigger in switches)
			trigger.triggerIncrement();
	}
	
	public void decrement() {
		foreach(doorPuzzle trigger in switches)
			trigger.triggerDecrement();
	}

	public void keepOpen() {
		foreach(doorPuzzle trigger in switches)
			trigger.keepOpen();
	}
}
