/*
 * Base class for ship specials. DoSpecial spends one resource once cooldownTime has passed since
 * lastUsed, then sends SpecialActionStart to the GameObject, where CloakSpecial or MissileSpecial
 * handle it. Init registers the static instance.
 */
using UnityEngine;

public class SpecialController : MonoBehaviour
{
    public static SpecialController instance;
    public bool active;
    public float cooldownTime;
    public float lastUsed;
    public Types type;

    public void DoSpecial()
    {
        // Both checks must pass. lastUsed starts at 0, so the first use waits until Time.time
        // exceeds cooldownTime.
        if ((ShipStatusController.instance.resource > 0) && (Time.time > (this.lastUsed + this.cooldownTime)))
        {
            this.lastUsed = Time.time;
            ShipStatusController.instance.resource--;
            base.gameObject.SendMessage("SpecialActionStart");
        }
    }

    private bool IsControllable()
    {
        return (((uLink.NetworkView.Get(this).isMine && (ShipStatusController.instance.hitPoints > 0f)) && (MenuStateController.instance.currentMenuState != MenuStateController.MenuState.InGameMenu)) ? true : false);
    }

    public void Init()
    {
        instance = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public enum Types
    {
        Missile,
        Cloak
    }
}
