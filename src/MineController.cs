/*
 * Proximity mine. Each physics step it looks for Player-tagged colliders within 3 units that are
 * not its owner. It sends each of them explosive damage by message and destroys itself on the
 * first step that finds any. SetStats launches it forward at the model's velocity, and SetOwner
 * stops it colliding with its owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineController : MonoBehaviour {
	public float velocity = 0;
	public float damage = 0;
	private Vector3 lastPos;
	public GameObject owner;

	void Start() {
		// As a trigger it doesn't push ships; damage comes only from the overlap check.
		collider.isTrigger = true;	
	}

	void FixedUpdate() {
		Collider[] colliders = Physics.OverlapSphere(gameObject.transform.position, 3F);
		List<Collider> filtered = new List<Collider>();
		for (int i=0; i < colliders.Length; i++) {
			if (colliders[i].tag == "Player" && colliders[i].gameObject != owner) {
				filtered.Add(colliders[i]);
			}
		}

		if (filtered.Count > 0) {
			Collide(filtered);
		}
	}
		
	private void Collide(List<Collider> colliders) {
		for (int i = 0; i < colliders.Count; i++) {
			// DontRequireReceiver keeps targets without these handlers from raising errors; no
			// damage point is sent here.
			colliders[i].gameObject.SendMessage("DamageType", ShipStatusController.TypeOfDamage.Explosive, SendMessageOptions.DontRequireReceiver);
			colliders[i].gameObject.SendMessage("DamageFrom", gameObject.name, SendMessageOptions.DontRequireReceiver);
			colliders[i].gameObject.SendMessage("DamageValue", damage, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	private void SetOwner(GameObject newOwner) {
		owner = newOwner;
		Physics.IgnoreCollision(gameObject.collider, owner.collider);
	}

	private void SetStats(WelteVia.ItemWeaponModel model) {
		damage = model.damage;
		velocity = model.velocity;
		rigidbody.velocity = gameObject.transform.forward * velocity;
	}

	private void SetOwnerTeam(Collider[] colliders) {
		for (int i=0; i < colliders.Length; i++) {
			Physics.IgnoreCollision(gameObject.collider, colliders[i]);
		}
	}
}
