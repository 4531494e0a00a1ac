/*
 * Homing missile. Only the client that owns its network view steers it. It takes the HUD's target
 * when the HUD reports a lock and turns toward it. It sweeps a line from its last position to find
 * hits, deals area damage of radius 3 on contact and detonates. It also detonates after 10
 * seconds, and speeds up until its speed reaches 10.
 */
using UnityEngine;

public class MissileController : MonoBehaviour {
	public float velocity = 0;
	private Vector3 lastPos;
	public GameObject owner;
	private bool collided = false;
	private Vector3 collisionPoint;
	/// <summary>
	/// Default damage until SetStats replaces it with the model's value.
	/// </summary>
	private float damage = 150F;
	private float creationTime;
	private GameObject target = null;

	void Start () {
		lastPos = gameObject.transform.position;
		creationTime = Time.time;
	}

	bool IsControllable() {
		if (uLink.NetworkView.Get(this).isMine){
			return true;
		}
		else
			return false;
	}

	private void LateUpdate () {
		if (IsControllable()) {
			if (InGameHUD.instance.target != null && InGameHUD.instance.locked == true) {
				// The target is kept after the lock ends, so the missile goes on homing on the
				// last locked object.
				target = InGameHUD.instance.target;
			}
			
			if (target  != null) {
				Vector3 dif = (target.transform.position - gameObject.transform.position);
				Quaternion lookDir = Quaternion.LookRotation(dif);
				float turnAmount = 1.0F;
				// Slerp by 1 × deltaTime turns a share of the remaining angle each frame, about
				// 1/60 of it at 60 frames per second.
				gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, lookDir, turnAmount * Time.deltaTime);
			}
			
			RaycastHit hit;
			// Starting one unit behind the last position lengthens the swept segment, so movement
			// between frames doesn't skip a collider.
			if (Physics.Linecast(lastPos - transform.forward, transform.position, out hit)) {
				// Hits on the missile's own collider or the owner's are ignored.
				if (hit.collider != gameObject.collider && hit.collider != owner.collider) {
					gameObject.transform.position = hit.point;
					collisionPoint = hit.point;
					AOE.DoAOE(gameObject, 3.0F, lastPos, owner, collisionPoint, damage);
					Detonate();
				}
			}
			lastPos = gameObject.transform.position;
			
			if (Time.time > creationTime + 10.0F) {
				Detonate();
			}
			
			// A sqrMagnitude under 100 means a speed under 10; below that it gains 20 units per
			// second, per second, along its forward axis.
			if(rigidbody.velocity.sqrMagnitude < 100F){
				rigidbody.velocity += gameObject.transform.forward * Time.deltaTime * 20F;
			}
		}
	}

	private void Collide(Collider collider) {
		// Sends the four damage RPCs to the owner of the target ship's network view, only from the
		// owner's own client and only for Player-tagged colliders.
		if (owner.name == NetworkPlayersManager.playerHandle && collider.tag == "Player") {
			InGameHUD.instance.CrosshairFlash();
			
			uLink.NetworkView nv = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
			uLink.NetworkPlayer recipient = nv.owner;
			nv.RPC ("DamagePoint", recipient, collisionPoint);
			nv.RPC ("DamageType", recipient, ShipStatusController.TypeOfDamage.Explosive);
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
		rigidbody.velocity = gameObject.transform.forward * velocity;
	}

	private void SetOwnerTeam(Collider[] colliders) {
		for (int i=0; i < colliders.Length; i++) {
		}
	}
}
