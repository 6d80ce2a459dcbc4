/*
 * Plays weapon and damage scenarios in level1's spots and in level3. Level starts without a save
 * file, with a zero-length intro, and steps 1/30 s frames until the player can move. At, Aim,
 * Click and Walk then place the player, point at floor height and hold buttons or axes for a
 * bounded number of frames. Results are read from the launchers' pooled arrays and the effects'
 * particle emitters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Weapons, projectiles, blasts, player death and damaged props, played in level1's range, cease-fire
/// corridor and Depot.</summary>
public class WeaponTests
{
	/// <summary>The spots of level1's firing range, cease-fire corridor and Depot.</summary>
	static readonly Vector3 range = new Vector3(0, 0, -12), corridor = new Vector3(-18, 0, -8), depot = new Vector3(18, 0, -12);

	/// <summary>Loads a level (the intro cut short) and plays until the player has control.</summary>
	static GameObject Level(string level = "level1")
	{
		File.Delete(Play.SaveFile);
		Host.Reset(Scenes.Table());
		SaveData.LoadLevel(0);
		SaveData.SetCurrentProfile(0);
		Host.Load(level);
		// The intro length is cleared after the load but before the first frame, which lets
		// control return within the 150-frame (5 s) limit.
		GameObject.Find("InGameMenus").GetComponent<InGameMenus>().levelIntroLength = 0;
		GameObject player = GameObject.FindWithTag("Player");
		for (int i = 0; i < 150 && !player.GetComponent<FrobotMoveController>().detectControllable(); i++) Host.Step(1 / 30f);
		Assert.True(player.GetComponent<FrobotMoveController>().detectControllable());
		return player;
	}

	/// <summary>Puts the player on a spot and the camera as far along, as a door's camera move would.</summary>
	static void At(GameObject player, Vector3 spot)
	{
		// Shifting the camera by the player's offset keeps the same view of the new spot, and two
		// frames let both settle.
		Camera.main.transform.position += spot - player.transform.position;
		player.transform.position = spot;
		Host.Run(2);
	}

	/// <summary>Points the mouse at a world point at turret height.</summary>
	static void Aim(float x, float z)
	{
		Play.PointAt(new Vector3(x, 0, z));
		Host.Step();
	}

	/// <summary>
	/// Reads the emit flag of the first ParticleEmitter on the effect or its children.
	/// </summary>
	static bool Emitting(GameObject effect) { return effect.GetComponentInChildren<ParticleEmitter>().emit; }

	[Fact]
	public void LeftClickFiresAPooledRocketThatBouncesAndExplodes()
	{
		At(Level(), range);
		Rocket[] pool = GameObject.FindWithTag("Gun").GetComponent<RocketLauncher>().rocketArray;
		Aim(3, range.z + 3.6f);
		Host.MouseButton(0, true);
		Host.Step();
		Host.MouseButton(0, false);
		Assert.Equal(new[] { false, true, true, true, true }, pool.Select(r => r.isDead()));
		Assert.True(pool[0].renderer.enabled);
		// The rocket flies right to between x 1.0 and 1.5, bounces back and explodes between x
		// −1.5 and −1.0, past range.z + 3. The loop allows 120 frames.
		float rightmost = 0;
		for (int i = 0; i < 120 && !pool[0].isDead(); i++) { Host.Step(); rightmost = Mathf.Max(rightmost, pool[0].transform.position.x); }
		Assert.True(pool[0].isDead());
		Assert.InRange(rightmost, 1.0f, 1.5f);
		Vector3 blast = pool[0].explosion.transform.position;
		Assert.InRange(blast.x, -1.5f, -1.0f);
		Assert.True(blast.z > range.z + 3);
		Host.Run(3);
		Assert.True(Emitting(pool[0].explosion));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	/// <summary>A click where the mouse points.</summary>
	static void Click(int button) { Host.MouseButton(button, true); Host.Step(); Host.MouseButton(button, false); Host.Step(); }

	/// <summary>Holds an axis down until done (the player walks camera-relative).</summary>
	static void Walk(string axis, float value, Func<bool> done)
	{
		Host.Axis(axis, value);
		// The loop stops after 300 frames, and the assert fails if done never became true.
		for (int i = 0; i < 300 && !done(); i++) Host.Step();
		Host.Axis(axis, 0);
		Assert.True(done());
	}
	static void WalkAway(GameObject player, Vector3 from, float distance, string axis = "Vertical")
	{
		// An axis value of −1 walks backward until the player is the given distance from the
		// point.
		Walk(axis, -1, () => Vector3.Distance(player.transform.position, from) >= distance);
	}

	[Fact]
	public void RightClickFiresTheAltWeaponThatKeysOneToFourSelect()
	{
		GameObject player = Level();
		At(player, range);
		PlayerHealthController health = player.GetComponent<PlayerHealthController>();
		Rocket[] missiles = GameObject.FindWithTag("MissileLauncher").GetComponent<AltRocketLauncher>().rocketArray;
		Rocket[] rockets = GameObject.FindWithTag("Gun").GetComponent<RocketLauncher>().rocketArray;

		// 1: a missile flies ahead and blasts at the wall; a second one blasts where it is when the weapon is switched.
		Aim(-10, range.z);
		Click(1);
		Host.RunFor(0.3f);
		Assert.False(missiles[0].isDead());
		Assert.True(missiles[0].renderer.enabled);
		Host.RunFor(1.5f);
		Assert.True(missiles[0].isDead());
		// With the mouse at x −10 the blast lands between −9.6 and −9.2. The second missile, 0.9 s
		// out, blasts between −6.5 and −3 as Alpha4 is pressed.
		Assert.InRange(missiles[0].explosion.transform.position.x, -9.6f, -9.2f);
		Assert.True(Emitting(missiles[0].explosion));
		Click(1);
		Host.RunFor(0.9f);
		Assert.False(missiles[0].isDead());
		Host.Press(KeyCode.Alpha4);
		Assert.True(missiles[0].isDead());
		Assert.InRange(missiles[0].explosion.transform.position.x, -6.5f, -3f);

		// 4: the shield rises, blocks the gun, and goes down when the weapon is switched.
		Shield shield = player.GetComponentInChildren<Shield>();
		Click(1);
		Host.RunFor(2.1f);
		Assert.Equal(Vector3.one, shield.transform.localScale);
		Assert.False(shield.collider.isTrigger);
		// A left click while the shield is up launches no rocket from the gun pool.
		Click(0);
		Assert.All(rockets, r => Assert.True(r.isDead()));
		Host.Press(KeyCode.Alpha3);
		Host.RunFor(2.1f);
		Assert.Equal(Vector3.zero, shield.transform.localScale);
		Assert.False(shield.isShieldUp());

		// 3: the grenade is picked up, thrown by the next fire, and blasts on its timer.
		Mine grenade = player.GetComponentInChildren<GrenadeLauncher>().grenadeArray[0];
		Aim(0, range.z - 5);
		Click(1);
		Assert.True(grenade.isHeld());
		Assert.True(grenade.transform.IsChildOf(player.transform));
		Host.RunFor(0.5f);
		// The second click throws the grenade. 0.5 s later it is unparented and more than 2 units
		// away, and it blows between 0.5 s and 2.7 s after the throw.
		Click(1);
		Host.RunFor(0.5f);
		Assert.False(grenade.isHeld());
		Assert.Null(grenade.transform.parent);
		Assert.True(Vector3.Distance(grenade.transform.position, player.transform.position) > 2);
		Assert.False(grenade.isExploding());
		Host.RunFor(2.2f);
		Assert.True(grenade.isExploding());
		Assert.True(Emitting(grenade.explosion));

		// 2: a remote mine is dropped, then set off by the next fire.
		Host.Press(KeyCode.Alpha2);
		Mine mine = player.GetComponentInChildren<MineLauncher>().mineArray[0];
		Click(1);
		Assert.True(mine.isReadyToExplode());
		Assert.True(mine.renderer.enabled);
		// Thirty frames let the mine fall to y 0.2–0.3, within 0.1 of the player in x and z.
		Host.Run(30);
		Vector3 dropped = mine.transform.position;
		Assert.InRange(dropped.y, 0.2f, 0.3f);
		Assert.True(Vector3.Distance(new Vector3(dropped.x, 0, dropped.z), player.transform.position) < 0.1f);
		// Backing 3.5 units away keeps the player clear. The mine blows at the exact drop spot and
		// the player is not respawning.
		WalkAway(player, dropped, 3.5f);
		Click(1);
		Assert.True(mine.isExploding());
		Assert.Equal(dropped, mine.explosion.transform.position);
		Assert.False(health.IAmRespawning());
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void AMissileFiredJustBeforeAWeaponSwitchStillLeaves()
	{
		At(Level(), range);
		Rocket[] missiles = GameObject.FindWithTag("MissileLauncher").GetComponent<AltRocketLauncher>().rocketArray;
		Aim(-10, range.z);
		Click(1);
		// Switching weapon in the frame after the click leaves the missile still flying 0.3 s
		// later.
		Host.Press(KeyCode.Alpha2);
		Host.RunFor(0.3f);
		Assert.False(missiles[0].isDead());
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void TheShieldGrowsAndShrinksOverTime()
	{
		GameObject player = Level();
		At(player, range);
		Shield shield = player.GetComponentInChildren<Shield>();
		Host.Press(KeyCode.Alpha4);
		Click(1);
		Host.RunFor(0.2f);
		// At 0.2 s the scale is between 0.01 and 0.25, and it reaches exactly 1 by 2.2 s. Lowering
		// mirrors this: 0.75–0.99 at 0.2 s and 0 by 2.2 s.
		Assert.InRange(shield.transform.localScale.x, 0.01f, 0.25f);
		Host.RunFor(2);
		Assert.Equal(Vector3.one, shield.transform.localScale);
		// Fired again, it goes down.
		Click(1);
		Host.RunFor(0.2f);
		Assert.InRange(shield.transform.localScale.x, 0.75f, 0.99f);
		Host.RunFor(2);
		Assert.Equal(Vector3.zero, shield.transform.localScale);
		Assert.False(shield.isShieldUp());
	}

	[Fact]
	public void AHeldGrenadeIsThrownWhileAnEarlierOneHasBlown()
	{
		GameObject player = Level();
		At(player, range);
		Mine[] grenades = player.GetComponentInChildren<GrenadeLauncher>().grenadeArray;
		Host.Press(KeyCode.Alpha3);
		Aim(0, range.z - 5);
		// The first is picked up and thrown, the second picked up while the first flies.
		Click(1);
		Host.RunFor(0.6f);
		Click(1);
		Host.RunFor(0.6f);
		// The third click picks up grenade 1 while grenade 0 is still flying. Grenade 0 then gets
		// up to 240 frames to blow.
		Click(1);
		Assert.True(grenades[1].isHeld());
		for (int i = 0; i < 240 && !grenades[0].isExploding(); i++) Host.Step();
		Assert.True(grenades[0].isExploding());
		Host.RunFor(0.6f);
		// With grenade 0 already exploding, the next click still throws grenade 1 clear of the
		// player.
		Click(1);
		Host.RunFor(0.5f);
		Assert.False(grenades[1].isHeld());
		Assert.Null(grenades[1].transform.parent);
		Assert.True(Vector3.Distance(grenades[1].transform.position, player.transform.position) > 2);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void TheGuidedJiveShotOfLevel3SteersToTheMouseWithItsJiveEffectsAndBlastsWithItsRedBall()
	{
		GameObject player = Level("level3");
		Rocket jive = GameObject.FindWithTag("Guided").GetComponent<AltRocketLauncher>().rocketArray[0];
		GameObject[] effects = new[] { "jiveSparkles", "jiveSwirlRoc", "jiveTrail" }.Select(GameObject.Find).ToArray();
		Aim(-6, 0);
		Click(1);
		// 0.35 s after firing, the shot is visible and west of x −0.5. Its three effects are
		// emitting and jiveStalker's texture is animating.
		Assert.True(player.animation.IsPlaying("discoball"));
		Host.RunFor(0.35f);
		Assert.False(jive.isDead());
		Assert.True(jive.renderer.enabled);
		Assert.All(effects, e => Assert.True(e.particleEmitter.emit));
		Assert.True(GameObject.Find("jiveStalker").GetComponent<AnimatedTexture>().enable);
		Assert.True(jive.transform.position.x < -0.5f);
		// The mouse moves to Room1's door: the shot turns and flies into it.
		Aim(1, 16);
		for (int i = 0; i < 300 && !jive.isDead(); i++) Host.Step();
		// The shot blasts between z 15 and 16, and its effects stop as it dies. 0.1 s later the
		// explosion emits and its redBall is visible.
		Assert.InRange(jive.explosion.transform.position.z, 15, 16);
		Assert.All(effects, e => Assert.False(e.particleEmitter.emit));
		Host.RunFor(0.1f);
		Assert.True(Emitting(jive.explosion));
		Assert.True(jive.explosion.GetComponentInChildren<redBall>().renderer.enabled);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void CeaseFireZoneJamsTheGunsAndReturnFireZoneUnjamsThem()
	{
		GameObject player = Level();
		At(player, corridor);
		RocketLauncher gun = GameObject.FindWithTag("Gun").GetComponent<RocketLauncher>();
		Rocket[] missiles = GameObject.FindWithTag("MissileLauncher").GetComponent<AltRocketLauncher>().rocketArray;
		ParticleEmitter jam = player.GetComponent<PlayerHealthController>().effects[0];
		// The player walks backward until ceaseFire turns on, and then both buttons launch nothing
		// within 0.4 s. Walking on until it clears lets a left click fire again.
		Walk("Vertical", -1, () => gun.ceaseFire);
		Assert.True(jam.emit);
		Aim(corridor.x, corridor.z + 5);
		Click(0);
		Click(1);
		Host.RunFor(0.4f);
		Assert.All(gun.rocketArray.Concat(missiles), r => Assert.True(r.isDead()));
		Walk("Vertical", -1, () => !gun.ceaseFire);
		Assert.False(jam.emit);
		Aim(corridor.x, corridor.z + 5);
		Click(0);
		Assert.False(gun.rocketArray[0].isDead());
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void EffectsStartAndStopThroughTheirParticleManagerAndBlastsDamage()
	{
		Level();
		GameObject[] effects = new[] { "PlayerExplosion", "Rocket0Explosion", "Missile0Explosion", "HalfBlast", "roboHustle" }.Select(GameObject.Find).ToArray();
		particleEffectManager jive = GameObject.Find("JiveRocketExplosion").GetComponent<particleEffectManager>();
		redBall ball = jive.GetComponentInChildren<redBall>();
		GameObject wreck = GameObject.Find("Wreck"), wreck2 = GameObject.Find("Wreck2");
		Vector3 at = new Vector3(1, 2, 3);
		// Each effect is started at (1, 2, 3) through its own start method. After 0.1 s all emit
		// there, and after 1.1 s all have stopped and the red ball is hidden.
		effects[0].GetComponent<JiveExplosion>().StartExplosion(at);
		effects[1].GetComponent<RocketExplosion>().StartExplosion(at);
		effects[2].GetComponent<MissileExplosion>().StartMineExplosion(at);
		effects[3].GetComponent<breakableWallExplosion>().StartExplosion(at);
		effects[4].GetComponent<roboHustle>().StartEffect(at);
		jive.StartEffect();
		Host.RunFor(0.1f);
		Assert.All(effects, e => { Assert.True(Emitting(e)); Assert.Equal(at, e.transform.position); });
		Assert.True(ball.renderer.enabled);
		Assert.True(ball.transform.localScale.x > 0.5f);
		Host.RunFor(1);
		Assert.All(effects, e => Assert.False(Emitting(e)));
		Assert.False(ball.renderer.enabled);

		// TurnOff stops a running effect and cancels its scheduled stop.
		roboHustle hustle = effects[4].GetComponent<roboHustle>();
		hustle.StartEffect(at);
		Host.RunFor(0.1f);
		hustle.TurnOff();
		Assert.False(Emitting(effects[4]));
		// A false IsInvoking shows that TurnOff also removed the pending StopEffect call.
		Assert.False(hustle.IsInvoking("StopEffect"));

		// The Depot's mine blast sends damage 1 in its radius and grows; its personal drone's blast damages every collider.
		MineExplosion mineBlast = GameObject.Find("MineBlast").GetComponent<MineExplosion>();
		mineBlast.StartMineExplosion(wreck.transform.position + new Vector3(0, 0.5f, 0));
		GameObject.Find("PersonalDrone").SendMessage("ApplyDamage", 1);
		Host.RunFor(0.2f);
		Assert.True(mineBlast.transform.localScale.x > 1);
		// Assert.Null checks the plain reference, so these use the overloaded == of
		// UnityEngine.Object, which is true for a destroyed object.
		Assert.True(wreck == null);
		Assert.True(wreck2 == null);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void GrowingBlastsKeepGrowingWithASlowerFrameDelay()
	{
		Level();
		particleEffectManager jive = GameObject.Find("JiveRocketExplosion").GetComponent<particleEffectManager>();
		redBall ball = jive.GetComponentInChildren<redBall>();
		MineExplosion mineBlast = GameObject.Find("MineBlast").GetComponent<MineExplosion>();
		Vector3 parked = mineBlast.transform.position;
		// The delays are slowed before the start. At 0.3 s both have grown past scale 2. By 0.8 s
		// the ball is hidden and the mine blast is back at its parked spot.
		ball.frameDelay = 0.05f;
		mineBlast.frameDelay = 0.05f;
		jive.StartEffect();
		mineBlast.StartMineExplosion(new Vector3(0, -10, 0));
		Host.RunFor(0.3f);
		Assert.True(ball.transform.localScale.x > 2);
		Assert.True(mineBlast.transform.localScale.x > 2);
		Host.RunFor(0.5f);
		Assert.False(ball.renderer.enabled);
		Assert.Equal(parked, mineBlast.transform.position);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void AProjectileOrAKillzoneCostsALifeAndRespawnsThePlayer()
	{
		GameObject player = Level();
		// A shot from the level's pool, launched as an enemy's at the player.
		Rocket shot = GameObject.FindWithTag("Gun").GetComponent<RocketLauncher>().rocketArray[0];
		cameraTransition door = GameObject.Find("ClassroomDoor").GetComponent<cameraTransition>();
		// doorSide is set to 2 so the check below shows that a death resets it to 1.
		door.doorSide = 2;
		PlayerHealthController health = player.GetComponent<PlayerHealthController>();
		FrobotMoveController move = player.GetComponent<FrobotMoveController>();
		Vector3 spawn = GameObject.Find("SpawnSpot").transform.position;

		// The shot is launched from (0, 0, −5) with (0, 1, 3) and dies within 0.6 s. The player
		// explodes, lifts above y 15, drops to x 4 and loses control.
		shot.LaunchRocket(new Vector3(0, 0, -5), new Vector3(0, 1, 3));
		Host.RunFor(0.6f);
		Assert.True(shot.isDead());
		Assert.True(health.IAmRespawning());
		Assert.True(player.transform.position.y > 15);
		Assert.True(Emitting(health.Explosion));
		Assert.True(Play.Drew("x 4"));
		Assert.Equal(1, door.doorSide);
		Assert.False(move.detectControllable());
		// 4.1 s of 1/30 s frames bring control back, with the player within 0.05 of SpawnSpot.
		Host.RunFor(4.1f, 1 / 30f);
		Assert.False(health.IAmRespawning());
		Assert.True(move.detectControllable());
		Assert.True(Vector3.Distance(spawn, player.transform.position) < 0.05f);

		// Into the range's pit.
		At(player, range);
		// Walking west from the range spot drops the player into the pit, and one more frame
		// updates the counter to x 3.
		Walk("Horizontal", -1, () => health.IAmRespawning());
		Host.Step();
		Assert.True(Play.Drew("x 3"));
		Host.RunFor(4.1f, 1 / 30f);
		Assert.True(move.detectControllable());
		Assert.True(Vector3.Distance(spawn, player.transform.position) < 0.05f);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void DamagedPropsRespawnOrBreakAndAWalkingBombBlowsUp()
	{
		GameObject player = Level();
		At(player, depot);
		GameObject crate = GameObject.Find("DepotCrate"), key = GameObject.Find("KeyObject"), wreck = GameObject.Find("Wreck"), bomb = GameObject.Find("WalkingBomb");
		GameObject debris = GameObject.Find("WreckDebris"), half = GameObject.Find("Half");
		Piston piston = GameObject.Find("Piston").GetComponent<Piston>();
		Vector3 crateAt = crate.transform.position;
		Assert.InRange(key.transform.position.y, 0.45f, 0.55f);

		// A rocket sets off the walking bomb; its blast sends the fallen key back to its start.
		Aim(depot.x + 4, depot.z - 4);
		Click(0);
		// The rocket gets up to 90 frames to set off the bomb. Its cloned blast then emits and the
		// key is back above y 2.8.
		for (int i = 0; i < 90 && bomb != null; i++) Host.Step();
		Assert.True(bomb == null);
		Host.Run(2);
		Assert.True(Emitting(GameObject.Find("DroneBlast(Clone)")));
		Assert.True(key.transform.position.y > 2.8f);

		// A missile blast breaks the piston, the wreck and the wall half, and sends the crate to the spawn spot and back.
		Rocket missile = GameObject.FindWithTag("MissileLauncher").GetComponent<AltRocketLauncher>().rocketArray[0];
		Aim(depot.x - 5, depot.z + 5);
		Click(1);
		Host.RunFor(0.4f);
		for (int i = 0; i < 90 && !missile.isDead(); i++) Host.Step();
		Host.Run(3);
		Assert.False(piston.renderer.enabled);
		Assert.True(piston.collider.isTrigger);
		Assert.True(Emitting(GameObject.Find("PistonBurst")));
		Assert.True(wreck == null);
		Assert.Null(debris.transform.parent);
		Assert.Equal(25, half.transform.position.y);
		Assert.True(Emitting(half.GetComponent<Destructible_half>().Explode));
		Vector3 spawn = GameObject.Find("SpawnSpot").transform.position;
		// The crate first shows up within 1.5 of SpawnSpot in x and z. 4.1 s later it is back
		// within 0.1 of where it began.
		Assert.True(Vector3.Distance(new Vector3(crate.transform.position.x, 0, crate.transform.position.z), spawn) < 1.5f);
		Host.RunFor(4.1f, 1 / 30f);
		Assert.True(Vector3.Distance(crate.transform.position, crateAt) < 0.1f);

		// Dropped into the firing range's pit, it comes back to its start too.
		crate.transform.position = GameObject.Find("Killzone").transform.position;
		Host.RunFor(2.1f, 1 / 30f);
		Assert.True(Vector3.Distance(crate.transform.position, crateAt) < 0.1f);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}
}
