/*
 * Describes hosted games and keeps a client link to the server lobby. ServerLobbyConnect connects
 * in Start and tracks the link through lobby callbacks. It receives data by RPC: item bytes are
 * deserialized into DataItemManager and player models go to NetworkPlayersManager. A failed item
 * fetch is retried after a delay that grows and is shared by every key.
 */
using System.Collections;
using UnityEngine;
using uLobby;
using WelteVia;

public class ServerDataClass
{
	public enum ServerType { Standard, Tournament } 
	
	public string gameType;
	public string gameName;
	public string hostName;
	public string gameMode;
	public string mapName;
	public string password;

	public ServerDataClass () {}
	public ServerDataClass (string newGameName, string newGameMode, string newHostName, string neMapName, string newPassword)
	{
		gameType = "BattleArenaDrones";
		gameName = newGameName;
		hostName = newHostName;
		gameMode = newGameMode;
		mapName = neMapName;
		password = newPassword;
		// Every new instance is tagged Standard here; call SetType(ServerType.Tournament)
		// afterwards for a tournament game.
		SetType(ServerType.Standard);
	}

	public void SetType (ServerType type)
	{
		switch (type)
		{
		case ServerType.Standard:
			gameType = "BattleArenaDrones";
			break;
		case ServerType.Tournament:
			gameType = "BattleArenaDronesTournament";
			break;
		}
	}
}

public class ServerLobbyConnect : MonoBehaviour
{
	public enum ConnectionStatus { GOOD, SLOW, BROKEN }
	public ConnectionStatus status;

	public static ServerLobbyConnect instance;
	/// <summary>
	/// Determines if we are connected to the server lobby
	/// </summary>
	public bool connectedToServerLobby = false; 

	bool allDataChached = false;
	/// <summary>
	/// Retry delay in seconds, one value for all failing keys; any successful item resets it to 2.
	/// </summary>
	float waitTimeBeforeRetry = 2f;

	// Use this for initialization
	void Start()
	{
		instance = this;

		// Registers this object as a lobby listener, which is how the uLobby_ callbacks below
		// reach it.
		Lobby.AddListener(this);

		// serialization has to be started manually
		// multiple calls can be made, but there is no need for more than one
		SerializerNET.InitSerializer();
		
		// Connecting to the server lobby at address:port
		Lobby.ConnectAsClient("lobby.example", 5000);
		
		Debug.Log("ServerLobby Requested");
	}
	
	// Called when client successfully connects with Server Lobby
	void uLobby_OnConnected()
	{
		Debug.Log("Connected to lobby");
		connectedToServerLobby = true;
	}

	void uLobby_OnDisconnected()
	{
		connectedToServerLobby = false;
	}
	
	public void Disconnect()
	{
		Lobby.DisconnectImmediate();
	}

	[RPC]
	public void UpdatePlayerModel(PlayerModel playerModel)
	{
		Debug.Log(playerModel.ToString());
		// Needs NetworkPlayersManager.instance, which that component sets in its Start.
		NetworkPlayersManager.instance.SetPlayerModel(playerModel);
	}

	[RPC]
	public void RecieveItemModel(string key, byte[] data)
	{
		DataItemManager.Recieve(key, SerializerNET.DeserializerItemModel(data));
		waitTimeBeforeRetry = 2f;
		status = ConnectionStatus.GOOD;
	}

	[RPC]
	public void RecieveItemModelFailed(string key)
	{
		StartCoroutine(TryFetchAgain(key));
	}

	public IEnumerator TryFetchAgain(string key)
	{
		// Delays run 2, 4, 8, 16 and 32 seconds with status SLOW. The next value, 64, is capped to
		// 60 and marked BROKEN, and every later retry waits 60 seconds.
		if (waitTimeBeforeRetry >= 60)
		{
			waitTimeBeforeRetry = 60;
			status = ConnectionStatus.BROKEN;
		}
		else
		{
			status = ConnectionStatus.SLOW;
		}
		yield return new WaitForSeconds(waitTimeBeforeRetry);
		
		waitTimeBeforeRetry *= 2f;

		DataItemManager.GetAgain(key);
	}
}
