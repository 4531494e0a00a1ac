/*
 * Charge weapon. While the trigger is held, Update turns capacitor energy into storedCharge
 * seconds, up to maxCharge. On release, FireStop broadcasts EndCharge and then a Fire RPC carrying
 * a copy of the weapon model whose damage and velocity are multiplied by the stored charge.
 * storedCharge returns to zero on every FireStop, whether or not a shot was fired.
 */
using System;
using UnityEngine;

public class ChargeWeaponController : WeaponController
{
    private float storedCharge;

    public override void FireStart()
    {
        base.FireStart();
        if (base.active)
        {
            Debug.Log("charging");
            uLink.NetworkView.Get(ShipWeaponsController.instance).RPC<Vector3>("StartCharge", uLink.RPCMode.All, base.gameObject.transform.position);
        }
    }

    public override void FireStop()
    {
        bool wasActive = base.active;
        base.FireStop();
        if (wasActive)
        {
            Debug.Log("Stop charging");
            uLink.NetworkView.Get(ShipWeaponsController.instance).RPC("EndCharge", uLink.RPCMode.All, new object[0]);
            // Spread in degrees. An accuracy of 0.9 gives 10, so accuracyX and accuracyY each fall
            // in -5..5 and are added to the ship's x and y Euler angles.
            float accuracy = (1f - base.model.accuracy) * 100f;
            float accuracyX = UnityEngine.Random.Range(0f, accuracy) - (accuracy / 2f);
            float accuracyY = UnityEngine.Random.Range(0f, accuracy) - (accuracy / 2f);
            Vector3 rotation = new Vector3(ShipStatusController.instance.ship.transform.rotation.eulerAngles.x + accuracyX, ShipStatusController.instance.ship.transform.rotation.eulerAngles.y + accuracyY, ShipStatusController.instance.ship.transform.rotation.eulerAngles.z);
            // A 0.5 s charge halves damage and velocity, and a 2 s charge doubles them. Accuracy
            // is fixed at 1 here because the random spread is already applied to rotation.
            WelteVia.ItemWeaponModel model = new WelteVia.ItemWeaponModel {
                name = base.model.name,
                projectilePrefabName = base.model.projectilePrefabName,
                accuracy = 1f,
                damage = base.model.damage * this.storedCharge,
                velocity = base.model.velocity * this.storedCharge
            };
            uLink.NetworkView.Get(ShipWeaponsController.instance).RPC("Fire", uLink.RPCMode.All, new object[] { base.gameObject.transform.position, rotation, model, side });
        }
        this.storedCharge = 0f;
    }

    public void Update()
    {
        // Charging pauses without firing once a frame's cost exceeds the capacitor or maxCharge
        // seconds are stored. The charge is then held until release.
        if (base.active && (ShipStatusController.instance.capacitorCapacity > (base.model.powerConsumption * Time.deltaTime)) && (this.storedCharge < base.model.maxCharge))
        {
            ShipStatusController.instance.capacitorCapacity -= base.model.powerConsumption * Time.deltaTime;
            this.storedCharge += Time.deltaTime;
        }
    }
}
