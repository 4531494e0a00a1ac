using UnityEngine;

/// <summary>
/// The shield bubble on a hull prefab. ShipStatusController tells the other peers when the
/// shield breaks and when it starts recharging; the garage drone switches it off.
/// </summary>
public class Forcefield : MonoBehaviour
{
    public bool shieldUp = true;

    [RPC]
    public void ActivateShield()
    {
        shieldUp = true;
    }

    [RPC]
    public void DeactivateShield()
    {
        shieldUp = false;
    }
}
