/*
 * Drives a fired beam each frame. LateUpdate casts a ray along the object's forward axis and
 * stretches the LineRenderer from its position to the hit point, or to 100 units out when nothing
 * is hit. On a hit it stores the collision point and reports damage to a Player-tagged target.
 * SetOwner and SetStats supply the owner and damage that Collide reads, and Start caches the line.
 */
using WelteVia;
using System;
using UnityEngine;

public class BeamController : ShotController
{
    public ItemWeaponModel model;
    public LineRenderer line;

    private void Collide(Collider collider)
    {
        if (base.owner.name == NetworkPlayersManager.playerHandle && (collider.tag == "Player"))
        {
            InGameHUD.instance.CrosshairFlash();
            uLink.NetworkView networkView = uLink.NetworkView.Get(collider.gameObject.GetComponent<ShipStatusController>());
            uLink.NetworkPlayer ownerPlayer = networkView.owner;
            networkView.RPC<Vector3>("DamagePoint", ownerPlayer, base.collisionPoint);
            networkView.RPC<ShipStatusController.TypeOfDamage>("DamageType", ownerPlayer, ShipStatusController.TypeOfDamage.Projectile);
            networkView.RPC<string>("DamageFrom", ownerPlayer, base.gameObject.name);
            networkView.RPC<float>("DamageValue", ownerPlayer, base.damage);
        }
    }

    private void LateUpdate()
    {
        RaycastHit hit;
        Ray ray = new Ray(base.gameObject.transform.position, base.gameObject.transform.forward);
        // This endpoint is used only when the ray hits nothing; the raycast itself has no length
        // limit.
        Vector3 pointToHit = ray.GetPoint(100f);
        if (Physics.Raycast(ray, out hit))
        {
            this.line.SetPosition(0, base.transform.position);
            this.line.SetPosition(1, hit.point);
            // Stored before Collide because Collide sends base.collisionPoint as the damage point.
            base.collisionPoint = hit.point;
            // Runs every frame while the ray stays on a target, so that target receives a full set
            // of damage RPCs at base.damage each frame.
            this.Collide(hit.collider);
        }
        else
        {
            this.line.SetPosition(0, base.transform.position);
            this.line.SetPosition(1, pointToHit);
        }
    }

    /// <summary>
    /// Private, so other scripts reach it through SendMessage, as MissileSpecial does with
    /// SetOwner.
    /// </summary>
    private void SetOwner(GameObject newOwner)
    {
        base.owner = newOwner;
    }

    private void SetStats(ItemWeaponModel model)
    {
        this.model = model;
        base.damage = model.damage;
    }

    private void Start()
    {
        this.line = base.gameObject.GetComponent<LineRenderer>();
    }
}
