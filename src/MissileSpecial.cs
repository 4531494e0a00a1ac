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
        base.cooldownTime = 3f;
    }

    [RPC]
    public void NetworkActionStart(string name, uLink.NetworkPlayer from)
    {
        if (uLink.Network.isServer)
        {
            uLink.NetworkViewID viewID = uLink.Network.AllocateViewID();
            uLink.NetworkView.Get(this).RPC("SpawnSpecial", uLink.RPCMode.All, new object[] { viewID, from });
        }
    }

    [RPC]
    public void SpawnSpecial(uLink.NetworkViewID ID, uLink.NetworkPlayer owner)
    {
        GameObject obj2 = Instantiate(Resources.Load("Weapons/Missile"), base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
        NetworkInterpolatedTransform transform = obj2.AddComponent<NetworkInterpolatedTransform>();
        transform.interpolationBackTime = 0.2;
        uLinkNetworkView view = obj2.AddComponent<uLinkNetworkView>();
        view.SetViewID(ID, owner);
        view.observed = transform;
        if (obj2.GetComponent<TrailControl>())
        {
            obj2.GetComponent<TrailControl>().SetColor();
        }
        obj2.audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
        obj2.layer = 11;
        obj2.name = base.gameObject.name;
        obj2.SendMessage("SetOwner", base.gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
