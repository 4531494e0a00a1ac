using UnityEngine;

/// <summary>
/// What the Menu scene holds, built as Unity would load it: the menu object with the components that
/// the screens fetch from it, and the garage's drone stand.
/// </summary>
public static class MenuScene
{
	public static GameObject Build()
	{
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<MenuStateController>();
		menu.AddComponent<NetworkPlayersManager>();
		menu.AddComponent<NetworkGameManager>();
		menu.AddComponent<NetworkConnectionManager>();
		menu.AddComponent<NetworkChatManager>();
		menu.AddComponent<ServerLobbyConnect>();
		menu.AddComponent<AudioSource>();
		menu.AddComponent<uLink.NetworkView>();

		Engine.Scenes["Menu"] = Garage;
		Garage();
		return menu;
	}

	/// <summary>The garage's drone stand, which a load of the Menu level brings again (the menu object is
	/// kept across loads).</summary>
	static void Garage()
	{
		new GameObject("GarageDrone").AddComponent<GarageDrone>();
	}
}
