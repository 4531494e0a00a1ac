using System;
using UnityEngine;

public class AOE : MonoBehaviour
{
    public static void Collide(Collider collider, GameObject owner, Vector3 point, float damage, GameObject self)
    {
        if (owner.name == NetworkPlayersManager.playerHandle && (collider.tag == "Player"))
        {
            InGameHUD.instance.CrosshairFlash();
            uLink.NetworkView networkView = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
            uLink.NetworkPlayer owner2 = networkView.owner;
            networkView.RPC<Vector3>("DamagePoint", owner2, point);
            networkView.RPC<ShipStatusController.TypeOfDamage>("DamageType", owner2, ShipStatusController.TypeOfDamage.Projectile);
            networkView.RPC<string>("DamageFrom", owner2, self.name);
            networkView.RPC<float>("DamageValue", owner2, damage);
        }
    }

    public static void DoAOE(GameObject self, float range, Vector3 pos, GameObject owner, Vector3 point, float damage)
    {
        Collider[] overlapSphere = Physics.OverlapSphere(self.transform.position, range);
        for (int i = 0; i < overlapSphere.Length; i++)
        {
            RaycastHit hit;
            if (((overlapSphere[i].tag == "Player") && Physics.Linecast(pos, overlapSphere[i].transform.position, out hit)) && (hit.collider.tag == "Player"))
            {
                Collide(overlapSphere[i], owner, point, damage, self);
            }
        }
    }
}
