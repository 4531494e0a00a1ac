/*
 * Fires physical projectiles from the local ship. While active and past the cooldown, Update fires
 * one volley from the clip, or from the ship's capacitor when clipSize is 0. It sends a Fire RPC
 * to the server for each pellet, starting at the Emitter child with a random spread. An empty clip
 * calls Reload, which refills once the reload window has passed. DrawWeaponHUD shows the weapon as
 * Ready, Power Low or Reloading.
 */
using UnityEngine;

public class ProjectileWeaponController : WeaponController {
	private GameObject emitter;
	
	public void Start(){
		// Shots per second become seconds per shot, e.g. fireRate 2 gives 0.5; Start expects model
		// set and an Emitter child.
		secondsBetweenShots = 1/model.fireRate;
		clip = model.clipSize;
		emitter = transform.Find("Emitter").gameObject;
	}
	
	public override void FireStart() {
		base.FireStart();
		if (active) {
			Debug.Log("Firing");
		}
	}
	
	public void Update () {
		if (active && Time.time > nextPossibleShotTime) {
			// Clip path: the weapon must have a clip, the last reload must have finished and at
			// least one round must remain.
			if (model.clipSize != 0 && Time.time > lastReloadTime + model.clipReloadTime && clip > 0) {
				nextPossibleShotTime = Time.time + secondsBetweenShots;
				clip--;

				ShipWeaponsController manager = ShipWeaponsController.instance;
				for (int i=0; i < model.projectilesPerShort; i++) {
					// Spread cone in degrees: accuracy 0.5 gives 22.5, so each axis is offset by a
					// random value in [-11.25, 11.25].
					float accuracy = (1.0F - model.accuracy) * 45.0F;
					float accuracyX = UnityEngine.Random.Range(0, accuracy) - accuracy / 2;
					float accuracyY = UnityEngine.Random.Range(0, accuracy) - accuracy / 2;
					Vector3 dif = gameObject.transform.position - ShipWeaponsController.instance.aimPoint;
					dif.Normalize(); 
					// Adds the x and y parts of the unit vector from the aim point to the weapon,
					// each within [-1, 1], plus the spread, to the weapon's pitch and yaw; roll is
					// zero.
					Vector3 rot = new Vector3(gameObject.transform.rotation.eulerAngles.x + dif.x + accuracyX, gameObject.transform.rotation.eulerAngles.y + dif.y + accuracyY, 0);
					// Projectiles start at the Emitter child; the server gets position, rotation,
					// model and side.
					uLink.NetworkView.Get(manager).RPC("Fire", uLink.RPCMode.Server, emitter.transform.position, rot, model, side);
				}

				ShipStatusController.instance.Shake(model.damage / 1000);
				ShipStatusController.instance.performance += 1;
			} else if (ShipStatusController.instance.capacitorCapacity > model.powerConsumption && model.clipSize == 0) {
				nextPossibleShotTime = Time.time + secondsBetweenShots;
				ShipStatusController.instance.capacitorCapacity -= model.powerConsumption;

				ShipWeaponsController manager = ShipWeaponsController.instance;
				for (int i=0; i < model.projectilesPerShort; i++) {
					float accuracy = (1.0F - model.accuracy) * 45.0F;
					float accuracyX = UnityEngine.Random.Range(0, accuracy) - accuracy / 2;
					float accuracyY = UnityEngine.Random.Range(0, accuracy) - accuracy / 2;
					Vector3 dif = gameObject.transform.position - ShipWeaponsController.instance.aimPoint;
					dif.Normalize(); 
					Vector3 rot = new Vector3(gameObject.transform.rotation.eulerAngles.x + dif.x + accuracyX, gameObject.transform.rotation.eulerAngles.y + dif.y + accuracyY, 0);
					uLink.NetworkView.Get(manager).RPC("Fire", uLink.RPCMode.Server, emitter.transform.position, rot, model, side);
				}

				ShipStatusController.instance.Shake(model.damage / 1000);
				ShipStatusController.instance.performance += 1;
			}
		}
		// Checked every frame, firing or not, so an empty clip keeps retrying Reload until the
		// capacitor can afford it.
		if (model.clipSize != 0 && clip == 0) {
			Reload();
		}
	}
	
	public override void FireStop() {
		base.FireStop();
		if (!active) {
			Debug.Log("Stop Firing");
		}
	}
	
	public override void Reload() {
		// Repeats the base guards; the base method adds the capacitor check before refilling.
		if (model.clipSize != 0 && Time.time > lastReloadTime + model.clipReloadTime && clip != model.clipSize) {
			base.Reload();
		}
	}
	
	public override void DrawWeaponHUD() {
		GUIStyle titleStyle = GUI.skin.FindStyle("WeaponName");
		GUIStyle statusStyle = GUI.skin.FindStyle("WeaponStatus");
		
		GUILayout.Label(model.name, titleStyle, GUILayout.ExpandWidth(true));
		int amountToReload = model.clipSize - clip;
		float powerToReload = amountToReload * model.powerConsumption;
		
		// Ready needs the reload time elapsed and either rounds left or no clip; otherwise Power
		// Low appears when the capacitor can't pay for a full refill.
		if (Time.time > lastReloadTime + model.clipReloadTime && (clip > 0 || model.clipSize == 0)) {
			GUILayout.Label("<color=#00ff00ff>Ready</color>", statusStyle, GUILayout.ExpandWidth(true));
			GUIStyle ammoStyle = GUI.skin.FindStyle("WeaponAmo");
			GUILayout.Label(clip + " / " + model.clipSize, ammoStyle, GUILayout.ExpandWidth(true));
		} else if (ShipStatusController.instance.capacitorCapacity < powerToReload) {
			GUILayout.Label("<color=#ff0000ff>Power Low</color>", statusStyle, GUILayout.ExpandWidth(true));
			GUIStyle ammoStyle = GUI.skin.FindStyle("WeaponAmo");
			GUILayout.Label(clip + " / " + model.clipSize, ammoStyle, GUILayout.ExpandWidth(true));
		} else {
			GUIStyle sliderStyle = GUI.skin.FindStyle("WeaponReloadBar");
			GUIStyle thumbStyle = GUI.skin.FindStyle("WeaponReloadBarThumb");
	
			GUILayout.Label("<color=#ffff00ff>Reloading</color>", statusStyle, GUILayout.ExpandWidth(true));
			
			float timeRemaing = (lastReloadTime + model.clipReloadTime - Time.time);
			// Share of the reload left, e.g. 2 s remaining of 8 gives 0.25; the slider runs from 1
			// on the left to 0 on the right.
			float reloadPercent = timeRemaing / model.clipReloadTime;
			
			GUILayout.HorizontalSlider(reloadPercent, 1, 0, sliderStyle, thumbStyle, GUILayout.ExpandWidth(true));
		}
	}
}
