/*
 * An enemy ball that moves at constant speed around a looping list of waypoints, spinning as it
 * goes and sending one point of damage to anything entering its trigger. Start turns off its
 * particle emitters and Halo so it stays dark until LocalTurnOn resets it to its start position
 * and path, turns the effects on and sets a start delay; LocalTurnOff turns the effects off again.
 * Update waits out the delay and the Game's enemy pause, then steps toward the current waypoint,
 * with no turning toward the player and no shooting.
 */
using System;
using Boo.Lang.Runtime;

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
	
	private UnityEngine.Behaviour haloRender;
	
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
		// GetComponentsInChildren also returns the object's own emitter, so ballEffect is in
		// effectArray too.
		this.ballEffect = ((UnityEngine.ParticleEmitter)this.gameObject.GetComponent(typeof(UnityEngine.ParticleEmitter)));
		this.ballEffect.emit = false;
		this.effectArray = this.gameObject.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter));
		UnityEngine.ParticleEmitter emitter;
		for (int i = 0; i < this.effectArray.Length; i++)
		{
			emitter = (UnityEngine.ParticleEmitter)this.effectArray[i];
			emitter.emit = false;
		}
		// Halo is looked up by name and used only through Behaviour.enabled.
		this.haloRender = ((UnityEngine.Behaviour)this.gameObject.GetComponent("Halo"));
		if (this.haloRender == null)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogError("haloRender == null", this);
			}
		}
		else
		{
			this.haloRender.enabled = false;
		}
		this.controller = ((UnityEngine.CharacterController)this.GetComponent(typeof(UnityEngine.CharacterController)));
		if (this.controller == null)
		{
			UnityEngine.Debug.LogError("controller == null", this);
		}
		// pathPoints needs at least one entry or this lookup throws.
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
		this.respawnPos = this.transform.position;
	}
	
	public void Update()
	{
		if (this.startDelayTime > UnityEngine.Time.time)
		{
			return;
		}
		if (this.game.isEnemyPaused())
		{
			return;
		}
		// Within pickNextWaypointDistance, by default 2 units, the next waypoint is chosen.
		if (UnityEngine.Vector3.Distance(this.curWayPoint.transform.position, this.transform.position) < this.pickNextWaypointDistance)
		{
			this.PickNextWaypoint();
		}
		this.MoveTowards(this.curWayPoint.transform.position);
	}
	
	public bool LocalTurnOn()
	{
		this.transform.position = this.respawnPos;
		this.curPoint = 0;
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
		// Throws if the Halo component was missing at Start, since haloRender is then null.
		this.haloRender.enabled = true;
		// Update stays idle for startDelay seconds after turning on.
		this.startDelayTime = UnityEngine.Time.time + this.startDelay;
		this.ballEffect.emit = true;
		UnityEngine.ParticleEmitter emitter;
		for (int i = 0; i < this.effectArray.Length; i++)
		{
			emitter = (UnityEngine.ParticleEmitter)this.effectArray[i];
			emitter.emit = true;
		}
		return true;
	}
	
	public void LocalTurnOff()
	{
		this.haloRender.enabled = false;
		this.ballEffect.emit = false;
		UnityEngine.ParticleEmitter emitter;
		for (int i = 0; i < this.effectArray.Length; i++)
		{
			emitter = (UnityEngine.ParticleEmitter)this.effectArray[i];
			emitter.emit = false;
		}
	}
	
	public void MoveTowards(UnityEngine.Vector3 position)
	{
		UnityEngine.Vector3 dir = position - this.transform.position;
		// Adds 5 degrees on x and 10 on z every frame, so the spin depends on frame rate; dir was
		// taken before this, so the spin does not change the path.
		this.transform.eulerAngles = this.transform.eulerAngles + new UnityEngine.Vector3(5f, 0f, 10f);
		// A world-space step, not flattened, so heights between waypoints are followed. Example:
		// speed 3 at deltaTime 0.02 moves 0.06 units. Move applies no gravity.
		dir = dir.normalized * this.speed * UnityEngine.Time.deltaTime;
		this.controller.Move(dir);
	}
	
	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		// Sends 1 to any collider entering the trigger; without DontRequireReceiver, objects
		// lacking ApplyDamage would log an error.
		other.SendMessage("ApplyDamage", 1, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
	
	public void resetPath()
	{
		this.curPoint = 0;
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
	}
	
	public void PickNextWaypoint()
	{
		// Wraps to the first point after the last, so the path loops.
		this.curPoint = this.curPoint + 1;
		if (!(this.curPoint < this.pathPoints.Length))
		{
			this.curPoint = 0;
		}
		this.curWayPoint = this.pathPoints[RuntimeServices.NormalizeArrayIndex(this.pathPoints, this.curPoint)];
	}

	public void Main()
	{
	}
}
