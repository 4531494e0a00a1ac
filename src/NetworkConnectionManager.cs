using UnityEngine;

/// <summary>
/// Starts, joins and leaves matches, and keeps the player list in step with the connections.
/// Lives on the Menu object.
/// </summary>
public class NetworkConnectionManager : MonoBehaviour
{
	public static NetworkConnectionManager instance;

	public int maxPlayers = 8;
	public int port = 25000;

	void Start()
	{
		instance = this;
	}

	/// <summary>
	/// Starts the server, registers it with the master server under the data's game type and
	/// loads the map; the host is the first player on the list.
	/// </summary>
	public void StartServer(ServerDataClass data)
	{
		uLink.Network.incomingPassword = data.password;
		uLink.Network.InitializeServer(maxPlayers, port);
		uLink.MasterServer.RegisterHost(data.gameType, data.gameName, data.gameMode, data.mapName);
		AddSelfToPlayerList();
		StartCoroutine(NetworkGameManager.instance.LoadLevel(data.mapName));
	}

	/// <summary>Leaves the match for the main menu.</summary>
	public void LeaveGame()
	{
		uLink.Network.Disconnect();
		Application.LoadLevel("Menu");
		NetworkPlayersManager.instance.networkPlayers.Clear();
		NetworkPlayersManager.instance.playerGUIDs.Clear();
		MenuStateController.instance.ChangeStateToBaseMenu();
	}

	/// <summary>
	/// A Join loads the map at once; a match found by the lobby's queue waits in the Lobby state,
	/// whose Ready asks the server for the map.
	/// </summary>
	void uLink_OnConnectedToServer()
	{
		AddSelfToPlayerList();
		if (MenuStateController.instance.currentMenuState == MenuStateController.MenuState.LoadingMap)
			StartCoroutine(NetworkGameManager.instance.LoadLevel(NetworkGameManager.instance.wantedMapName));
	}

	void uLink_OnPlayerDisconnected(uLink.NetworkPlayer player)
	{
		uLink.NetworkView.Get(this).RPC("RemoveSelfToPlayerList", uLink.RPCMode.All, player);
	}

	/// <summary>The player key is the handle, which also names the ship.</summary>
	void AddSelfToPlayerList()
	{
		uLink.NetworkView.Get(this).RPC("AddSelfToPlayerList", uLink.RPCMode.Server, uLink.Network.player, NetworkPlayersManager.playerHandle, NetworkPlayersManager.playerHandle);
	}
}
