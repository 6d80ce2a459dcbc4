using System;
using UnityEngine;

[System.Serializable]
public class SentryGun : MonoBehaviour
{
	public float attackRange = 30;
	public float shootAngleDistance = 10;
  	public Transform target; // Transform to find. Will default to the player.
  
	
	public void Start()
	{
		// Try to find the player if target is not defined in the inspector.
		if (target == null
			&& GameObject.FindWithTag("Player"))
	      target = GameObject.FindWithTag("Player").transform;            
	}
	
	public void Update() 
	{
	    if (target == null) return;  // If we can't find it, do nothing.
		
		if(CanSeeTarget() == false) return;
		
	    // Calculate the necessary rotation to point at the target.
	    Vector3 look = target.position;
			
	    // Eases toward the target, about twice the frame time as the blend factor per frame.
	    Quaternion rotation = Quaternion.LookRotation(look - transform.position, Vector3.up);
	    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2.0f);
	    
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Vector3 targetRelativePos =  target.position - transform.position;
		
		// if the angle is small enough shoot the player
		if(Vector3.Angle(forward, targetRelativePos) < shootAngleDistance)
			SendMessage("Fire"); 		
		
	} // Update()
	
	public bool CanSeeTarget()
	{
		if(Vector3.Distance(transform.position, target.position) > attackRange)
			return false;
		
   		RaycastHit hit;
		
        // Visible only when the first thing on the line is the target itself; anything in between
        // blocks it.
        if (Physics.Linecast (transform.position, target.position, out hit)) 
            return (hit.transform == target);
	    
	    return false;
	} // CanSeeTarget
	
	public void Main() {}
}
