/*
 * Shows a spinning loading wheel while the account log-in started in Start runs, then waits for
 * the player holders before moving on to the base menu. Start registers the lobby listener and
 * both log-in handlers before calling AccountManager.LogIn, so either callback finds them in
 * place. On success Update polls CheckHolders each frame. On failure the state goes back and the
 * reason is passed to LoginMenuState. Each way out removes the handlers and the listener.
 */
using UnityEngine;
using uLobby;

public class LoadingMenuState : MenuBase
{
	Texture2D loadingWheel;
	Texture2D loadingButton;
	/// <summary>
	/// Degrees; Update adds 40 per second, so after 2.5 seconds the wheel has turned 100 degrees.
	/// </summary>
	float rotation;
	bool loadDone;

	/// <summary>
	/// LoginMenuState.LoginButton sets these from its form fields, and Start reads them for the
	/// log-in call.
	/// </summary>
	public string email;
	public string password;

	bool didConnectToAccount;
	string statusMessage = string.Empty;

	void Start()
	{
		uLobby.Lobby.AddListener(this);

		AccountManager.OnAccountLoggedIn += OnAccountLoggedIn;
		AccountManager.OnLogInFailed += OnLogInFailed;
		
		AccountManager.LogIn(email, password);

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), QuitButton, new Rect(nativeWidth - buttonHeight - 20, 20, 84, 78), true, "QuitButton"));

		loadingWheel = Resources.Load("GUI/loading_wheel") as Texture2D;
		loadingButton  = Resources.Load("GUI/loading") as Texture2D;
	}

	void Update()
	{
		// Nothing is polled until OnAccountLoggedIn has set the flag.
		if(didConnectToAccount == true)
		{
			loadDone = NetworkPlayersManager.instance.CheckHolders();

			if(loadDone == true)
			{
				uLobby.AccountManager.OnAccountLoggedIn -= OnAccountLoggedIn;
				AccountManager.OnLogInFailed -= OnLogInFailed;
				
				uLobby.Lobby.RemoveListener(this);
				MenuStateController.instance.ChangeStateToBaseMenu();
			}
		}

		rotation += 40 * Time.deltaTime;
	}

	void OnGUI()
	{
		base.OnGUI();

		// The wheel is drawn inside a rotation around the screen centre. The matching negative
		// rotation afterwards undoes it, so the centre texture stays upright.
		GUIUtility.RotateAroundPivot(rotation,  new Vector2(Screen.width/2, Screen.height/2) );
		GUI.DrawTexture(new Rect(nativeWidth/2 - loadingWheel.width / 2, nativeHeight / 2 - loadingWheel.height/2, loadingWheel.width, loadingWheel.height), loadingWheel);

		GUIUtility.RotateAroundPivot(-rotation, new Vector2(Screen.width/2, Screen.height/2));
		GUI.DrawTexture(new Rect(nativeWidth/2 - loadingButton.width / 2, nativeHeight / 2 - loadingButton.height / 2, loadingButton.width, loadingButton.height), loadingButton);
	}

	void QuitButton()
	{
		uLobby.AccountManager.OnAccountLoggedIn -= OnAccountLoggedIn;
		AccountManager.OnLogInFailed -= OnLogInFailed;
		
		uLobby.Lobby.RemoveListener(this);
		Application.Quit();
	}

	void OnAccountLoggedIn(Account account)
	{
		// Saved under the "Email" key that LoginMenuState.Start reads to prefill its field.
		PlayerPrefs.SetString("Email", email);
		NetworkPlayersManager.playerHandle = account.data.ReadString();

		uLobby.AccountManager.OnAccountLoggedIn -= OnAccountLoggedIn;
		AccountManager.OnLogInFailed -= OnLogInFailed;

		uLobby.Lobby.RemoveListener(this);

		didConnectToAccount = true;
	}

	void OnLogInFailed(string accountName, AccountError error)
	{
		// For example, InvalidPassword yields "Failed to log in to account - invalid password",
		// which SetStatus then shows in red on the login form.
		statusMessage = "Failed to log in to account - ";

		switch (error)
		{
			case AccountError.InvalidPassword:
				statusMessage += "invalid password";
				break;
			case AccountError.UnknownUsername:
				statusMessage += "email not registered";
				break;
			case AccountError.AlreadyLoggedIn:
				statusMessage += "account already logged in to";
				break;
			default:
				statusMessage += "unknown error occurred";
				break;
		}

		AccountManager.OnAccountLoggedIn -= OnAccountLoggedIn;
		AccountManager.OnLogInFailed -= OnLogInFailed;
		
		uLobby.Lobby.RemoveListener(this);

		this.gameObject.GetComponent<MenuStateController>().ChangeStateBack();
		this.gameObject.GetComponent<LoginMenuState>().SetStatus(statusMessage);
	}
}
