using System.Linq;
using UnityEngine;

/// <summary>
/// The level scenes "level1".."level3": what every level has (Game, camera, in-level GUI, floor, spawn,
/// the player), then each level's own parts (Scenes.Level1.cs .. Scenes.Level3.cs). The player stands at the
/// origin.
/// </summary>
public static partial class Scenes
{
	public static readonly string[] LevelTitles = { "First Steps", "Second Wind", "Third Time" };

	/// <summary>Builds level n (1-3); nextLevel is the build index of the scene after it.</summary>
	public static void Level(int n)
	{
		Add<Game>(Obj("Game")).nextLevel = Table().ToList().FindIndex(s => s.Key == "level" + n) + 1;
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 12, -8));
		cam.tag = "MainCamera";
		cam.transform.LookAt(Vector3.zero);
		Add<Camera>(cam);
		Add<MeshRenderer>(Obj("BlackBackground"));
		InGameMenu(n);
		Box(Obj("Floor", null, new Vector3(0, -0.5f, 10)), new Vector3(60, 1, 60), false);
		Obj("SpawnPlatform", null, new Vector3(0, -0.4f, 0));
		Obj("SpawnSpot", null, new Vector3(0, 0, 0));
		// The guided jive launcher takes the first alt slot in level3; levels 1 and 2 hold the missiles there.
		Player(guided: n == 3);
		switch (n)
		{
			case 1: Level1(); break;
			case 2: Level2(); break;
			default: Level3(); break;
		}
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

	public static void Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.animation ?? Add<Animation>(go);
		foreach (string name in names) anim.AddClip(Clip(name, length), name);
	}

	/// <summary>A particle effect: a particleEffectManager with one emitter child.</summary>
	public static particleEffectManager Effect(string name, Transform parent = null, float length = 1)
	{
		GameObject go = Obj(name, parent);
		GameObject part = Obj(name + "Particles", go.transform);
		Add<ParticleEmitter>(part).emit = false;
		Add<ParticleRenderer>(part);
		particleEffectManager manager = Add<particleEffectManager>(go);
		manager.effectLength = length;
		manager.effects = new[] { new Effects { effect = part, length = length / 2 } };
		return manager;
	}

	public static GameObject Explosion<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Effect(name, parent).gameObject;
		Add<T>(go);
		Add<AudioSource>(go);
		return go;
	}

	static void InGameMenu(int n)
	{
		GameObject go = Obj("InGameMenus");
		Localization text = Add<Localization>(go);
		text.levelNumberStr = "Level " + n;
		text.levelTitleStr = LevelTitles[n - 1];
		text.menuText = new[] { "Paused", "Resume", "Restart", "Exit" };
		text.tutorial = new[] { "Move with the arrow keys.", "Click to fire.", "Press E to carry." };
		text.randomStr = new[] { "Hello!", "Onward!" };
		text.dialogHead = new Texture[] { Tex("head0", 256, 256), Tex("head1", 256, 256) };
		text.randomDialogHead = new Texture[] { Tex("randomhead0", 256, 256), Tex("randomhead1", 256, 256) };
		InGameMenus menu = Add<InGameMenus>(go);
		menu.localizationText = text;
		menu.dialogBox = Tex("dialogbox", 400, 200);
		menu.frobotIcon = Tex("lifeicon", 48, 32);
		menu.weaponIcons = Enumerable.Range(0, 4).Select(i => (Texture)Tex("weapon" + i, 64, 64)).ToArray();
		menu.dialogIcons = new Texture[0];
		menu.customSkin = new GUISkin();
		menu.levelIntroSkin = new GUISkin();
		menu.pauseSkin = new GUISkin();
		menu.sixteenByNine = Tex("sixteenbynine", 1024, 576);
		menu.pauseMaterial = new Material { name = "pause" };
		menu.PauseTitleImage = Tex("pausetitle", 256, 64);
		menu.PauseButtons = Enumerable.Range(0, 3).Select(i => new myButton { texture = Tex("pausebutton" + i, 200, 48) }).ToArray();
		menu.pauseButtonPositions = new[] { new Vector2(412, 300), new Vector2(412, 370), new Vector2(412, 440) };
		menu.one280x720 = Tex("bars1280x720", 1280, 720);
		menu.one280x800 = Tex("bars1280x800", 1280, 800);
		menu.one920x1080 = Tex("bars1920x1080", 1920, 1080);
		menu.one920x1200 = Tex("bars1920x1200", 1920, 1200);
	}

	/// <summary>The player "frobot": controller, animations, weapons, health, and the nodes the scripts find.
	/// guided puts the guided jive launcher in the first alt slot instead of the missiles.</summary>
	public static GameObject Player(string name = "frobot", bool guided = false)
	{
		GameObject frobot = Obj(name);
		frobot.tag = "Player";
		// Layer 8, as enemies and projectiles: the enemies' line-of-fire rays look for it, their clear-shot checks leave it out.
		frobot.layer = 8;
		CharacterController controller = Add<CharacterController>(frobot);
		controller.center = new Vector3(0, 1, 0);
		Clips(frobot, 0.5f, "idle", "walk", "run", "dash", "groovin", "bullet", "studmissle", "discoball", "grenadethrow", "pickup", "dropbox",
			"victory", "mirror", "dance", "shield", "Take 001");
		Add<AudioSource>(frobot);
		Transform rotation = Obj("rotation", Obj("controller", frobot.transform).transform, new Vector3(0, 1.5f, 0)).transform;
		// mount0's up axis points back, as the scripts' launch speeds and carry offsets expect: they aim along -up.
		Transform mount0 = Obj("mount0", rotation, new Vector3(0, 1.5f, 0.4f)).transform;
		mount0.localRotation = Quaternion.Euler(-90, 0, 0);
		Transform hand = rotation;
		foreach (string part in "pelvis/twist/spine/Rshoulder/Rupperarm/Rlowerarm/Rhandrotation/Rhand".Split('/')) hand = Obj(part, hand).transform;
		Add<SkinnedMeshRenderer>(rotation.Find("pelvis").gameObject);
		Add<MeshRenderer>(rotation.gameObject);
		GameObject shield = Obj("Shield", rotation);
		Add<SphereCollider>(shield).radius = 1.5f;
		Add<Shield>(shield);

		Transform weapons = Obj("Weapons", frobot.transform).transform;
		GameObject projectiles = Obj("Projectiles");
		RocketLauncher launcher = Add<RocketLauncher>(Obj("RocketLauncher", weapons));
		launcher.initialSpeed = -5;
		launcher.rocketArray = Enumerable.Range(0, 5).Select(i => Projectile("Rocket" + i, projectiles.transform, true)).ToArray();
		// The main rockets bounce off one wall (not off enemies or players), as the firing range shows.
		foreach (Rocket rocket in launcher.rocketArray) rocket.numBounces = 1;

		FrobotMoveController move = Add<FrobotMoveController>(frobot);
		GameObject crossHair = Obj("crosshair", null, new Vector3(0.5f, 0.5f, 0));
		GUITexture crossHairTexture = Add<GUITexture>(crossHair);
		crossHairTexture.texture = Tex("crosshair", 32, 32);
		crossHairTexture.pixelInset = new Rect(-16, -16, 32, 32);
		move.crossHair = crossHair.guiTexture;
		move.dashEffect = Add<roboHustle>(Effect("roboHustle").gameObject);
		move.teleportEffect = Effect("teleport");

		PlayerWeaponController weapon = Add<PlayerWeaponController>(frobot);
		weapon.mainWeapon = launcher;
		weapon.altWeapons = AltWeapons(frobot, weapons, guided);
		weapon.altWeaponUnlocked = new[] { true, true, true, true };

		PlayerHealthController health = Add<PlayerHealthController>(frobot);
		health.Explosion = Explosion<JiveExplosion>("PlayerExplosion");
		health.Respwan = Explosion<JiveExplosion>("PlayerRespawn");
		health.soundFX = new AudioClip { name = "explode", length = 1 };
		GameObject jam = Obj("GunJam", frobot.transform);
		health.effects = new[] { Add<ParticleEmitter>(jam) };
		Add<ParticleRenderer>(jam);
		return frobot;
	}

	/// <summary>A pooled rocket: a kinematic sphere tagged Projectile with its explosion. The player's rockets
	/// are turned on from the start; an enemy's wait for their room to turn them on.</summary>
	public static Rocket Projectile(string name, Transform parent, bool turnedOn = false)
	{
		GameObject go = Obj(name, parent, new Vector3(0, -50, 0));
		go.tag = "Projectile";
		go.layer = 8;
		Add<SphereCollider>(go).radius = 0.2f;
		Rigidbody body = Add<Rigidbody>(go);
		body.useGravity = false;
		Add<AudioSource>(go);
		Add<MeshRenderer>(go);
		Rocket rocket = Add<Rocket>(go);
		rocket.turnedOn = turnedOn;
		rocket.explosion = Explosion<RocketExplosion>(name + "Explosion");
		return rocket;
	}

	/// <summary>Rooms (ResetDoors) with one room: its trigger, one enemy with a blast sheet and the door that opens when it dies.</summary>
	public static void Room()
	{
		GameObject rooms = Obj("Rooms");
		Add<ResetDoors>(rooms);
		GameObject room = Obj("Room1", rooms.transform, new Vector3(0, 0, 12));
		GameObject trigger = Obj("RoomTrigger", room.transform, new Vector3(0, 1, 12));
		// Layer 8: the enemies' clear-shot checks and the node mesh leave it out.
		trigger.layer = 8;
		Add<roomTrigger>(Box(trigger, new Vector3(12, 2, 8), true).gameObject);
		GameObject enemy = Obj("Enemy", Obj("Group", Obj("Enemies", room.transform).transform).transform, new Vector3(3, 0, 14));
		enemy.tag = "Enemy";
		enemy.layer = 8;
		// Its box stands on the floor, up to the height of the shots.
		Box(enemy, new Vector3(1, 2, 1), false).center = new Vector3(0, 1, 0);
		Add<AudioSource>(enemy);
		// The explosion sits in the enemy's group, which its death tells "Dead".
		Add<EnemyHealthController>(enemy).jiveHitExpScript = Explosion<JiveExplosion>("EnemyExplosion", enemy.transform.parent).GetComponent<JiveExplosion>();
		// Beside it a looping blast sheet, shown while the room is awake until the enemy's death.
		MeshRenderer blast = Add<MeshRenderer>(Obj("EnemyBlast", enemy.transform.parent, new Vector3(-3, 1, 14)));
		blast.material = new Material { name = "blastsheet" };
		Add<frobotExplode>(blast.gameObject);
		Door(room.transform, new Vector3(0, 0, 16));
	}

	/// <summary>A room's EnemyDoor: two halves (DoorObj/TrigObjPos, TrigObjNeg) that slide 3 apart when it opens.</summary>
	public static EnemyDoor Door(Transform room, Vector3 at)
	{
		GameObject door = Obj("EnemyDoor", room, at);
		Add<AudioSource>(door);
		EnemyDoor doorScript = Add<EnemyDoor>(door);
		doorScript.doorDistance = new Vector3(3, 0, 0);
		Transform doorObj = Obj("DoorObj", door.transform, at).transform;
		Box(Obj("TrigObjPos", doorObj, at + new Vector3(-1.5f, 1, 0)), new Vector3(3, 2, 0.5f), false);
		Box(Obj("TrigObjNeg", doorObj, at + new Vector3(1.5f, 1, 0)), new Vector3(3, 2, 0.5f), false);
		return doorScript;
	}

	/// <summary>A crate on the carry layer.</summary>
	public static GameObject Crate(Vector3 position)
	{
		GameObject crate = Obj("Crate", null, position);
		crate.layer = 10;
		Box(crate, Vector3.one, false);
		Add<Rigidbody>(crate);
		return crate;
	}

	/// <summary>A crate that respawns (BoxHealthController): damage sends it to spawnSpot over spawnPlatform, then
	/// back to its start. Tagged Carryable, so killzone and killzoneMP send it back too.</summary>
	public static GameObject RespawningCrate(Vector3 position, GameObject spawnPlatform, GameObject spawnSpot)
	{
		GameObject crate = Crate(position);
		crate.tag = "Carryable";
		BoxHealthController box = Add<BoxHealthController>(crate);
		box.Respwan = Explosion<JiveExplosion>("CrateRespawn");
		box.SpawnPlat = spawnPlatform;
		box.SpawnLoc = spawnSpot;
		return crate;
	}

	public static void Exit(Vector3 position)
	{
		Obj("PlatformCentre", null, position + new Vector3(0, 0, 2));
		Add<LevelTransition>(Box(Obj("LevelTransition", null, position + new Vector3(0, 1, 0)), new Vector3(4, 2, 2), true).gameObject);
	}
}
