/*
 * Host-game form. Start restores the last game name (the machine name by default) and the kill
 * target from PlayerPrefs, then builds fields for the name, a password and a kills slider running
 * from 0 to 25. Update copies the slider into kills and the label every frame. Create Game saves
 * the settings, starts a server through NetworkConnectionManager, switches to LoadingMap and
 * broadcasts the kill target to all players.
 */
using UnityEngine;

public class HostPublicMatchMenu : MenuBase {
	
	string[] levelNames;
	string[] gameMode = new string[] {"Free For All"};
	string gamename = string.Empty;
	string password = string.Empty;
	MenuSelectionGrid gameModeMenuSelectionGrid;
	public MenuSlider killsSlider;

	/// <summary>
	/// The default kill target, used only when no GameKills preference has been saved.
	/// </summary>
	int kills = 12;
	
	MenuTextField gamenameTextField;
	MenuPasswordField passwordTextField;
	
	MenuLable killsLabel;
	
	void Start ()
	{
		gamename = PlayerPrefs.GetString("GameName", System.Environment.MachineName);
		kills = PlayerPrefs.GetInt("GameKills", kills);
		
		MenuPanel panel = new MenuPanel("Host Game", new Rect(20, nativeHeight / 2, (buttonWidth*2) + 40, 0), buttonHeight, 3);
		menuItems.Add(panel);
		
		float[] sectorSizes = new float[] { buttonWidth, buttonWidth };
		Rect[] rects = panel.GetNextLayoutRects(sectorSizes, buttonHeight);
		
		menuItems.Add(new MenuLable("Game Name", rects[0]));
		gamenameTextField = new MenuTextField(gamename, rects[1]);
		menuItems.Add(gamenameTextField);
		
		rects = panel.GetNextLayoutRects(sectorSizes, buttonHeight);
		menuItems.Add(new MenuLable("Password", rects[0]));
		passwordTextField = new MenuPasswordField(string.Empty, rects[1]);
		menuItems.Add(passwordTextField);
		
		rects = panel.GetNextLayoutRects(sectorSizes, buttonHeight);
		killsLabel = new MenuLable("Kills <b>("+kills+")</b>", rects[0]);
		menuItems.Add(killsLabel);
		killsSlider = new MenuSlider(rects[1], 0.0f, 25.0f );
		killsSlider.value = kills;
		menuItems.Add(killsSlider);
		

		menuItems.Add(new MenuButton(new GUIContent("Cancel"), CancelButton, new Rect(20, panel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Create Game"), CreateGameButton, new Rect(20+buttonWidth, panel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
		
	}
	
    public void Update()
    {
		// Truncates the float slider value, so 12.9 becomes 12.
		kills = (int)killsSlider.value;
		
		killsLabel.text = "Kills <b><color=#ff0000ff>"+kills+"</color></b>";
    }

		
	void CancelButton()
	{
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
	
	void CreateGameButton ()
	{     		
        // A slider at 0 means no limit, so int.MaxValue is sent as the kill target instead.
        if((int) killsSlider.value == 0)
		{
			kills = int.MaxValue;
		}
		
		else
		{
			kills = (int) killsSlider.value;
		}
		
		
		gamename = gamenameTextField.text;
		// The password goes into the server data but, unlike the game name, is not saved to
		// PlayerPrefs.
		password = passwordTextField.text;
		
		PlayerPrefs.SetString("GameName", gamename);

		// The slider's own value is saved, so no kill limit opens at 0 next time.
		PlayerPrefs.SetInt("GameKills", (int) killsSlider.value);
		
		ServerDataClass data = new ServerDataClass(gamename, gameMode[0], "FakeName", "SpaceStationLevel", password);

		// The lobby's LaunchGame and RequestMap read wantedMapName, so it is set from the server
		// data before the server starts.
		NetworkGameManager.instance.wantedMapName = data.mapName;
			
		gameObject.GetComponent<NetworkConnectionManager>().StartServer(data);
		gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.LoadingMap);
		
		// AllBuffered keeps the RPC in the buffer, so players who connect later also receive the
		// kill target.
		NetworkGameManager.instance.GetComponent<uLink.NetworkView>().RPC("SetWinKills", uLink.RPCMode.AllBuffered, kills);
		
		Debug.Log("Kills needed: "+kills);
	}
	
	
	void QuitButton ()
	{
		Application.Quit();
	}
}
