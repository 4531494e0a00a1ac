/*
 * Applies area damage. DoAOE gathers colliders within range of self and keeps those tagged Player
 * that have a clear line of sight from pos. Collide then sends four damage RPCs to each such
 * ship's network owner. The RPCs are sent only by the client whose handle matches owner's name, so
 * the firing player reports the damage once.
 */
using System;
using UnityEngine;

public class AOE : MonoBehaviour
{
    public static void Collide(Collider collider, GameObject owner, Vector3 point, float damage, GameObject self)
    {
        // Every other client skips this, so a hit is not reported again by each peer that
        // simulates it.
        if (owner.name == NetworkPlayersManager.playerHandle && (collider.tag == "Player"))
        {
            InGameHUD.instance.CrosshairFlash();
            uLink.NetworkView networkView = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
            uLink.NetworkPlayer ownerPlayer = networkView.owner;
            networkView.RPC<Vector3>("DamagePoint", ownerPlayer, point);
            networkView.RPC<ShipStatusController.TypeOfDamage>("DamageType", ownerPlayer, ShipStatusController.TypeOfDamage.Projectile);
            networkView.RPC<string>("DamageFrom", ownerPlayer, self.name);
            networkView.RPC<float>("DamageValue", ownerPlayer, damage);
        }
    }

    public static void DoAOE(GameObject self, float range, Vector3 pos, GameObject owner, Vector3 point, float damage)
    {
        Collider[] colliders = Physics.OverlapSphere(self.transform.position, range);
        for (int i = 0; i < colliders.Length; i++)
        {
            RaycastHit hit;
            // The linecast from pos must first strike a Player-tagged collider. A wall or other
            // untagged object in between excludes that target.
            if (((colliders[i].tag == "Player") && Physics.Linecast(pos, colliders[i].transform.position, out hit)) && (hit.collider.tag == "Player"))
            {
                Collide(colliders[i], owner, point, damage, self);
            }
        }
    }
}
