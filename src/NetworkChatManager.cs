using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match chat: the lines received, and whether the player is typing (which blocks the ship
/// controls). Lives on the Menu object.
/// </summary>
public class NetworkChatManager : MonoBehaviour
{
	public static NetworkChatManager instance;

	public bool chatActive;

	public List<string> lines = new List<string>();

	void Start()
	{
		instance = this;
	}

	/// <summary>Adds a line on this peer.</summary>
	[RPC]
	public void AddChat(string from, string message)
	{
		lines.Add(from + ": " + message);
	}

	/// <summary>
	/// Adds a line that came over the network: its sender (the Die RPC) already runs on every
	/// peer, so it is added here only.
	/// </summary>
	public void AddChatNetwork(string from, string message)
	{
		AddChat(from, message);
	}

	/// <summary>Sends the player's line to everyone.</summary>
	public void Send(string message)
	{
		uLink.NetworkView.Get(this).RPC("AddChat", uLink.RPCMode.All, NetworkPlayersManager.playerHandle, message);
	}
}
