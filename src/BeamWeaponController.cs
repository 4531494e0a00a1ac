/*
 * Beam weapon. FireStart and FireStop broadcast StartBeam and EndBeam through the ship's weapons
 * view. While active, Update drains the capacitor at powerConsumption per second and stops the
 * beam once a frame's cost can no longer be paid.
 */
using UnityEngine;

public class BeamWeaponController : WeaponController
{
    public override void DrawWeaponHUD()
    {
        base.DrawWeaponHUD();
        GUILayout.Label(base.model.name + ":", new GUILayoutOption[0]);
    }

    public override void FireStart()
    {
        base.FireStart();
        if (base.active)
        {
            Debug.Log("Firing");
            uLink.NetworkView.Get(ShipWeaponsController.instance).RPC("StartBeam", uLink.RPCMode.All, new object[] { base.gameObject.transform.position, base.model });
        }
    }

    public override void FireStop()
    {
        // Captured before base.FireStop runs, so EndBeam is sent only if the beam was active on
        // entry.
        bool wasActive = base.active;
        base.FireStop();
        if (wasActive)
        {
            Debug.Log("Stop Firing");
            uLink.NetworkView.Get(ShipWeaponsController.instance).RPC<WelteVia.ItemWeaponModel>("EndBeam", uLink.RPCMode.All, base.model);
        }
    }

    public void Update()
    {
        if (base.active)
        {
            // Example: at 10 per second and a 0.02 s frame the cost is 0.2. With 0.15 left in the
            // capacitor, FireStop runs instead.
            if (ShipStatusController.instance.capacitorCapacity > (base.model.powerConsumption * Time.deltaTime))
            {
                ShipStatusController.instance.capacitorCapacity -= base.model.powerConsumption * Time.deltaTime;
            }
            else
            {
                this.FireStop();
            }
        }
    }
}
