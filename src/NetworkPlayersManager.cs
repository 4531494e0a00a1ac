using UnityEngine;
using System.Collections.Generic;
using WelteVia;
using System;

public class NetworkPlayersManager : MonoBehaviour
{
	/// <summary>
	/// This Dictionary contains a representation of each player on the server. The key is the GUID of that player 
	/// and the PlayerListEntry stores any data that needs to be remembered about the player.
	/// </summary>
	public Dictionary<string, PlayerListEntry> networkPlayers = new Dictionary<string, PlayerListEntry>();

	/// <summary>
	/// This List contains a copy of the keys from the Dictionary ordered by name. This allows the player list to be drawn in order every time.
	/// </summary>
	public List<string> playerGUIDs = new List<string>();

	/// <summary>
	/// The instance of this script
	/// </summary>
	public static NetworkPlayersManager instance = null;

	/// <summary>
	/// The model for a player including data for their bays and inventory
	/// </summary>
	public static PlayerModel playerModel = null;
	
	/// <summary>
	/// DataItemHolders for each slot in the active bay
	/// </summary>
	public static DataItemHolder hullHolder = null;
	public static DataItemHolder engineHolder = null;
	public static DataItemHolder shieldHolder = null;
	public static DataItemHolder reactorHolder = null;
	public static DataItemHolder weapon1Holder = null;
	public static DataItemHolder weapon2Holder = null;

	/// <summary>
	/// A list of data holders for each item in the player's inventory. This means you can check if you have all of the items on the server.
	/// </summary>
	public static List<DataItemHolder> inventroy = new List<DataItemHolder>();
	
	/// <summary>
	/// The players nickname
	/// </summary>
	public static string playerHandle = string.Empty;

	/// <summary>
	/// This is a porperty to make accessing the players kills easier. The setter will set the current kills for the player.
	/// </summary>
	public int playerKills
	{
		get
		{
			// The getter throws KeyNotFoundException when playerHandle is not a key of
			// networkPlayers. The setter silently does nothing in that case.
			return networkPlayers[playerHandle].kills;
		}
		set
		{
			if (networkPlayers.ContainsKey(playerHandle))
			{
				networkPlayers[playerHandle].kills = value;
			}
		}
	}

	/// <summary>
	/// This is a porperty to make accessing the players deaths easier. The setter will set the current deaths for the player.
	/// </summary>
	public int playerDeaths
	{
		get
		{
			// The getter throws KeyNotFoundException when playerHandle is not a key of
			// networkPlayers. The setter silently does nothing in that case.
			return networkPlayers[playerHandle].deaths;
		}
		set
		{
			if (networkPlayers.ContainsKey(playerHandle))
			{
				networkPlayers[playerHandle].deaths = value;
			}
		}
	}

	/// <summary>
	/// Gets the instance of this script
	/// </summary>
	void Start()
	{
		// Other scripts can reach this manager through instance only after this Start has run.
		instance = this;
	}

	/// <summary>
	/// Checks to see if all the holders have been fetched
	/// </summary>
	/// <returns>Boolean showing if they have all been fetched</returns>
	public bool CheckHolders()
	{
		if (hullHolder != null || engineHolder != null || shieldHolder != null || reactorHolder != null || weapon1Holder != null || weapon2Holder != null)
		{
			if (hullHolder.data == null || engineHolder.data == null || shieldHolder.data == null || reactorHolder.data == null || weapon1Holder.data == null || weapon2Holder.data == null)
			{
				return false;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// **Server Only**
	/// Request a player list of the server. It loops through all the current known players and sends all their data to the client.
	/// </summary>
	/// <param name="player">The player the server should send the data to.</param>
	void RequestPlayerList(uLink.NetworkPlayer player)
	{
		for (int i = 0; i < playerGUIDs.Count; i++)
		{
			// Sends one RPC per key in playerGUIDs, in list order. Entries that exist only in
			// networkPlayers are never sent.
			uLink.NetworkView.Get(gameObject).RPC("SendPlayer", player, networkPlayers[playerGUIDs[i]], playerGUIDs[i]);
		}
	}

	/// <summary>
	/// **Remote Call Only** 
	/// Recieved when the client reuests the player list. It recieves the entry and name (as key) of the player and sets up a new entry on the client.
	/// </summary>
	/// <param name="entry">The information about a player.</param>
	/// <param name="guid">The key for the player.</param>
	[RPC]
	void SendPlayer(PlayerListEntry entry, string guid)
	{
		// A known key gets its connection, player and scores refreshed. Its local name and team
		// are kept.
		if (playerGUIDs.Contains(guid))
		{
			networkPlayers[guid].connected = true;
			networkPlayers[guid].player = entry.player;
			networkPlayers[guid].kills = entry.kills;
			networkPlayers[guid].deaths = entry.deaths;
		}
		else
		{
			// A new key is appended at the end rather than at an ordered position.
			playerGUIDs.Add(guid);
			networkPlayers.Add(guid, new PlayerListEntry(entry.player, entry.name, entry.team, entry.kills, entry.deaths));
		}
	}

	/// <summary>
	/// **Remote Call Only** 
	///on the client, RPC method to add the player instance to the list of players
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="guid">GUID.</param>
	/// <param name="name">Name.</param>
	[RPC]
	void AddSelfToPlayerList(uLink.NetworkPlayer player, string guid, string name)
	{
		// The newcomer is sent the existing players first, then is announced to everyone.
		RequestPlayerList(player);

		// The team number is the connection count plus one. For example, with 2 connections the
		// player gets team 3.
		uLink.NetworkView.Get(this).RPC("AddNewPlayer", uLink.RPCMode.All, player, guid, name, uLink.Network.connections.Length + 1);
	}

	/// <summary>
	/// **Remote Call Only** 
	/// Adds a new player to the players list.
	/// </summary>
	/// <param name="player">The player.</param>
	/// <param name="guid">The key for the player.</param>
	/// <param name="name">The name of the player.</param>
	[RPC]
	public void AddNewPlayer(uLink.NetworkPlayer player, string guid, string name, int team)
	{
		// A reconnecting key keeps its name, kills and deaths. Only the connection and team are
		// updated.
		if (networkPlayers.ContainsKey(guid))
		{
			networkPlayers[guid].connected = true;
			networkPlayers[guid].player = player;
			networkPlayers[guid].team = team;
		}
		else
		{
			networkPlayers.Add(guid, new PlayerListEntry(player, name, team, 0, 0));
			//insert new player into playerGUIDs
			for (int i = 0; i < playerGUIDs.Count; i++)
			{
				// Inserts before the first key that sorts lower, so a list built only here stays
				// in descending order. For example, ["c","a"] plus "b" gives ["c","b","a"].
				if (playerGUIDs[i].CompareTo(guid) < 0)
				{
					playerGUIDs.Insert(i, guid);
					break;
				}
			}
			// The key is appended when the list is empty or no existing key sorts lower.
			if (!playerGUIDs.Contains(guid))
				playerGUIDs.Add(guid);
		}

		// Every score is sent only to the new player, not broadcast.
		if (uLink.Network.isServer)
		{
			//server sends complete scoreboard to newly connected player
			for (int i = 0; i < instance.playerGUIDs.Count; i++)
			{
				string thisGUID = instance.playerGUIDs[i];
				uLink.NetworkView.Get(this).RPC("UpdateScores", player, thisGUID, instance.networkPlayers[thisGUID].kills, instance.networkPlayers[thisGUID].deaths);
			}
		}
	}

	/// <summary>
	/// **Remote Call Only**
	/// Removes the player from the cliient player list
	/// </summary>
	/// <param name="player">the player to remove</param>
	[RPC]
	void RemoveSelfToPlayerList(uLink.NetworkPlayer player)
	{
		// Entries are looked up by player.ToString(), so only entries stored under that string are
		// removed.
		if (networkPlayers.ContainsKey(player.ToString())) 
		{
			networkPlayers.Remove(player.ToString());
			if (playerGUIDs.Contains(player.ToString()))
			{
				playerGUIDs.Remove(player.ToString());
			}
		}
	}

	/// <summary>
	/// Returns the entry for the given player key
	/// </summary>
	/// <returns>The player entry.</returns>
	public PlayerListEntry GetPlayerDetails(string guid)
	{
		// Throws KeyNotFoundException for an unknown key.
		return networkPlayers[guid];
	}

	/// <summary>
	/// **Remote Call Only**
	/// Updates the clients player entry with new data
	/// </summary>
	/// <param name="name">NAme of player key</param>
	/// <param name="kills">Number of kills</param>
	/// <param name="deaths">Number of deaths</param>
	[RPC]
	void UpdateScores(string name, int kills, int deaths)
	{
		if (!networkPlayers.ContainsKey(name))
		{
			// Entries created here are not added to playerGUIDs, so loops over that list skip
			// them.
			networkPlayers.Add(name, new PlayerListEntry());
		}
		networkPlayers[name].name = name;
		networkPlayers[name].kills = kills;
		networkPlayers[name].deaths = deaths;
		
		// A winKills of 0 disables the win check. With winKills 10, a score update reaching 10
		// kills ends the match.
		if(kills >= NetworkGameManager.instance.winKills && NetworkGameManager.instance.winKills != 0)
		{
			Debug.Log(name+" wins");
			NetworkChatManager.instance.AddChat("system", name+" has won with "+NetworkGameManager.instance.winKills+" kills.");
			MenuStateController.instance.ChangeStateToBaseMenu();
			MenuStateController.instance.ChangeState(MenuStateController.MenuState.Debrief);
		}
	}

	/// <summary>
	/// Sets the active bay and fetches all the holders items for it
	/// </summary>
	/// <param name="bay">The new active bay</param>
	public void SetActiveBay(BayModel bay)
	{
		hullHolder = DataItemManager.Get(bay.hull);
		engineHolder = DataItemManager.Get(bay.engine);
		shieldHolder = DataItemManager.Get(bay.shield);
		reactorHolder = DataItemManager.Get(bay.reactor);
		// bay.weapons must have at least two elements.
		weapon1Holder = DataItemManager.Get(bay.weapons[0]);
		weapon2Holder = DataItemManager.Get(bay.weapons[1]);
	}

	/// <summary>
	/// **Server Method**
	/// Sets the player model server side by working out the bays inventory and what the active bay is.
	/// </summary>
	/// <param name="playerModel">The players model</param>
	public void SetPlayerModel(PlayerModel playerModel)
	{
		//sets the playerModel
		NetworkPlayersManager.playerModel = playerModel;

		//sets the active bay
		SetActiveBay(playerModel.bays[0]);

		//loops through items
		inventroy.Clear();
		// The inventory is rebuilt from scratch. Null slots are skipped, so it can be shorter than
		// playerModel.items.
		foreach (StackItemModel item in playerModel.items)
		{
			if (item != null)
			{
				//adds items to the inventroy after converting to DataItemHolders
				inventroy.Add(DataItemManager.Get(item.itemName));
			}
		}
	}

	/// <summary>
	/// Finds the name ofthe player with the given network player instance
	/// </summary>
	/// <returns>The player name</returns>
	/// <param name="player">Player instance</param>
	public string FindPlayerName(uLink.NetworkPlayer player)
	{
		for (int i = 0; i < playerGUIDs.Count; i++)
		{
			string pn = playerGUIDs[i];
			// Players are matched by id, and the dictionary key is returned. "*unknown*" is
			// returned when nothing matches.
			if (networkPlayers[pn].player.id == player.id)
			{
				return pn;
			}
		}

		return "*unknown*";
	}
}
