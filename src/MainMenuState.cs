/*
 * Builds the main menu: the logo, the match and tournament buttons, a drone hangar button and
 * three corner icon buttons, each leading to a MenuStateController state. Start also empties the
 * networked player lists when a NetworkPlayersManager exists. Find Match and Ranked Match are
 * built disabled, so they draw in the "DisabledButton" style and their empty handlers are never
 * called.
 */
using UnityEngine;

public class MainMenuState : MenuBase 
{
	void Start()
	{
		if(NetworkPlayersManager.instance != null)
		{
			NetworkPlayersManager.instance.networkPlayers.Clear();
			NetworkPlayersManager.instance.playerGUIDs.Clear();
		}

		// The top starts 80 units above the top edge, so the logo is partly cut off.
		menuItems.Add(new MenuTexture(Resources.Load("GUI/logo_large") as Texture2D, new Rect(20, -80, buttonWidth, buttonWidth)));

		menuItems.Add(new MenuButton(new GUIContent("Find Match"), FindMatchButton, new Rect(20,nativeHeight/2-buttonHeight-20,buttonWidth,buttonHeight),false));
		menuItems.Add(new MenuButton(new GUIContent("Ranked Match"), RankedMatchButton, new Rect(20,nativeHeight/2,buttonWidth,buttonHeight),false));
		menuItems.Add(new MenuButton(new GUIContent("Public Match"), PublicMatchButton, new Rect(20,nativeHeight/2 + buttonHeight + 20,buttonWidth,buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Tournaments"), TournamentButton, new Rect(20,nativeHeight/2 + buttonHeight * 2 + 40,buttonWidth,buttonHeight)));
		// x is half the native width, 960, and y is 0.8 of nativeHeight, which is 864 on a 16:9
		// screen.
		menuItems.Add(new MenuButton(new GUIContent("Drone Hanger"), CustomizeDroneButton, new Rect(nativeWidth - (nativeWidth / 2f),(nativeHeight / 1.25f),buttonWidth, buttonHeight)));

		// The corner icons step left by 116 from the right edge: Quit at 1804, Settings at 1688
		// and Profile at 1572.
		menuItems.Add(new MenuButton(new GUIContent(string.Empty), ProfileButton, new Rect(nativeWidth - buttonHeight * 3 - 60, 20, 84, 78), true, "ProfileButton"));

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), OptionsButton, new Rect(nativeWidth - buttonHeight * 2 - 40, 20, 84, 78), true, "SettingButton"));

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), QuitButton, new Rect(nativeWidth - buttonHeight - 20, 20, 84, 78), true, "QuitButton"));
	}
	
	void FindMatchButton()
	{
	}

	void RankedMatchButton()
	{
	}

	void PublicMatchButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.PublicMatchMenu);
	}

	void TournamentButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.AvailableTournements);
	}
	
	void CustomizeDroneButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.CustomizeDrone);
	}

	void QuitButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.ExitPrompt);
	}

	void OptionsButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.Settings);
	}

	void ProfileButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.Profile);
	}

	void CommunityButton()
	{
	}
}
