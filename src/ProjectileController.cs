/*
 * Moving shot that keeps its state in ShotController fields. Each late update it sweeps a line
 * from just behind its last position to where physics moved it. A hit on anything but itself or
 * its owner snaps it to the hit point. It then either damages that collider directly (AOErange 0)
 * or deals area damage (AOErange above 0), and detonates. It also detonates 10 seconds after
 * Start.
 */
using UnityEngine;

public class ProjectileController : ShotController {
	public float velocity = 10F;

	private void Start () {
		lastPos = gameObject.transform.position;
		creationTime = Time.time;
	}

	private void FixedUpdate () {
	}

	private void LateUpdate () {
		RaycastHit hit;
		// Starting one unit behind lastPos lengthens the segment so fast shots don't pass through
		// thin colliders between frames.
		if (Physics.Linecast(lastPos - transform.forward, transform.position, out hit)) {
			if (hit.collider != gameObject.collider && hit.collider != owner.collider) {
				gameObject.transform.position = hit.point;
				collisionPoint = hit.point;
				// A negative AOErange deals neither kind of damage but still detonates.
				if (AOErange == 0) {
					Collide(hit.collider);
				}
				if (AOErange > 0) {
					AOE.DoAOE(gameObject, AOErange, lastPos, owner, collisionPoint, damage);
				}
				Detonate();
			}
		}
		lastPos = gameObject.transform.position;

		if (Time.time > creationTime + 10.0F) {
			Detonate();
		}
	}

	private void Collide(Collider collider) {
		// Sends direct damage only from the owner's own client and only to Player-tagged
		// colliders.
		if (owner.name == NetworkPlayersManager.playerHandle && collider.tag == "Player") {
			InGameHUD.instance.CrosshairFlash();

			uLink.NetworkView nv = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
			uLink.NetworkPlayer recipient = nv.owner;
			nv.RPC ("DamagePoint", recipient, collisionPoint);
			nv.RPC ("DamageType", recipient, ShipStatusController.TypeOfDamage.Projectile);
			nv.RPC ("DamageFrom", recipient, gameObject.name);
			nv.RPC ("DamageValue", recipient, damage);
		}
	}

	private void Detonate() {
		gameObject.GetComponent<ProjectileManager>().Destruction();
		Destroy(gameObject);
	}

	private void SetOwner(GameObject newOwner) {
		owner = newOwner;
	}

	private void SetStats(WelteVia.ItemWeaponModel model) {
		damage = model.damage;
		velocity = model.velocity;
		// velocity comes from the model and sets the launch speed once.
		rigidbody.velocity = gameObject.transform.forward * velocity;
	}

	private void SetOwnerTeam(Collider[] colliders) {
		for (int i=0; i < colliders.Length; i++) {
		}
	}
}
