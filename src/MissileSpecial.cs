/*
 * Missile ability. SpecialActionStart asks the server through NetworkActionStart. The server
 * allocates one network view ID and broadcasts SpawnSpecial with that ID and the requesting
 * player. Every peer then instantiates the Weapons/Missile prefab at this ship with the shared ID,
 * so all copies act as one networked object owned by the requester.
 */
using UnityEngine;

public class MissileSpecial : SpecialController
{
    public void SpecialActionStart()
    {
        uLink.NetworkView.Get(this).RPC("NetworkActionStart", uLink.RPCMode.Server, new object[] { NetworkPlayersManager.playerHandle, uLink.Network.player });
    }

    private void Start()
    {
        base.type = Types.Missile;
        // Three seconds between launches, and each launch still costs one resource in DoSpecial.
        base.cooldownTime = 3f;
    }

    [RPC]
    public void NetworkActionStart(string name, uLink.NetworkPlayer from)
    {
        // Keeps view ID allocation on the server even if a client receives this RPC.
        if (uLink.Network.isServer)
        {
            uLink.NetworkViewID viewID = uLink.Network.AllocateViewID();
            uLink.NetworkView.Get(this).RPC("SpawnSpecial", uLink.RPCMode.All, new object[] { viewID, from });
        }
    }

    [RPC]
    public void SpawnSpecial(uLink.NetworkViewID ID, uLink.NetworkPlayer owner)
    {
        GameObject missile = Instantiate(Resources.Load("Weapons/Missile"), base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
        NetworkInterpolatedTransform interpolation = missile.AddComponent<NetworkInterpolatedTransform>();
        interpolation.interpolationBackTime = 0.2;
        uLinkNetworkView view = missile.AddComponent<uLinkNetworkView>();
        view.SetViewID(ID, owner);
        view.observed = interpolation;
        if (missile.GetComponent<TrailControl>())
        {
            missile.GetComponent<TrailControl>().SetColor();
        }
        missile.audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
        missile.layer = 11;
        missile.name = base.gameObject.name;
        // DontRequireReceiver lets the prefab lack a SetOwner method without raising an error.
        missile.SendMessage("SetOwner", base.gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
