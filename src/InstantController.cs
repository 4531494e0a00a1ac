/*
 * Draws a hitscan beam and applies its damage. Each late update it casts a ray from the object's
 * current pose. It stretches the line renderer from the spawn point to the hit point, or to a
 * point 100 units ahead on a miss, and passes any hit collider to Collide. The object destroys
 * itself 10 seconds after Start, or at once when Collide sends damage to a player ship.
 */
using System;
using UnityEngine;

public class InstantController : ShotController {
	public WelteVia.ItemWeaponModel model;
	public LineRenderer line;
	private float createTime;
	private Vector3 createLocation;

	/// <summary>
	/// Spawn position and time are cached once, so the beam's start stays fixed even if the object
	/// moves.
	/// </summary>
	void Start() {
		line = gameObject.GetComponent<LineRenderer>();
		createTime = Time.time;
		createLocation = gameObject.transform.position;
	}
	
	private void LateUpdate () {
		RaycastHit hit;
		Ray ray = new Ray(gameObject.transform.position, gameObject.transform.forward);	
		Vector3 pointToHit = ray.GetPoint(100.0F);

		if (Physics.Raycast(ray, out hit)) {
			line.SetPosition(0, createLocation);
			line.SetPosition(1, hit.point);
			// Stored before Collide because the DamagePoint RPC sends this value.
			collisionPoint = hit.point;
			Collide(hit.collider);
		} else {
			line.SetPosition(0, createLocation);
			line.SetPosition(1, pointToHit);
		}
		
		if (Time.time > createTime + 10.0F) {
			Destroy(gameObject);
		}
	}

	private void Collide(Collider collider) {
		// Damage goes out only from the client whose player handle equals the owner's name, and
		// only for Player-tagged colliders.
		if (owner.name == NetworkPlayersManager.playerHandle && collider.tag == "Player") {
			InGameHUD.instance.CrosshairFlash();
			
			uLink.NetworkView nv = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
			uLink.NetworkPlayer recipient = nv.owner;
			nv.RPC ("DamagePoint", recipient, collisionPoint);
			nv.RPC ("DamageType", recipient, ShipStatusController.TypeOfDamage.Projectile);
			nv.RPC ("DamageFrom", recipient, gameObject.name);
			nv.RPC ("DamageValue", recipient, damage);
			
			Destroy(gameObject);
		}
	}

	private void SetOwner(GameObject newOwner) {
		owner = newOwner;
	}

	private void SetStats(WelteVia.ItemWeaponModel model) {
		this.model = model;

		/*
		 * Apply stats.
		 */

		damage = model.damage;
	}
}
