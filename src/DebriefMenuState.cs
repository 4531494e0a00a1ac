/*
 * End-of-match results screen. When it starts, it copies each player's name, kills and deaths from
 * NetworkPlayersManager, disconnects and loads the Menu scene, then sorts players by kills and
 * gives each a rank title from kills minus deaths. OnGUI shows the winner and the full table with
 * a countdown. After timeoutTime seconds, Update calls CancelButton, which resets the manager's
 * player data and returns to the base menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebriefMenuState : MenuBase {
	
	private float startTime;
	
	public List<PlayerListEntry> players = new List<PlayerListEntry>();
	public List<string> ranks = new List<string>();
	
	private float timeoutTime = 10.0f;
	
	void Start ()
	{
		startTime = Time.time;
		
		menuItems.Add(new MenuButton(new GUIContent("Main Menu"), CancelButton, new Rect(20, nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));

		// The entries hold copies of each player's values, so clearing networkPlayers in
		// CancelButton does not empty the table shown here.
		for(int i = 0; i < (NetworkPlayersManager.instance.playerGUIDs.Count); i++)
		{
			string key = NetworkPlayersManager.instance.playerGUIDs[i];
			
			players.Add(new PlayerListEntry(NetworkPlayersManager.instance.networkPlayers[key].player, NetworkPlayersManager.instance.networkPlayers[key].name, NetworkPlayersManager.instance.networkPlayers[key].kills, NetworkPlayersManager.instance.networkPlayers[key].deaths));
		}
		
		uLink.Network.Disconnect();
		Application.LoadLevel("Menu");
		
		
		// A swap sort that orders players by kills, highest first. Players with equal kills are
		// never swapped with each other.
		for(int i = 0; i < (players.Count-1); i++)
		{
			for(int j = (i+1); j < players.Count; j++)
			{
				if(players[i].kills < players[j].kills)
				{
					PlayerListEntry temp = players[i];
					players[i] = players[j];
					players[j] = temp;
				}
			}
		}
		
		// Fills ranks with one placeholder per player so the indexed assignments below stay in
		// range.
		for(int i = 0; i < players.Count; i++)				
		ranks.Add(i.ToString());
		

		for(int i = 0; i < players.Count; i++)
		{
			// Example: 8 kills and 1 death give 7, which is above 6 but not above 10, so the title
			// is Badass. A value of -4 gives Mostly harmless, and -6 or lower gives Scrap piles.
			int BadLevel = (players[i].kills-players[i].deaths);
			
			if(BadLevel > 10)
			ranks[i] = "Bad to the Bone";

			else if(BadLevel > 6)
			ranks[i] = "Badass";
			
			else if(BadLevel > 3)
			ranks[i] = "Ba-Ba-Ba-Bad";
			
			else if(BadLevel > 0)
			ranks[i] = "Badling";
			
			else if(BadLevel == 0)
			ranks[i] = "Boring";
			
			else if(BadLevel > -3)
			ranks[i] = "Cannon Fodder";
			
			else if(BadLevel > -6)
			ranks[i] = "Mostly harmless";
			
			else
			ranks[i] = "Scrap piles";
		}
	
	}
		
    void OnGUI()
    {
		base.OnGUI();
		
		// Casting to int truncates, so 3.7 seconds left shows as 3.
		GUI.Label(new Rect(100, 50, 1000, 50), "Results - Time out in: "+((int)((startTime + timeoutTime) - Time.time)));
		
		GUI.Label(new Rect(100, 100, 1000, 50), ranks[0]+" "+players[0].name+" is the winner!");
		
		GUILayout.BeginArea(new Rect(100, 160, 1000, 1000));
		
		for(int i = 0; i < players.Count; i++)
		GUILayout.Label(players[i].name +" - K"+ players[i].kills + "/D"+ players[i].deaths + " Badomiter: "+ranks[i]);

		GUILayout.EndArea();
    }
	
	void Update ()
	{
			
		if(Time.time > (startTime + timeoutTime))
		CancelButton();
		
	}
	
	void CancelButton()
	{
		NetworkPlayersManager.instance.networkPlayers.Clear();
		NetworkPlayersManager.instance.playerGUIDs.Clear();
		NetworkPlayersManager.instance.playerKills = 0;
		NetworkPlayersManager.instance.playerDeaths = 0;
		Application.LoadLevel("Menu");
		MenuStateController.instance.ChangeStateToBaseMenu();
	}
}
