/*
 * Base weapon state. FireStart and FireStop toggle active, which subclass Update methods read, and
 * Reload refills the clip from the capacitor.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	
	public WelteVia.ItemWeaponModel model;
	public bool active = false;
	public string side;
	public float secondsBetweenShots;
	public float nextPossibleShotTime;
	public float lastReloadTime;
	public int clip;
	
	public virtual void FireStart() {
		active = true;
	}
	
	public virtual void FireStop() {
		active = false;
	}
	
	public virtual void Reload() {
		if (model.clipSize != 0 && Time.time > lastReloadTime + model.clipReloadTime && clip != model.clipSize) {
			int amountToReload = model.clipSize - clip;
			// Cost grows with missing rounds, e.g. 4 of 10 left at 2 each costs 12, paid only if
			// the capacitor holds strictly more.
			float powerToReload = amountToReload * model.powerConsumption;
			if (ShipStatusController.instance.capacitorCapacity > powerToReload) {
				// Starts the reload window during which subclasses hold fire.
				lastReloadTime = Time.time;
				ShipStatusController.instance.capacitorCapacity -= powerToReload;
				clip += amountToReload;
			}
		}
	}

	public virtual void DrawWeaponHUD() {
	}

	public void SetModel(WelteVia.ItemWeaponModel newModel) {
		model = newModel;
	}
}
