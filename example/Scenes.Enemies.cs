using System.Linq;
using UnityEngine;

/// <summary>Enemy parts: a body with its rig and health, and the launchers with their rocket pools.</summary>
public static partial class Scenes
{
	/// <summary>An enemy body in its own group under the room's Enemies: tag Enemy, layer 8, a controller, health,
	/// and its rig (nodes at height 1, a mesh on the last, mount0 under it whose up is the barrel).</summary>
	public static GameObject Body(string name, Transform room, Vector3 at, string rig = "rotation/turret")
	{
		GameObject group = Obj(name + "Group", room.Find("Enemies"));
		GameObject body = Obj(name, group.transform, at);
		body.tag = "Enemy";
		body.layer = 8;
		Add<CharacterController>(body).center = new Vector3(0, 1, 0);
		Add<AudioSource>(body);
		Add<EnemyHealthController>(body).jiveHitExpScript = Explosion<JiveExplosion>(name + "Explosion", group.transform).GetComponent<JiveExplosion>();
		Transform node = body.transform;
		foreach (string part in rig.Split('/')) node = Obj(part, node, at + Vector3.up).transform;
		Add<MeshRenderer>(node.gameObject);
		if (!rig.StartsWith("rotation")) Add<SkinnedMeshRenderer>(body.transform.GetChild(0).gameObject);
		// Rigs whose rotation node is tilted -90 on x hold mount0 turned over, so its up runs along the barrel.
		Obj("mount0", node, at + Vector3.up).transform.localRotation = rig.StartsWith("base01") ? Quaternion.identity : Quaternion.Euler(180, 0, 0);
		return body;
	}

	/// <summary>A RocketLauncher ("Fire") two levels below the body, its rockets parked under the body's group.</summary>
	public static void Gun(GameObject body)
	{
		RocketLauncher gun = Add<RocketLauncher>(Obj("Gun", Obj("Weapons", body.transform).transform));
		gun.initialSpeed = 20;
		gun.rocketArray = Pool(body, 2);
	}

	/// <summary>An AltRocketLauncher ("FireAlt", "FireMultiShot") two levels below the body.</summary>
	public static void Missiles(GameObject body, TYPE type, int rockets = 2)
	{
		AltRocketLauncher gun = Add<AltRocketLauncher>(Obj("AltGun", Obj("Weapons", body.transform).transform));
		gun.initialSpeed = 20;
		gun.myType = type;
		gun.rocketArray = Pool(body, rockets);
	}

	public static Rocket[] Pool(GameObject body, int rockets)
	{
		return Enumerable.Range(0, rockets).Select(i =>
		{
			Rocket r = Projectile(body.name + "Rocket" + i, body.transform.parent);
			r.transform.position = new Vector3(20 + i * 2, -50, body.transform.position.z);
			return r;
		}).ToArray();
	}
}
