/*
 * Holds one networked player's scoreboard entry (player handle, name, team, kills, deaths, ship
 * object, connection flag) and, on the server only, gives it a color drawn from a shared pool. The
 * pool is static, so all entries draw from the same nine colors without repeats until the pool
 * empties and is refilled.
 */
using UnityEngine;
using System.Collections.Generic;
using uLink;

public class PlayerListEntry {
	public uLink.NetworkPlayer player;
	public string name;
	public Color color;
	public GameObject ship;
	
	public bool connected = true;
	
	public int team;
	public int kills;
	public int deaths;
		
	public PlayerListEntry() {}
	
	public PlayerListEntry(uLink.NetworkPlayer newPlayer, string newName, int newKills, int newDeaths) {
		player = newPlayer;
		name = newName;
		kills = newKills;
		deaths = newDeaths;
		connected = true;
		
		if(uLink.Network.isServer)
			color = GetAvailableColor();
	}
	
	public PlayerListEntry(uLink.NetworkPlayer newPlayer, string newName, int newTeam, int newKills, int newDeaths)
	{
		player = newPlayer;
		name = newName;
		team = newTeam;
		kills = newKills;
		deaths = newDeaths;
		
		if(uLink.Network.isServer)
		{
			color = GetAvailableColor();
			Debug.Log(name + " " + color);
		}
	}
	
	static List<Color> ALL_COLORS = null;
	static List<Color> AVAILABLE_COLORS =  new List<Color>();

	void Init()
	{
		if(ALL_COLORS!=null)return;
		ALL_COLORS = new List<Color>();
		ALL_COLORS.Add(new Color(1.0f,0.0f,0.0f,1.0f));
		ALL_COLORS.Add(new Color(0.0f,1.0f,0.0f,1.0f));
		ALL_COLORS.Add(new Color(0.0f,0.0f,1.0f,1.0f));
		
		ALL_COLORS.Add(new Color(1.0f,1.0f,0.0f,1.0f));
		ALL_COLORS.Add(new Color(0.0f,1.0f,1.0f,1.0f));
		ALL_COLORS.Add(new Color(1.0f,0.0f,1.0f,1.0f));
		
		ALL_COLORS.Add(new Color(1.0f, 0.5f, 0.0f, 1.0f));
		ALL_COLORS.Add(new Color(0.5f, 0.0f, 1.0f, 1.0f));
		ALL_COLORS.Add(new Color(0.75f, 1.0f,0.25f, 1.0f));
	}

	
	Color GetAvailableColor()
	{
		lock(AVAILABLE_COLORS)
		{
			Init ();
			// When every color has been handed out, the pool is refilled from the full list, so
			// the tenth server-side entry repeats one of the nine colors.
			if(AVAILABLE_COLORS.Count==0)AVAILABLE_COLORS.AddRange(ALL_COLORS);
			// The int overload of Random.Range excludes the upper bound, so index always falls
			// within Count.
			int index = Random.Range(0, AVAILABLE_COLORS.Count);
			Color c = AVAILABLE_COLORS[index];
			AVAILABLE_COLORS.RemoveAt(index);
			return c;
		}
	}
}
