/*
 * Collects every doorScript on this object and its children at Start. It then forwards increment,
 * decrement and keepOpen calls to each of them in turn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class doorOpenCount : MonoBehaviour{
	
	private doorScript[] doorScripts;
	private doorScript doorTrig;
	
	public void  Start (){
		Component[] components = GetComponentsInChildren(typeof(doorScript));
		
		if (components == null)
			Debug.LogError("components == null", this);
		else
		{
			// Turns the Component[] result into a typed doorScript[] through the UnityScript Array
			// helper.
			UnityScript.Lang.Array componentArray = new UnityScript.Lang.Array(components);
			doorScripts = (doorScript[])componentArray.ToBuiltin(typeof(doorScript));
		}
	}
	
	public void  increment (){
		// If Start failed, doorScripts is null and these loops throw.
		foreach( doorScript doorTrig  in  doorScripts ){
		    doorTrig.triggerIncrement();
		}
	}
	
	public void  decrement (){
		foreach( doorScript doorTrig  in  doorScripts ){
		    doorTrig.triggerDecrement();
		}
	}
	
	public void  keepOpen (){
		foreach( doorScript doorTrig  in  doorScripts ){
		    doorTrig.keepOpen();
		}
	}
}
