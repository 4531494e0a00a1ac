/*
 * Runs a spawned ship frame by frame and checks its components' fields against the catalogue bay's
 * figures. Fly is the setup every test calls: a fresh scene and log, login as Ace, optional weapon
 * and hull holders, then hosting. It registers the prefabs and builds the level's cameras and
 * spawn point, adding the Level object last so the ship spawns, and keeps the ship's components in
 * fields. Tests then drive time with Engine.Step or "wait", press keys, or call the components'
 * Set methods and RPCs directly. Hit, Bob and Account fake, respectively, a projectile's damage, a
 * second player, and the lobby's copy of the account. Several expectations assume 0.02 s a frame
 * (1 s is 50 frames).
 */
using System.IO;
using NUnit.Framework;
using UnityEngine;
using WelteVia;

/// <summary>
/// Ship status, movement, weapons, specials and pickups in play. The player logs in and
/// hosts; the test hands in the hull, weapon and shot prefabs, put together as the assets would hold
/// them, and the level's objects (a level camera, a spawn point), and NetworkGameManager spawns the
/// ship when the level arrives.
/// Catalogue bay: hull Duzzy (100 hp, MissileSpecial), shield 50 (charge 5/s, delay 3 s, full
/// charge costs 2), reactor 100 (generates 10/s empty .. 5/s full), engine (boost x2 for 10/s),
/// Blaster left (4 shots/s) and Railgun right (1 shot/s), each with a clip of 20 reloading in 2 s
/// at 1 power a round.
/// </summary>
[TestFixture]
public class ShipTests
{
	StringWriter log;
	/// <summary>
	/// Filled by Fly from the object named Ace; null until Fly has run.
	/// </summary>
	GameObject ship;
	ShipStatusController status;
	ShipMovementController move;
	ShipWeaponsController weapons;

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Engine.Command(line);
	}

	static GameObject Part(GameObject parent, string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		// A null parent makes the part a root object.
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	/// <summary>"Ace" logs in and hosts a match with the bay's items (or the weapon and hull keys given);
	/// the map arrives and Ace's ship spawns at the level's spawn point.</summary>
	void Fly(string rightWeapon = null, string hull = null, string leftWeapon = null)
	{
		Scene.Fresh();
		log = new StringWriter();
		Engine.Out = log;
		Do("click Register", "type 1 Ace", "type 2 ace@example.org", "type 3 ace@example.org", "type 4 pw", "type 5 pw", "click Register");
		Do("type 1 ace@example.org", "type 2 pw", "click Login", "wait 1");
		// Set between login and Create Game, so the ship that spawns when the level arrives is
		// built from these items.
		if (leftWeapon != null)
			NetworkPlayersManager.weapon1Holder = DataItemManager.Get(leftWeapon);
		if (rightWeapon != null)
			NetworkPlayersManager.weapon2Holder = DataItemManager.Get(rightWeapon);
		if (hull != null)
			NetworkPlayersManager.hullHolder = DataItemManager.Get(hull);
		Do("click Public Match", "click Host Server", "type 1 Arena", "click Create Game");
		Prefabs();
		// LevelCameras sits at the origin with an Overview camera 50 units up; a dead ship's
		// camera moves to that position.
		Part(Part(null, "LevelCameras", Vector3.zero), "Overview", new Vector3(0, 50, 0)).AddComponent<Camera>();
		GameObject.Find("LevelCameras").AddComponent<LevelCameras>();
		// The ship spawns at z = -20, so with the camera offset (0, 1, -3) its camera sits at (0,
		// 1, -23).
		Part(null, "Spawn", new Vector3(0, 0, -20)).AddComponent<SpawnPoint>();
		// Created last, so the cameras, spawn point and prefabs all exist when the spawn runs.
		new GameObject("Level");
		Do("wait 0.1");
		Assert.AreEqual(MenuStateController.MenuState.None, MenuStateController.instance.currentMenuState);

		ship = GameObject.Find("Ace");
		move = ship.GetComponent<ShipMovementController>();
		status = ship.GetComponent<ShipStatusController>();
		weapons = ship.GetComponent<ShipWeaponsController>();
	}

	/// <summary>The hull, weapon and shot prefabs, handed to Resources under the paths the scripts
	/// load.</summary>
	static void Prefabs()
	{
		// One hull object serves both hull paths; the tag, physics, network view and all ship
		// controllers have to be on it, because the spawned ship is built from it.
		GameObject hull = Part(null, "Hull", Vector3.zero);
		hull.tag = "Player";
		hull.AddComponent<Rigidbody>();
		hull.AddComponent<Collider>();
		hull.AddComponent<uLink.NetworkView>();
		hull.AddComponent<ShipMovementController>();
		hull.AddComponent<ShipStatusController>();
		hull.AddComponent<ShipWeaponsController>();
		hull.AddComponent<ShipInputControl>();
		hull.AddComponent<Forcefield>();
		hull.AddComponent<TrailControl>();
		GameObject cam = Part(hull, "Camera", new Vector3(0, 1, -3));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<NoiseEffect>().enabled = false;
		cam.AddComponent<glareFxClassic>();
		cam.AddComponent<GrayscaleEffect>().enabled = false;
		cam.AddComponent<GlowEffect>().enabled = false;
		GameObject body = Part(hull, "Body", Vector3.zero);
		// Mounts at x = -1 and x = +1, so shot lines start at (-1, 0, -20) and (1, 0, -20) after
		// the spawn.
		Part(body, "WeaponLeft", new Vector3(-1, 0, 0));
		Part(body, "WeaponRight", new Vector3(1, 0, 0));
		Resources.AddPrefab("Parts/Hulls/Duzzy", hull);
		Resources.AddPrefab("Parts/Hulls/Wasp", hull);

		GameObject weapon = Part(null, "Weapon", Vector3.zero);
		Part(weapon, "Emitter", new Vector3(0, 0, 1));
		weapon.AddComponent<WeaponParticleController>().flare = new GameObject("Flare");
		// The same weapon object is registered under a Left and a Right path for each of the four
		// weapons.
		foreach (string name in new string[] { "Blaster", "Railgun", "Laser", "ChargeCannon" })
		{
			Resources.AddPrefab("Parts/Weapons/" + name + "Left", weapon);
			Resources.AddPrefab("Parts/Weapons/" + name + "Right", weapon);
		}

		GameObject shot = Part(null, "Shot", Vector3.zero);
		shot.AddComponent<AudioSource>();
		shot.AddComponent<Rigidbody>();
		shot.AddComponent<ProjectileManager>();
		// Only projectile weapons get a shot prefab here; the Laser and Railgun line prefabs are
		// added by the test that needs them.
		Resources.AddPrefab("Weapons/BlasterShot", shot);
		Resources.AddPrefab("Weapons/ChargeCannonShot", shot);
	}

	static Object[] Shots()
	{
		return Object.FindObjectsOfType(typeof(ProjectileController));
	}

	/// <summary>Flares that ShipWeaponsController.Fire lit on a weapon, one a shot.</summary>
	static int Flares(GameObject weapon)
	{
		// The prefab's one child is Emitter, so every child beyond it is a flare.
		return weapon.transform.childCount - 1;
	}

	/// <summary>A hit as a projectile reports it: the four damage RPCs to the ship's owner.</summary>
	void Hit(string from, float damage)
	{
		// Sent to view.owner, the peer that owns the ship, in the order type, source, value.
		uLink.NetworkView view = uLink.NetworkView.Get(status);
		view.RPC("DamageType", view.owner, ShipStatusController.TypeOfDamage.Projectile);
		view.RPC("DamageFrom", view.owner, from);
		view.RPC("DamageValue", view.owner, damage);
	}

	/// <summary>Another player, Bob, on another peer (player 1), with his ship.</summary>
	static GameObject Bob()
	{
		// Bob is player 1, his ship 200 units from the spawn and registered in his player details.
		NetworkPlayersManager.instance.AddNewPlayer(new uLink.NetworkPlayer(1), "Bob", "Bob", 2);
		GameObject bob = Part(null, "Bob", new Vector3(0, 0, 200));
		bob.AddComponent<uLink.NetworkView>().owner = new uLink.NetworkPlayer(1);
		NetworkPlayersManager.instance.GetPlayerDetails("Bob").ship = bob;
		return bob;
	}

	/// <summary>The account's model as the lobby sends it at the next login.</summary>
	static PlayerModel Account()
	{
		// Logging out and in again makes the lobby send the model once more; the one frame lets it
		// arrive before it is read.
		uLobby.AccountManager.LogOut();
		uLobby.AccountManager.LogIn("ace@example.org", "pw");
		Engine.Step(1);
		return NetworkPlayersManager.playerModel;
	}

	void NoPowerGeneration()
	{
		// Two zeros make the reactor generate nothing at any charge, so the capacitor changes only
		// by what is spent.
		status.powerDistributionCurve = new DistributionCurve(new float[] { 0, 0 });
	}

	[TearDown]
	public void TearDown()
	{
		Engine.Out = System.Console.Out;
	}

	// ShipStatusController

	[Test]
	public void DamageTakesTheShieldFirstThenOnlyTheRestFromHitPoints()
	{
		Fly();
		// Shield 50: 20 damage leaves 30 and hit points stay at 100; the next 30 empties the
		// shield exactly, so no hit points are lost.
		Hit("Bob", 20);
		Assert.AreEqual(30, status.shieldValue, 0.001);
		Assert.AreEqual(100, status.hitPoints, 0.001);
		Hit("Bob", 30);
		Assert.AreEqual(0, status.shieldValue);
		Assert.AreEqual(100, status.hitPoints, 0.001);
		Hit("Bob", 30);
		Assert.AreEqual(70, status.hitPoints, 0.001);
		status.shieldValue = 10;
		// With 10 shield left, 30 damage takes the 10 and the remaining 20 goes to hit points: 70
		// - 20 = 50.
		Hit("Bob", 30);
		Assert.AreEqual(0, status.shieldValue);
		Assert.AreEqual(50, status.hitPoints, 0.001);
	}

	[Test]
	public void DeathCountsTheDeathAndScoresTheKillersOwner()
	{
		Fly();
		// Bob's ship, flown from this peer: the Score for his kill reaches this peer's player.
		GameObject bob = Bob();
		// Bob's ship is owned by this peer, so the Score for his kill comes back here as this
		// peer's kill.
		uLink.NetworkView.Get(bob).owner = uLink.Network.player;
		bob.AddComponent<ShipStatusController>().enabled = false;
		// 200 damage exceeds 50 shield plus 100 hit points, so the ship dies; hit points stop at 0
		// and the camera moves to the overview.
		Hit("Bob", 200);
		Assert.IsTrue(status.dead);
		Assert.AreEqual(0, status.hitPoints);
		Assert.AreEqual(Time.time + 10, status.respawnTime, 0.001);
		Assert.AreEqual(new Vector3(0, 50, 0), status.cam.transform.position);
		Assert.AreEqual(1, NetworkPlayersManager.instance.playerDeaths);
		Assert.AreEqual(1, NetworkPlayersManager.instance.playerKills);
		// The lobby counted the death and the kill as well, so the model resent at login shows 1
		// of each.
		PlayerModel account = Account();
		Assert.AreEqual(1, account.deaths);
		Assert.AreEqual(1, account.kills);
	}

	[Test]
	public void ShieldRechargesAfterItsDelayPaidByTheCapacitor()
	{
		Fly();
		NoPowerGeneration();
		// Shield 50 - 30 = 20; 145 frames are 2.9 s, still inside the 3 s delay, so nothing
		// recharges and the capacitor stays full.
		Hit("Bob", 30);
		Engine.Step(145);
		Assert.AreEqual(20, status.shieldValue, 0.001);
		Assert.AreEqual(100, status.capacitorCapacity, 0.001);
		// 200 frames are 4 s, so 1 s of charge at 5/s gives 25; a full charge of 50 costs 2, so
		// these 5 points cost 0.2.
		Engine.Step(55);
		Assert.AreEqual(25, status.shieldValue, 0.2);
		Assert.AreEqual(100 - 2 * 5 / 50f, status.capacitorCapacity, 0.01);
		float shield = status.shieldValue;
		// Too little power to pay for a frame of charge, so the shield stays where it was.
		status.capacitorCapacity = 0.001f;
		Engine.Step(10);
		Assert.AreEqual(shield, status.shieldValue);
	}

	[Test]
	public void CapacitorRefillsAlongTheReactorCurve()
	{
		Fly();
		// Empty, the reactor gives 10/s; at 80 of 100 the curve from 10 to 5 gives 10 - 5 × 0.8 =
		// 6/s.
		status.capacitorCapacity = 0;
		Engine.Step(1);
		Assert.AreEqual(10 * Engine.FrameTime, status.capacitorCapacity, 0.001);
		status.capacitorCapacity = 80;
		Engine.Step(1);
		Assert.AreEqual(80 + 6 * Engine.FrameTime, status.capacitorCapacity, 0.001);
		// Generation stops at the capacity of 100.
		status.capacitorCapacity = 99.99f;
		Engine.Step(1);
		Assert.AreEqual(100, status.capacitorCapacity);
	}

	// ShipMovementController and ShipInputControl

	[Test]
	public void InputFliesAndFiresOnlyWhileControllable()
	{
		Fly();
		Do("key W");
		Assert.Greater(move.throttle, 0);
		Assert.Greater(ship.rigidbody.velocity.z, 0);

		// With chat open, the fire key does nothing: the clip stays at 20 and no shot exists.
		NetworkChatManager.instance.chatActive = true;
		Do("key Mouse0");
		Assert.AreEqual(20, weapons.leftWeaponController.clip);
		Assert.AreEqual(0, Shots().Length);
	}

	[Test]
	public void ThrottleEasesInStrafePushesSidewaysBoostDoublesAndCostsPower()
	{
		Fly();
		// Input is disabled, so throttle, axis and boost come only from the Set calls below.
		ship.GetComponent<ShipInputControl>().enabled = false;
		NoPowerGeneration();
		move.SetThrottle(1);
		Engine.Step(1);
		// The throttle set to 1 moves only 0.04 toward it in one frame.
		Assert.AreEqual(0.04f, move.throttle, 0.0001);
		Assert.IsTrue(move.forwardActive);

		move.SetThrottle(0);
		move.SetHorizontalAxis(1);
		// Two frames let the strafe start; the velocity gained over the next 10 frames is the
		// plain rate.
		Engine.Step(2);
		float x = ship.rigidbody.velocity.x;
		Engine.Step(10);
		float plain = ship.rigidbody.velocity.x - x;
		Assert.Greater(plain, 0);

		move.SetBoost(true);
		Engine.Step(1);
		x = ship.rigidbody.velocity.x;
		float capacitor = status.capacitorCapacity;
		Engine.Step(10);
		// Boost doubles the gain over the same 10 frames, and the capacitor pays 10/s for them.
		Assert.AreEqual(2 * plain, ship.rigidbody.velocity.x - x, 0.0001);
		Assert.AreEqual(capacitor - 10 * 10 * Engine.FrameTime, status.capacitorCapacity, 0.001);

		// Less power than a frame of boost costs: no boost.
		status.capacitorCapacity = 0.1f;
		Engine.Step(1);
		x = ship.rigidbody.velocity.x;
		Engine.Step(10);
		Assert.AreEqual(plain, ship.rigidbody.velocity.x - x, 0.0001);
	}

	[Test]
	public void TheSecondControlModeTurnsNotWithoutInput()
	{
		Fly();
		// In Mode2, 10 frames with no input leave the rotation unchanged.
		ship.GetComponent<ShipInputControl>().mode = ShipInputControl.ControlModes.Mode2;
		Engine.Step(10);
		Assert.AreEqual(Quaternion.identity, ship.transform.rotation);
	}

	// ShipWeaponsController and the weapon controllers

	[Test]
	public void ProjectileWeaponFiresAtItsRateFromTheClip()
	{
		Fly();
		weapons.SetLeftWeaponActive(true);
		// 50 frames are 1 s, so at 4 shots/s the clip goes from 20 to 16.
		Engine.Step(50);
		Assert.AreEqual(16, weapons.leftWeaponController.clip);
		// Each shot reached ShipWeaponsController.Fire: a projectile, and a flare on the left weapon.
		Assert.AreEqual(4, Shots().Length);
		Assert.AreEqual(4, Flares(weapons.leftWeapon));
		Assert.AreEqual(0, Flares(weapons.rightWeapon));
	}

	[Test]
	public void EmptyClipReloadsFromTheCapacitorThenWaits()
	{
		Fly();
		NoPowerGeneration();
		WeaponController gun = weapons.rightWeaponController;
		// The last round is fired, then the clip is reloaded at once from the capacitor, 20 rounds
		// at 1 power each.
		gun.clip = 1;
		weapons.SetRightWeaponActive(true);
		Engine.Step(2);
		Assert.AreEqual(20, gun.clip);
		Assert.AreEqual(100 - 20, status.capacitorCapacity, 0.001);
		// After the reload, no shot comes until the 2 s have passed (98 frames gives none, 103
		// gives one).
		Engine.Step(96);
		Assert.AreEqual(20, gun.clip);
		Engine.Step(5);
		Assert.AreEqual(19, gun.clip);
	}

	[Test]
	public void WeaponWithoutClipPaysEachShotUntilPowerRunsLow()
	{
		Fly();
		NoPowerGeneration();
		// Without a clip every shot costs 5 directly: 12 → 7 → 2, and 2 is less than a shot costs,
		// so firing stops.
		weapons.leftWeaponModel.clipSize = 0;
		weapons.leftWeaponModel.powerConsumption = 5;
		status.capacitorCapacity = 12;
		weapons.SetLeftWeaponActive(true);
		Engine.Step(100);
		Assert.AreEqual(2, status.capacitorCapacity, 0.001);
	}

	[Test]
	public void BeamDrainsPowerAndStopsWhenEmpty()
	{
		Fly("weapon.Laser");
		NoPowerGeneration();
		// 0.5 power keeps the beam going past 10 frames; by 30 frames it has run dry and turned
		// itself off.
		status.capacitorCapacity = 0.5f;
		weapons.SetRightWeaponActive(true);
		Engine.Step(10);
		Assert.IsTrue(weapons.rightWeaponController.active);
		Engine.Step(20);
		Assert.IsFalse(weapons.rightWeaponController.active);
		Assert.Less(status.capacitorCapacity, 0.02);
	}

	[Test]
	public void ChargeWeaponFiresAChargedShotNamedAfterTheWeapon()
	{
		Fly("weapon.ChargeCannon");
		NoPowerGeneration();
		// Holding the trigger for 50 frames charges at a cost of 1 power; releasing fires the
		// single charged shot.
		weapons.SetRightWeaponActive(true);
		Engine.Step(50);
		Assert.AreEqual(99, status.capacitorCapacity, 0.001);
		weapons.SetRightWeaponActive(false);
		// The shot carries the charged damage, and "Cannon" in its name gives it an area.
		ProjectileController shot = (ProjectileController)Shots()[0];
		Assert.AreEqual(40 * 1, shot.damage, 0.01);
		Assert.AreEqual(0.5f, shot.AOErange);
		Assert.AreEqual(1, Flares(weapons.rightWeapon));
		// The shot's RPC arrived with as many arguments as its method takes.
		StringAssert.DoesNotContain("arguments but was sent", log.ToString());
	}

	/// <summary>Counts the stop RPCs that reach the ship's view.</summary>
	public class StopSpy : MonoBehaviour
	{
		/// <summary>
		/// Incremented by the EndCharge and EndBeam RPCs that reach the ship.
		/// </summary>
		public int endCharge, endBeam;

		[RPC]
		void EndCharge()
		{
			endCharge++;
		}

		[RPC]
		void EndBeam(ItemWeaponModel weaponModel)
		{
			endBeam++;
		}
	}

	[Test]
	public void ChargeAndBeamSendTheirStopOnlyWhenTheyWereFiring()
	{
		// Laser, a beam, on the right; ChargeCannon on the left.
		Fly("weapon.Laser", null, "weapon.ChargeCannon");
		StopSpy spy = ship.AddComponent<StopSpy>();
		// The in-game menu stops the weapons every frame; none of them was firing.
		Do("key Escape", "wait 0.3");
		Assert.AreEqual(0, spy.endCharge);
		Assert.AreEqual(0, spy.endBeam);
		Assert.AreEqual(0, Shots().Length);

		Do("click Continue");
		weapons.SetLeftWeaponActive(true);
		weapons.SetRightWeaponActive(true);
		// Both fire for 5 frames and are released; the menu opened afterwards must not send a
		// second stop.
		Engine.Step(5);
		weapons.SetLeftWeaponActive(false);
		weapons.SetRightWeaponActive(false);
		Do("key Escape", "wait 0.3");
		Assert.AreEqual(1, spy.endCharge);
		Assert.AreEqual(1, spy.endBeam);
		Assert.AreEqual(1, Shots().Length);
	}

	[Test]
	public void AimIsTheFirstThingAheadOfTheCamera()
	{
		Fly();
		// The camera sits at (0, 1, -23), looking along z.
		Assert.AreEqual(new Vector3(0, 1, 77), weapons.aimPoint);
		GameObject rock = Part(null, "Rock", new Vector3(0, 1, 30));
		rock.AddComponent<Collider>();
		Engine.Step(1);
		// The aim point stops at the rock's surface, half a unit in front of its centre.
		Assert.AreEqual(new Vector3(0, 1, 29.5f), weapons.aimPoint);
		// Closer than 5 units the aim stays 5 units ahead.
		rock.transform.position = new Vector3(0, 1, -20);
		Engine.Step(1);
		// The rock is now 3 units ahead, so the aim stays at -23 + 5 = -18.
		Assert.AreEqual(new Vector3(0, 1, -18), weapons.aimPoint);
	}

	[Test]
	public void BeamAndInstantShotLinesStartAtTheWeapon()
	{
		Fly("weapon.Laser", null, "weapon.Railgun");
		foreach (string name in new string[] { "LaserShot", "RailgunShot" })
		{
			GameObject shot = Part(null, name, Vector3.zero);
			shot.AddComponent<LineRenderer>();
			Resources.AddPrefab("Weapons/" + name, shot);
		}
		weapons.SetLeftWeaponActive(true);
		weapons.SetRightWeaponActive(true);
		Engine.Step(2);
		Assert.AreEqual(new Vector3(-1, 0, -20), ((InstantController)Object.FindObjectsOfType(typeof(InstantController))[0]).line.positions[0]);
		Assert.AreEqual(new Vector3(1, 0, -20), ((BeamController)Object.FindObjectsOfType(typeof(BeamController))[0]).line.positions[0]);
	}

	// Specials and pickups

	[Test]
	public void SpecialUsesAResourceAfterItsCooldown()
	{
		Fly();
		// Right after spawning the special is still cooling down, so the first F uses nothing.
		status.AddResource(2);
		Do("key F");
		Assert.AreEqual(2, status.resource);
		Do("wait 3", "key F");
		Assert.AreEqual(1, status.resource);
		// An F right after a use falls within the 3 s cooldown and is ignored; with no resource
		// left, later presses change nothing.
		Do("key F");
		Assert.AreEqual(1, status.resource);
		Do("wait 3", "key F", "wait 3", "key F");
		Assert.AreEqual(0, status.resource);
	}

	[Test]
	public void MissileTurnsTowardsTheLockedTarget()
	{
		Fly();
		GameObject missile = Part(null, "Missile", Vector3.zero);
		missile.AddComponent<AudioSource>();
		missile.AddComponent<Rigidbody>();
		missile.AddComponent<ProjectileManager>();
		missile.AddComponent<MissileController>();
		Resources.AddPrefab("Weapons/Missile", missile);
		GameObject bob = Bob();
		// Bob is off to the ship's right; after 0.5 s the locked missile must have turned toward
		// positive x.
		bob.transform.position = new Vector3(100, 0, -20);
		InGameHUD.instance.target = bob;
		InGameHUD.instance.locked = true;
		status.AddResource(1);
		Do("wait 3", "key F", "wait 0.5");
		Assert.Greater(((MissileController)Object.FindObjectsOfType(typeof(MissileController))[0]).transform.forward.x, 0.1);
	}

	[Test]
	public void CloakHidesTrailsUntilItEndsOrTheShipFires()
	{
		Fly(null, "hull.Wasp");
		TrailControl trails = ship.GetComponent<TrailControl>();
		status.AddResource(2);
		// Waits out the Wasp's cooldown before using its special; cloaking turns off the trails
		// and turns on the camera's grayscale.
		Do("wait 20", "key F");
		Assert.IsTrue(SpecialController.instance.active);
		Assert.IsFalse(trails.trailsOn);
		Assert.IsTrue(status.cam.GetComponent<GrayscaleEffect>().enabled);
		// After 13 s the cloak has ended and both effects are undone.
		Do("wait 13");
		Assert.IsFalse(SpecialController.instance.active);
		Assert.IsTrue(trails.trailsOn);
		Assert.IsFalse(status.cam.GetComponent<GrayscaleEffect>().enabled);

		// Firing right after cloaking ends it at once.
		Do("wait 20", "key F", "key Mouse0");
		Assert.IsFalse(SpecialController.instance.active);
		Assert.IsTrue(trails.trailsOn);
	}

	[Test]
	public void PickupGivesAResourceAndRespawns()
	{
		Fly();
		GameObject pickup = Part(null, "Pickup", new Vector3(0, 0, 5));
		pickup.AddComponent<uLink.NetworkView>();
		Collider trigger = pickup.AddComponent<Collider>();
		PickupSpawner spawner = pickup.AddComponent<PickupSpawner>();
		// The engine stand-in simulates no triggers: the message is sent as the physics would.
		Engine.Invoke(spawner, "OnTriggerEnter", new object[] { ship.collider });
		// Collecting gives 1 resource and turns the trigger off; 4.9 s later it is still off, and
		// by 5.1 s it is on again.
		Assert.AreEqual(1, status.resource);
		Assert.IsFalse(trigger.enabled);
		Do("wait 4.9");
		Assert.IsFalse(spawner.availableForCollection);
		Do("wait 0.2");
		Assert.IsTrue(trigger.enabled);

		status.AddResource(2);
		// At 3 resources the pickup is refused: the count stays at 3 and the spawner stays
		// available.
		Engine.Invoke(spawner, "OnTriggerEnter", new object[] { ship.collider });
		Assert.AreEqual(3, status.resource);
		Assert.IsTrue(spawner.availableForCollection);
	}

	[Test]
	public void MineExplodesOnShipsInRange()
	{
		Fly();
		// Named Bob so the blast counts as another player's; 10 units from the ship it does not go
		// off.
		GameObject mine = Part(null, "Bob", new Vector3(0, 0, -10));
		mine.AddComponent<Collider>();
		mine.AddComponent<MineController>().damage = 20;
		Engine.Step(2);
		Assert.AreEqual(50, status.shieldValue);
		// 3 units away it explodes: shield 50 - 20 = 30, and the mine is destroyed.
		mine.transform.position = new Vector3(0, 0, -17);
		Engine.Step(1);
		Assert.AreEqual(30, status.shieldValue, 0.001);
		Assert.IsTrue(mine == null);
		// Its damage type reached DamageType as the enum that the method takes.
		StringAssert.DoesNotContain("DamageType takes", log.ToString());
	}

	[Test]
	public void AreaDamageReachesShipsInRange()
	{
		Fly();
		// Ace's rocket detonating, as ProjectileController does (the shot's prefab is not written);
		// on this one peer the only ship is the shooter's own.
		GameObject rocket = Part(null, "Ace", new Vector3(0, 0, -12));
		// 8 units from the ship, outside the radius of 5, so no damage.
		AOE.DoAOE(rocket, 5, rocket.transform.position, ship, rocket.transform.position, 25);
		Assert.AreEqual(50, status.shieldValue);
		rocket.transform.position = new Vector3(0, 0, -16);
		// 4 units away is inside the radius, so the full 25 lands on the shield.
		AOE.DoAOE(rocket, 5, rocket.transform.position, ship, rocket.transform.position, 25);
		Assert.AreEqual(25, status.shieldValue, 0.001);
	}

	// InGameHUD

	[Test]
	public void HudListsPlayersInTheirColours()
	{
		Fly();
		Bob();
		// Each colour channel is taken halfway to white: 0 gives 7F, 0.5 gives BF and 1 gives FF;
		// a disconnected player is shown grey.
		NetworkPlayersManager.instance.GetPlayerDetails("Ace").color = new Color(1, 0, 0.5f, 1);
		NetworkPlayersManager.instance.GetPlayerDetails("Bob").connected = false;
		Engine.Step(1);
		StringAssert.Contains("<color=#FF7FBFA0>Ace</color> - K0/D0", Engine.ScreenText);
		StringAssert.Contains("<color=#808080A0>Bob</color> - K0/D0", Engine.ScreenText);
	}

	[Test]
	public void HudBarsShowPercentagesInThresholdColours()
	{
		Fly();
		status.shieldValue = 5;
		// Marking the shield as just hit stops it from recharging in the rendered frame: 5 of 50
		// is 10% in red, 20 of 100 is 20% in yellow.
		status.lastShieldDamageTime = Time.time;
		status.hitPoints = 20;
		Engine.Step(1);
		StringAssert.Contains("[label] <color=#ff0000ff>10%</color>", Engine.ScreenText);
		StringAssert.Contains("[label] <color=#ffff00ff>20%</color>", Engine.ScreenText);
		StringAssert.Contains("[label] 100%", Engine.ScreenText);
	}

	[Test]
	public void HudShowsAWeaponWithoutClipReady()
	{
		Fly();
		// A weapon without a clip, at clip 0, must not be shown as reloading.
		weapons.rightWeaponModel.clipSize = 0;
		weapons.rightWeaponController.clip = 0;
		Engine.Step(1);
		StringAssert.DoesNotContain("Reloading", Engine.ScreenText);
	}

	[Test]
	public void ADestroyedLevelCameraHandsBackToTheShipsCamera()
	{
		Fly();
		// Destroys the Overview camera; the next frames must neither log an error about it nor
		// leave the ship's camera inactive.
		Object.Destroy(GameObject.Find("LevelCameras").transform.GetChild(0).gameObject);
		Engine.Step(2);
		StringAssert.DoesNotContain("has been destroyed", log.ToString());
		Assert.IsTrue(status.cam.activeSelf);
	}

	[Test]
	public void RespawnButtonAppearsWhenTheWaitIsOver()
	{
		Fly();
		Bob();
		Hit("Bob", 200);
		// At 9 s the respawn wait is not over, so there is no Respawn button and clicking it
		// throws.
		Do("wait 9");
		StringAssert.Contains("[label] You died", Engine.ScreenText);
		Assert.Throws<System.InvalidOperationException>(() => Do("click Respawn"));
		ship.transform.position = new Vector3(0, 0, 40);
		// The respawn puts the ship back at the spawn with full hit points, wherever it was moved,
		// and its camera back at its offset.
		Do("wait 1.1", "click Respawn");
		Assert.IsFalse(status.dead);
		Assert.AreEqual(100, status.hitPoints);
		Assert.AreEqual(new Vector3(0, 0, -20), ship.transform.position);
		Assert.AreEqual(new Vector3(0, 1, -23), status.cam.transform.position);
	}
}
