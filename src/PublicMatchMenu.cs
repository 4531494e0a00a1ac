/*
 * Server browser. It asks the uLink master server for hosts registered under BattleArenaDrones and
 * stores the list when the HostListReceived event arrives. Each OnGUI pass draws the list with
 * name, players, ping and a Join button, plus a password popup on top when a protected host was
 * picked. Joining connects, sets NetworkGameManager's wantedMapName from the host's level and
 * switches to the LoadingMap state. An empty result is requested again every five seconds.
 */
using UnityEngine;

public class PublicMatchMenu : MenuBase {
		
	Vector2 serverSelectionPos = Vector2.zero;

	string password = string.Empty;
	
	/// <summary>
	/// The host chosen by the last Join click, kept for the password popup and for
	/// OnLevelWasLoaded.
	/// </summary>
	private uLink.HostData host;
    private uLink.HostData[] hostList;
	
	/// <summary>
	/// The Time.time at which the next automatic refresh may run while the list is empty.
	/// </summary>
	private float nextSearch = 0;
	
	
	bool passwordPopupActive = false;
	
	void Start ()
	{
		
		menuItems.Add(new MenuButton(new GUIContent("Back"), CancelButton, new Rect(20, nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Refresh"), RefreshHostList, new Rect(20+buttonWidth, nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Host Server"), HostServerButton, new Rect(20+(buttonWidth*2), nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));
		
		RefreshHostList();
	}
	
	
	void OnGUI()
	{
		base.OnGUI();
		
		DrawServerList();
		
		if(passwordPopupActive)
		DrawPasswordPopup();
	}
		
	void DrawServerList()
	{		
		float width = 395;
		
		GUI.Label(new Rect(100, 130, 1620-1017, 70), "Public Match", "PanelTitle");
		
        GUILayout.BeginArea(new Rect(100, 200, 1620, 680), string.Empty, "Panel");
			
	 		GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));
         	GUILayout.Label("Server Name:", GUILayout.Width(width));
			GUILayout.Label("Players:", GUILayout.Width(width));
			GUILayout.Label("Ping:", GUILayout.Width(width));
			GUILayout.Label(string.Empty, GUILayout.Width(width));
     		GUILayout.EndHorizontal();
			
			DrawHostEntries();			
		GUILayout.EndArea();
	}
	
	
	
	void DrawPasswordPopup()
	{
        // The popup is drawn after the server list, so it appears on top of it.
        GUILayout.BeginArea(new Rect(200+100, 100+200, 1620-300, 680-200), string.Empty, "Panel");
			
	 		GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));
         	GUILayout.Label("Password:");
			password = GUILayout.TextField(password);
     		GUILayout.EndHorizontal();
			
	 		GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));
         	if(GUILayout.Button("Back"))
				passwordPopupActive = false;
			
			if(GUILayout.Button("Submit"))
			{
				uLink.Network.Connect(host, password);
	 			NetworkGameManager.instance.wantedMapName = ((uLink.LocalHostData)host).gameLevel;
				MenuStateController.instance.ChangeState(MenuStateController.MenuState.LoadingMap);
			}
     		GUILayout.EndHorizontal();
			
		GUILayout.EndArea();
	}
	
	void DrawHostEntries()
	{		
		// hostList is null until the first reply arrives, and RefreshHostList turns an empty list
		// back into null. While waiting, therefore, the servers-down message is shown.
		if(hostList != null)
		{
			if(hostList.Length == 0)					
		    {
				GUILayout.Label("No servers are currently available");				
				
				GUILayout.Label("Waiting "+Mathf.CeilToInt(nextSearch - Time.time));
				
				// Refreshes once the countdown runs out; RefreshHostList then pushes nextSearch
				// five seconds ahead again.
				if(Time.time > nextSearch)
				RefreshHostList();

				return;
		    }	

			else
			{
		
				float width = 395;
				
				serverSelectionPos = GUILayout.BeginScrollView(serverSelectionPos, GUILayout.ExpandHeight(true));
	 		
				for(int i=0; i<hostList.Length;i++) {
							
					GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));
								
		         	// Casting to uLink.LocalHostData exposes the game name, player counts,
		         	// password flag and level used in this loop.
		         	GUILayout.Label(((uLink.LocalHostData)hostList[i]).gameName, GUILayout.Width(width));
					// Shows connectedPlayers plus one over playerLimit, so 3 connected players
					// with a limit of 8 reads 4/8.
					GUILayout.Label(string.Empty+(((uLink.LocalHostData)hostList[i]).connectedPlayers+1)+"/"+((uLink.LocalHostData)hostList[i]).playerLimit, GUILayout.Width(width));
					GUILayout.Label(string.Empty+hostList[i].ping, GUILayout.Width(width));
					
					if(GUILayout.Button("Join", "MediumBasicButton", GUILayout.Width(width), GUILayout.Height(40)))
					{	
						host = hostList[i];
						
						// Protected hosts wait for the popup's Submit; all other hosts are
						// connected to at once.
						if(((uLink.LocalHostData)host).passwordProtected)
						passwordPopupActive = true;
						
						else
						{
							uLink.Network.Connect(host);
							
							NetworkGameManager.instance.wantedMapName = ((uLink.LocalHostData)host).gameLevel;
		
							MenuStateController.instance.ChangeState(MenuStateController.MenuState.LoadingMap);
						}
					}				
					
		     		GUILayout.EndHorizontal();
				}
				
				GUILayout.EndScrollView();
				}						
			}		
			
			
		else
		{
			GUILayout.Label("No servers are currently available");		
			GUILayout.Label("Our servers may be down...");			
		}

	}

	void OnLevelWasLoaded()
	{
		uLink.Network.Connect(host);
	}
	
	
	/// <summary>
	/// Only the HostListReceived event replaces the list; all other master server events are
	/// ignored.
	/// </summary>
	void uLink_OnMasterServerEvent(uLink.MasterServerEvent msEvent) { if (msEvent == uLink.MasterServerEvent.HostListReceived) hostList= uLink.MasterServer.PollHostList(); }

	void HostServerButton()
	{
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.HostPublicMatch);
	}
	
	void RefreshHostList()
	{	
		if((hostList != null)&&(hostList.Length == 0))
		hostList = null;
		
		uLink.MasterServer.RequestHostList("BattleArenaDrones");
		nextSearch = Time.time+5.0f;			
		
		Debug.Log("refresh");
	}
	
		
	void CancelButton()
	{
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
	
	void QuitButton ()
	{
		Application.Quit();
	}
}
