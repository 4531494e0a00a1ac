/*
 * Pre-match lobby. Start builds a panel with a Ready button, a label naming the selected drone,
 * and two image buttons that set bay 0 or bay 1 active. OnGUI lists the names of all players known
 * to NetworkPlayersManager inside the panel. Ready on the server loads the wanted map at once; on
 * a client it asks the server through RequestMap, and the server answers with LoadThisMap sent to
 * that client alone.
 */
using UnityEngine;

public class GameLobbyState : MenuBase {
	
	private MenuPanel menuPanel;
	
	void Start()
	{
		menuPanel = new MenuPanel("Lobby", new Rect(20, nativeHeight / 2, nativeWidth - 40, 0), buttonHeight, 6);
		menuItems.Add(menuPanel);
		
		menuItems.Add(new MenuButton(new GUIContent("Ready"), LaunchGame, new Rect(20+buttonWidth, menuPanel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
		
		// The label text is built here once, from the hull held when Start runs.
		menuItems.Add(new MenuLable("Selected drone: "+NetworkPlayersManager.hullHolder.data.name, new Rect(menuPanel.rectangle.xMax - (buttonWidth * 2), menuPanel.rectangle.y + 20+buttonWidth, buttonWidth, buttonWidth)));
		
		Texture2D bmp = Resources.Load("Duzzy") as Texture2D;
		menuItems.Add(new MenuButton(new GUIContent(bmp), SelectBay0, new Rect(menuPanel.rectangle.xMax - (buttonWidth * 2), menuPanel.rectangle.y + 20, buttonWidth, buttonWidth)));
		
		bmp = Resources.Load("Wasp") as Texture2D;
		menuItems.Add(new MenuButton(new GUIContent(bmp), SelectBay1, new Rect(menuPanel.rectangle.xMax - (buttonWidth), menuPanel.rectangle.y + 20, buttonWidth, buttonWidth)));
	}
		
    void OnGUI()
    {
		base.OnGUI();		
		
		GUILayout.BeginArea(new Rect(menuPanel.rectangle.x + 20, menuPanel.rectangle.y + 20, 300, 1000));
		
		for(int i = 0; i < NetworkPlayersManager.instance.playerGUIDs.Count; i++)
		{
 			GUILayout.BeginHorizontal();
         	// Names are looked up by GUID in playerGUIDs order, one row per player.
         	GUILayout.Label(NetworkPlayersManager.instance.networkPlayers[NetworkPlayersManager.instance.playerGUIDs[i]].name, GUILayout.ExpandWidth(true));
     		GUILayout.EndHorizontal();
		}
 
		
		GUILayout.EndArea();

    }
	
	void MarkAsReady()
	{
		
	}
	
	[RPC]
	void PlayerIsReady(uLink.NetworkPlayer player)
	{

	}
	
	[RPC]
	void LoadThisMap(string mapName)
	{
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.LoadingMap);
		StartCoroutine(NetworkGameManager.instance.LoadLevel(mapName));
	}

	[RPC]
	void RequestMap(uLink.NetworkMessageInfo info)
	{	
		// The reply goes only to the requesting player, so each client starts loading after its
		// own Ready.
		GetComponent<uLink.NetworkView>().RPC("LoadThisMap", info.sender, NetworkGameManager.instance.wantedMapName);
	}
	
	void SelectBay0()
	{
		NetworkPlayersManager.instance.SetActiveBay(NetworkPlayersManager.playerModel.bays[0]);
	}
	
	void SelectBay1()
	{
		NetworkPlayersManager.instance.SetActiveBay(NetworkPlayersManager.playerModel.bays[1]);
	}
	
	void LaunchGame()
	{
		// The server already holds wantedMapName, so it skips the request round trip that clients
		// need.
		if(uLink.Network.isServer)
		{
			MenuStateController.instance.ChangeState(MenuStateController.MenuState.LoadingMap);
			Debug.Log("WantedMapName: "+NetworkGameManager.instance.wantedMapName);
			StartCoroutine(NetworkGameManager.instance.LoadLevel(NetworkGameManager.instance.wantedMapName));
		}

		
		else
		GetComponent<uLink.NetworkView>().RPC("RequestMap", uLink.RPCMode.Server);
	}
	
	void LeaveLobby()
	{		
		uLink.Network.Disconnect();
		MenuStateController.instance.ChangeStateToBaseMenu();
	}
}
