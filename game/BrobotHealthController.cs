using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Health for the boss. Three accepted hits kill it. On death it opens the doors found under its
/// third ancestor and stops shooting in the enemies under its grandparent.
/// </summary>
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
		this.respawnPoint = ((UnityEngine.Transform)((UnityEngine.Component)this).transform).position;
		this.BossScript = ((Brobot)((UnityEngine.Component)this).gameObject.GetComponent(typeof(Brobot)));
		this.hitDelay = UnityEngine.Time.time;
		// Requires at least three parent levels above this object, otherwise transform.parent is
		// null here.
		this.enemyDoor = ((EnemyDoor[])new UnityScript.Lang.Array(((System.Collections.IEnumerable)((UnityEngine.Component)((UnityEngine.Component)this).transform.parent.parent.parent).gameObject.GetComponentsInChildren(typeof(EnemyDoor)))).ToBuiltin(typeof(EnemyDoor)));
	}
	
	public void ApplyDamage(int damage)
	{
		BrobotHealthController self_ = this;
		if (this.dead)
		{
			return;
		}
		// Hits arriving before the hit clip ends are ignored, so one contact cannot remove several
		// points.
		if (this.hitDelay < UnityEngine.Time.time)
		{
			this.hitDelay = ((UnityEngine.Animation)((UnityEngine.Component)this).animation)["hit"].length + UnityEngine.Time.time;
			this.hitPoints = this.hitPoints - 1;
			// Without a Brobot component, hit points still drop but no sound or hit reaction
			// plays.
			if ((UnityEngine.Object)this.BossScript != (UnityEngine.Object)null)
			{
				((UnityEngine.Component)this).audio.Play();
				this.BossScript.isHit();
			}
			if (this.hitPoints < 1)
			{
				self_.Kill();
			}
		}
	}
	
	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
	}
	
	public void Kill()
	{
		// dead guards against a second death even when Kill is called directly.
		UnityEngine.Vector3 position = ((UnityEngine.Component)((UnityEngine.Component)this).gameObject).transform.position;
		if (this.dead)
		{
			return;
		}
		this.dead = true;
		((UnityEngine.GameObject)((UnityEngine.Component)((UnityEngine.Component)((UnityEngine.Component)this).gameObject).transform.parent).gameObject).BroadcastMessage("Dead");
		// ExitLevel pauses enemies and starts the tutorial before the doors open and shooting
		// stops; without a Brobot component the doors open and shooting stops all the same.
		if ((UnityEngine.Object)this.BossScript != (UnityEngine.Object)null)
		{
			this.BossScript.ExitLevel();
		}
		if (this.enemyDoor != null)
		{
			int i = 0;
			while (i < ((System.Array)this.enemyDoor).Length)
			{
				this.enemyDoor[i].OpenDoor();
				i = i + 1;
			}
		}
		UnityEngine.Component[] healthControllers = ((UnityEngine.Component[])((UnityEngine.Component)((UnityEngine.Component)this).transform.parent.parent).gameObject.GetComponentsInChildren(typeof(EnemyHealthController)));
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(healthControllers); ++i)
		{
			// DontRequireReceiver lets objects without a StopShooting handler pass silently.
			healthControllers[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(healthControllers, i)].gameObject.BroadcastMessage("StopShooting", (object)null, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// A dead boss stays where it teleported; only a living one returns to its start and path.
	/// </summary>
	public void respawn()
	{
		if (!this.dead)
		{
			((UnityEngine.Transform)((UnityEngine.Component)this).transform).position = this.respawnPoint;
			if ((UnityEngine.Object)this.BossScript != (UnityEngine.Object)null)
			{
				this.BossScript.resetPath();
			}
		}
	}

	public void Main()
	{
	}
}
