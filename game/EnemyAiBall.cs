using System;

/// <summary>
/// Hazard ball that patrols pathPoints in a loop while spinning, and deals 1 damage to any collider
/// entering its trigger.
/// </summary>
[System.Serializable]
public class EnemyAiBall : UnityEngine.MonoBehaviour
{
    public float speed;
    
	public float rotationSpeed;
	
	public float pickNextWaypointDistance;
	
	public float startDelay;
	
	public UnityEngine.GameObject[] pathPoints;
	
	private int curPoint;
	
	private float nextSearch;
	
	private UnityEngine.GameObject curWayPoint;
	
	private UnityEngine.CharacterController controller;
	
	private UnityEngine.Behaviour halohRender;
	
	private UnityEngine.Vector3 respawnPos;
	
	private Game game;
	
	private float startDelayTime;
	
	private UnityEngine.ParticleEmitter ballEffect;
	
	private UnityEngine.Component[] effectArray;
	
    public EnemyAiBall()
	{
		this.speed = 3f;
		this.rotationSpeed = 5;
		this.pickNextWaypointDistance = 2f;
		this.startDelay = 0.5f;
		this.curPoint = 0;
		this.nextSearch = 0f;
		this.startDelayTime = 0.5f;
	}
	
	public void Start()
	{
		this.game = ((Game)UnityEngine.GameObject.Find("Game").GetComponent(typeof(Game)));
		this.ballEffect = ((UnityEngine.ParticleEmitter)((UnityEngine.Component)this).gameObject.GetComponent(typeof(UnityEngine.ParticleEmitter)));
		// All emitters start off so the ball is invisible until LocalTurnOn.
		this.ballEffect.emit = false;
		this.effectArray = ((UnityEngine.Component[])((UnityEngine.Component)this).gameObject.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter)));
		UnityEngine.ParticleEmitter emitter;
		int i = 0;
		UnityEngine.Component[] effects = this.effectArray;
		for (i = 0; i < ((System.Array)effects).Length; ++i)
		{
			emitter = ((UnityEngine.ParticleEmitter)effects[i]);
			emitter.emit = false;
		}
		this.halohRender = ((UnityEngine.Behaviour)((UnityEngine.Component)this).gameObject.GetComponent("Halo"));
		if ((UnityEngine.Object)this.halohRender == (UnityEngine.Object)null)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogError("halohRender == null", (UnityEngine.Object)this);
			}
		}
		else
		{
			this.halohRender.enabled = false;
		}
		this.controller = ((UnityEngine.CharacterController)((UnityEngine.Component)this).GetComponent(typeof(UnityEngine.CharacterController)));
		if ((UnityEngine.Object)this.controller == (UnityEngine.Object)null)
		{
			UnityEngine.Debug.LogError("controller == null", (UnityEngine.Object)this);
		}
		EnemyAiBall self_ = this;
		UnityEngine.GameObject[] arrayLocal = this.pathPoints;
		// Requires pathPoints to hold at least one element.
		self_.curWayPoint = ((UnityEngine.GameObject)arrayLocal[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(arrayLocal, this.curPoint)]);
		this.respawnPos = ((UnityEngine.Transform)((UnityEngine.Component)this).transform).position;
	}
	
	public void Update()
	{
		EnemyAiBall self_ = this;
		if (this.startDelayTime > UnityEngine.Time.time)
		{
			return;
		}
		if (this.game.isEnemyPaused())
		{
			return;
		}
		// Switches to the next waypoint within pickNextWaypointDistance; the ball never rotates
		// toward it.
		if (UnityEngine.Vector3.Distance(((UnityEngine.GameObject)this.curWayPoint).transform.position, ((UnityEngine.Transform)((UnityEngine.Component)this).transform).position) < this.pickNextWaypointDistance)
		{
			self_.PickNextWaypoint();
		}
		self_.MoveTowards(((UnityEngine.GameObject)this.curWayPoint).transform.position);
	}
	
	public bool LocalTurnOn()
	{
		((UnityEngine.Transform)((UnityEngine.Component)this).transform).position = this.respawnPos;
		this.curPoint = 0;
		EnemyAiBall self_0 = this;
		UnityEngine.GameObject[] arrayLocal = this.pathPoints;
		self_0.curWayPoint = ((UnityEngine.GameObject)arrayLocal[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(arrayLocal, this.curPoint)]);
		// Throws if the Halo component was missing at Start, since halohRender is then null.
		this.halohRender.enabled = true;
		this.startDelayTime = UnityEngine.Time.time + this.startDelay;
		this.ballEffect.emit = true;
		UnityEngine.ParticleEmitter emitter;
		int i = 0;
		UnityEngine.Component[] effects = this.effectArray;
		for (i = 0; i < ((System.Array)effects).Length; ++i)
		{
			emitter = ((UnityEngine.ParticleEmitter)effects[i]);
			emitter.emit = true;
		}
		return true;
	}
	
	public void LocalTurnOff()
	{
		this.halohRender.enabled = false;
		this.ballEffect.emit = false;
		UnityEngine.ParticleEmitter emitter;
		int i = 0;
		UnityEngine.Component[] effects = this.effectArray;
		for (i = 0; i < ((System.Array)effects).Length; ++i)
		{
			emitter = ((UnityEngine.ParticleEmitter)effects[i]);
			emitter.emit = false;
		}
	}
	
	/// <summary>
	/// Heads straight for the waypoint at speed units per second, including vertically, since Move
	/// applies no gravity. The spin is purely visual: 5 degrees X and 10 degrees Z per frame, not
	/// scaled by time.
	/// </summary>
	public void MoveTowards(UnityEngine.Vector3 position)
	{
		UnityEngine.Vector3 dir = position - ((UnityEngine.Transform)((UnityEngine.Component)this).transform).position;
		((UnityEngine.Transform)((UnityEngine.Component)this).transform).eulerAngles = ((UnityEngine.Transform)((UnityEngine.Component)this).transform).eulerAngles + new UnityEngine.Vector3((float)5f, (float)0f, (float)10f);
		dir = dir.normalized * this.speed * UnityEngine.Time.deltaTime;
		this.controller.Move(dir);
	}
	
	/// <summary>
	/// DontRequireReceiver lets objects with no ApplyDamage handler, such as scenery, be touched
	/// without an error.
	/// </summary>
	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		other.SendMessage("ApplyDamage", (object)1, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
	
	public void resetPath()
	{
		this.curPoint = 0;
		EnemyAiBall self_ = this;
		UnityEngine.GameObject[] arrayLocal = this.pathPoints;
		self_.curWayPoint = ((UnityEngine.GameObject)arrayLocal[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(arrayLocal, this.curPoint)]);
	}
	
	public void PickNextWaypoint()
	{
		this.curPoint = this.curPoint + 1;
		// Wraps to the first point, so the patrol loops.
		if (!(this.curPoint < UnityScript.Lang.Extensions.get_length(this.pathPoints)))
		{
			this.curPoint = 0;
		}
		EnemyAiBall self_ = this;
		UnityEngine.GameObject[] arrayLocal = this.pathPoints;
		self_.curWayPoint = ((UnityEngine.GameObject)arrayLocal[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(arrayLocal, this.curPoint)]);
	}

	public void Main()
	{
	}
}
