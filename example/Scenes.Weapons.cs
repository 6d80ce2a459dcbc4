using System.Linq;
using UnityEngine;

/// <summary>
/// The player's alt weapons: missiles (AltRocketLauncher), remote mines (MineLauncher), grenades
/// (GrenadeLauncher) and the shield (ShieldLauncher), with their pooled ammo parked below the floor.
/// </summary>
public static partial class Scenes
{
	/// <summary>Builds the alt weapons under the player's Weapons node and returns them in slot order (keys 1-4):
	/// the missiles (or with guided the guided jive launcher), mines, grenades, shield. Both rocket launchers are
	/// built, as CeaseFireScript and ReturnFireScript find them by their tags "MissileLauncher" and "Guided".
	/// The player goes under a parent tagged "PrefabPlayer" beside its ammo, which looks there for its move
	/// controller; the ammo does not collide with the player (a layer setting in the engine).</summary>
	public static GameObject[] AltWeapons(GameObject frobot, Transform weapons, bool guided = false)
	{
		GameObject prefab = Obj("PrefabPlayer", null, frobot.transform.position);
		prefab.tag = "PrefabPlayer";
		frobot.transform.parent = prefab.transform;
		weapons.Find("RocketLauncher").gameObject.tag = "Gun";
		Collider body = frobot.collider;
		Vector3 park = frobot.transform.position + new Vector3(0, -50, 0);

		GameObject missiles = Obj("AltRocketLauncher", weapons);
		missiles.tag = "MissileLauncher";
		Emitter("missileFlames", missiles.transform);
		Emitter("missileSmoke", missiles.transform);
		AltRocketLauncher missileLauncher = Add<AltRocketLauncher>(missiles);
		missileLauncher.rocketArray = Enumerable.Range(0, 3).Select(i => Missile("Missile" + i, prefab.transform, park + new Vector3(2 + i, 0, 0))).ToArray();

		GameObject jive = Obj("GuidedLauncher", weapons);
		jive.tag = "Guided";
		AltRocketLauncher jiveLauncher = Add<AltRocketLauncher>(jive);
		jiveLauncher.rocketArray = new[] { Jive("JiveRocket", prefab.transform, park + new Vector3(5, 0, 0)) };

		GameObject mines = Obj("MineLauncher", weapons);
		Emitter("mineBlink", mines.transform);
		Emitter("minePulse", mines.transform);
		Add<MineLauncher>(mines).mineArray = Enumerable.Range(0, 2).Select(i => Ammo("Mine" + i, prefab.transform, park + new Vector3(6 + i, 0, 0), true, body)).ToArray();

		GameObject grenades = Obj("GrenadeLauncher", weapons);
		Emitter("grenadePulse", grenades.transform);
		Emitter("grenadeWarning", grenades.transform);
		Add<GrenadeLauncher>(grenades).grenadeArray = Enumerable.Range(0, 2).Select(i => Ammo("Grenade" + i, prefab.transform, park + new Vector3(9 + i, 0, 0), false, body)).ToArray();

		GameObject shield = Obj("ShieldLauncher", weapons);
		Add<ShieldLauncher>(shield).ShieldScript = frobot.GetComponentInChildren<Shield>();
		return new[] { guided ? jive : missiles, mines, grenades, shield };
	}

	static ParticleEmitter Emitter(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		Add<ParticleRenderer>(go);
		ParticleEmitter emitter = Add<ParticleEmitter>(go);
		emitter.emit = false;
		return emitter;
	}

	/// <summary>A player's shot, shown from the start: a sphere tagged Projectile with a Rocket on it.</summary>
	static Rocket Shot(string name, Transform parent, Vector3 park) { return Shot(Obj(name, parent, park)); }

	static Rocket Shot(GameObject go)
	{
		go.tag = "Projectile";
		Add<SphereCollider>(go).radius = 0.2f;
		Add<Rigidbody>(go).useGravity = false;
		Add<AudioSource>(go);
		Add<MeshRenderer>(go);
		Rocket rocket = Add<Rocket>(go);
		rocket.turnedOn = true;
		return rocket;
	}

	/// <summary>A pooled missile: a sphere tagged Projectile that flies ahead and blasts with a MissileExplosion.</summary>
	public static Rocket Missile(string name, Transform parent, Vector3 park)
	{
		Rocket rocket = Shot(name, parent, park);
		rocket.isMissle = true;
		rocket.explosion = Explosion<MissileExplosion>(name + "Explosion");
		return rocket;
	}

	/// <summary>A pooled remote mine (tag Mine) or grenade (tag Grenade, with the capsule it is thrown with).</summary>
	public static Mine Ammo(string name, Transform parent, Vector3 park, bool remote, Collider owner)
	{
		GameObject go = Obj(name, parent, park);
		go.tag = remote ? "Mine" : "Grenade";
		Physics.IgnoreCollision(Box(go, Vector3.one * 0.5f, false), owner);
		if (!remote)
		{
			CapsuleCollider capsule = Add<CapsuleCollider>(go);
			capsule.radius = 0.25f;
			capsule.height = 0.5f;
			capsule.isTrigger = true;
			Physics.IgnoreCollision(capsule, owner);
		}
		Add<Rigidbody>(go).useGravity = false;
		Add<AudioSource>(go);
		Add<MeshRenderer>(go);
		Mine mine = Add<Mine>(go);
		mine.turnedOn = true;
		mine.remoteMine = remote;
		mine.explodeTime = 3;
		mine.blinkStartTime = 2;
		mine.explosion = Explosion<MissileExplosion>(name + "Explosion");
		return mine;
	}

	/// <summary>The guided jive shot: a sphere tagged Projectile that steers to the mouse, with the jive effects
	/// that Rocket finds by name (jiveSparkles, jiveSwirlRoc, jiveTrail, the spinning jiveStalker) and a jive
	/// blast, whose red ball grows, for a hit and for a time-out.</summary>
	public static Rocket Jive(string name, Transform parent, Vector3 park)
	{
		GameObject go = Obj(name, parent, park);
		foreach (string effect in new[] { "jiveSparkles", "jiveSwirlRoc", "jiveTrail" }) Emitter(effect, go.transform);
		GameObject stalker = Obj("jiveStalker", go.transform, park);
		Add<MeshRenderer>(stalker).sharedMaterial = new Material();
		Add<AnimatedTexture>(stalker);
		Rocket rocket = Shot(go);
		rocket.isGuideable = true;
		rocket.explosion = Explosion<JiveExplosion>(name + "Explosion");
		particleEffectManager blast = rocket.explosion.GetComponent<particleEffectManager>();
		redBall ball = Add<redBall>(Obj("RedBall", blast.transform));
		Add<MeshRenderer>(ball.gameObject);
		GameObject texture = Obj("BallTexture", ball.transform);
		Add<MeshRenderer>(texture).sharedMaterial = new Material();
		Add<AnimatedTexture>(texture);
		blast.effects = blast.effects.Concat(new[] { new Effects { ballScript = ball, length = 0.5f } }).ToArray();
		rocket.timeOutExplosion = Explosion<JiveExplosion>(name + "TimeOut");
		return rocket;
	}

	/// <summary>A CeaseFireScript or ReturnFireScript zone. The scripts look up the player's launchers by the
	/// tags "Gun", "Guided" and "MissileLauncher".</summary>
	public static T FireZone<T>(string name, Vector3 position, Vector3 size) where T : Component
	{
		return Add<T>(Box(Obj(name, null, position), size, true).gameObject);
	}
}
