using UnityEngine;

/// <summary>
/// The engine trails of a hull or missile prefab, drawn in the owner's player colour; hidden while
/// cloaked or dead, and in the garage.
/// </summary>
public class TrailControl : MonoBehaviour
{
    public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public bool trailsOn = true;

    /// <summary>
    /// Takes the colour of the player who owns this object's network view.
    /// </summary>
    public void SetColor()
    {
        NetworkPlayersManager players = NetworkPlayersManager.instance;
        string key = players.FindPlayerName(uLink.NetworkView.Get(this).owner);
        if (players.networkPlayers.ContainsKey(key))
            color = players.networkPlayers[key].color;
    }

    public void Disable()
    {
        trailsOn = false;
    }

    [RPC]
    public void StartTrails()
    {
        trailsOn = true;
    }

    [RPC]
    public void StopTrails()
    {
        Disable();
    }
}
