/*
 * Tracks the boss's hit points, taking at most one point per hit-animation length, and tells its
 * Brobot to play the hit reaction. When hit points run out, Kill marks the boss dead, broadcasts
 * Dead, starts the boss exit, opens the EnemyDoor components found at Start and tells enemy health
 * controllers to stop shooting. respawn returns a living boss to its start position and path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class BrobotHealthController : UnityEngine.MonoBehaviour
{
    public bool dead;
    
	public int hitPoints;
	
	private UnityEngine.Vector3 respawnPoint;
	
	private float hitDelay;
	
	private Brobot BossScript;
	
	private EnemyDoor[] enemyDoor;
	
    public BrobotHealthController()
	{
		this.dead = false;
		this.hitPoints = 3;
	}
	
	public void Start()
	{
		this.respawnPoint = this.transform.position;
		this.BossScript = ((Brobot)this.gameObject.GetComponent(typeof(Brobot)));
		this.hitDelay = UnityEngine.Time.time;
		// Needs three levels of parents; doors are collected from the great-grandparent down.
		this.enemyDoor = (EnemyDoor[])new UnityScript.Lang.Array(this.transform.parent.parent.parent.gameObject.GetComponentsInChildren(typeof(EnemyDoor))).ToBuiltin(typeof(EnemyDoor));
	}
	
	public void ApplyDamage(int damage)
	{
		if (this.dead)
		{
			return;
		}
		// The damage argument is ignored: each accepted hit takes one point, so the default 3 hit
		// points need three hits spaced by the hit clip's length.
		if (this.hitDelay < UnityEngine.Time.time)
		{
			this.hitDelay = this.animation["hit"].length + UnityEngine.Time.time;
			this.hitPoints = this.hitPoints - 1;
			if (this.BossScript != null)
			{
				this.audio.Play();
				this.BossScript.isHit();
			}
			if (this.hitPoints < 1)
			{
				this.Kill();
			}
		}
	}
	
	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
	}
	
	public void Kill()
	{
		UnityEngine.Vector3 position = this.transform.position;
		// The dead flag makes later Kill calls return at once.
		if (this.dead)
		{
			return;
		}
		this.dead = true;
		this.transform.parent.gameObject.BroadcastMessage("Dead");
		// ExitLevel pauses enemies and starts the tutorial before the doors open and shooting
		// stops; without a Brobot component the doors open and shooting stops all the same.
		if (this.BossScript != null)
		{
			this.BossScript.ExitLevel();
		}
		if (this.enemyDoor != null)
		{
			int i = 0;
			while (i < this.enemyDoor.Length)
			{
				this.enemyDoor[i].OpenDoor();
				i = i + 1;
			}
		}
		// Searches from the grandparent; DontRequireReceiver lets objects without StopShooting
		// pass silently.
		UnityEngine.Component[] healthControllers = this.transform.parent.parent.gameObject.GetComponentsInChildren(typeof(EnemyHealthController));
		for (int i = 0; i < healthControllers.Length; ++i)
		{
			healthControllers[RuntimeServices.NormalizeArrayIndex(healthControllers, i)].gameObject.BroadcastMessage("StopShooting", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void respawn()
	{
		// A dead boss stays where it is.
		if (!this.dead)
		{
			this.transform.position = this.respawnPoint;
			if (this.BossScript != null)
			{
				this.BossScript.resetPath();
			}
		}
	}

	public void Main()
	{
	}
}
