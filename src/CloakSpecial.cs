/*
 * Cloak ability. SpecialActionStart, reached through DoSpecial's message, broadcasts
 * NetworkActionStart, turns on the local camera's grayscale and glow effects, stops the ship's
 * trails and starts RunDuration. RunDuration waits duration seconds and then broadcasts ActionEnd.
 * On other peers the two RPCs move the Body hierarchy onto the Cloak layer and back to PlayerShip.
 * The cloaking player keeps its layers and only resets its camera effects and trails. Both RPCs
 * set active and play a sound at the ship.
 */
using System.Collections;
using UnityEngine;

public class CloakSpecial : SpecialController
{
    public float startTime;
    private AudioClip CloakActivateSound;
    private AudioClip CloakDeactivateSound;
    public float duration = 13f;

    public void SpecialActionStart()
    {
        uLink.NetworkView.Get(this).RPC("NetworkActionStart", uLink.RPCMode.All, new object[] { NetworkPlayersManager.playerHandle, uLink.Network.player });
        GameObject cam = ShipStatusController.instance.cam;
        cam.GetComponent<GrayscaleEffect>().enabled = true;
        cam.GetComponent<GlowEffect>().enabled = true;
        uLink.NetworkView.Get(NetworkPlayersManager.instance.GetPlayerDetails(NetworkPlayersManager.playerHandle).ship).RPC("StopTrails", uLink.RPCMode.All, new object[0]);
        // RunDuration polls against this value every frame. With the default duration of 13 the
        // cloak ends on the first frame after startTime + 13.
        this.startTime = Time.time;
        base.StartCoroutine(this.RunDuration());
    }

    private IEnumerator RunDuration()
    {
        while (Time.time < (this.startTime + this.duration))
        {
            yield return null;
        }
        uLink.NetworkView.Get(this).RPC<string>("ActionEnd", uLink.RPCMode.All, NetworkPlayersManager.playerHandle);
        GameObject cam = ShipStatusController.instance.cam;
        cam.GetComponent<GrayscaleEffect>().enabled = false;
        cam.GetComponent<GlowEffect>().enabled = false;
        uLink.NetworkView.Get(NetworkPlayersManager.instance.GetPlayerDetails(NetworkPlayersManager.playerHandle).ship).RPC("StartTrails", uLink.RPCMode.All, new object[0]);
    }

    private void Start()
    {
        // The 20 s cooldown is counted from activation in DoSpecial. With the default 13 s
        // duration, a new cloak can start 7 s after the previous one ends.
        base.type = Types.Cloak;
        base.cooldownTime = 20f;
        this.CloakDeactivateSound = Resources.Load("Cloak Disabled") as AudioClip;
        this.CloakActivateSound = Resources.Load("Cloak Enabled") as AudioClip;
    }

    [RPC]
    public void ActionEnd(string name)
    {
        // name is the cloaking player's handle. Only other peers changed layers in
        // NetworkActionStart, so only they restore them here.
        if (name != NetworkPlayersManager.playerHandle)
        {
            this.CloakDeactivate();
        }
        else
        {
            GameObject cam = ShipStatusController.instance.cam;
            cam.GetComponent<GrayscaleEffect>().enabled = false;
            cam.GetComponent<GlowEffect>().enabled = false;
            uLink.NetworkView.Get(NetworkPlayersManager.instance.GetPlayerDetails(NetworkPlayersManager.playerHandle).ship).RPC("StartTrails", uLink.RPCMode.All, new object[0]);
        }
        base.active = false;
        AudioSource.PlayClipAtPoint(this.CloakDeactivateSound, base.gameObject.transform.position, MenuStateController.masterVolume * MenuStateController.effectVolume);
    }

    private void CloakActivate()
    {
        // GetComponentsInChildren includes Body itself, so the loop covers the whole hierarchy,
        // with Body's layer set a second time.
        base.transform.Find("Body").gameObject.layer = LayerMask.NameToLayer("Cloak");
        Transform[] componentsInChildren = base.transform.Find("Body").gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("Cloak");
        }
    }

    private void CloakDeactivate()
    {
        base.transform.Find("Body").gameObject.layer = LayerMask.NameToLayer("PlayerShip");
        Transform[] componentsInChildren = base.transform.Find("Body").gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("PlayerShip");
        }
    }

    [RPC]
    public void NetworkActionStart(string name, uLink.NetworkPlayer from)
    {
        if (name != NetworkPlayersManager.playerHandle)
        {
            this.CloakActivate();
        }
        base.active = true;
        AudioSource.PlayClipAtPoint(this.CloakActivateSound, base.gameObject.transform.position, MenuStateController.masterVolume * MenuStateController.effectVolume);
    }
}
