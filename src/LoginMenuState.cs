/*
 * Builds the login form: a three-row panel with email and password fields and a status line, plus
 * Login, Register, Settings and Quit buttons. Login passes the typed email and password to
 * LoadingMenuState and switches to it. A failed log-in comes back through SetStatus.
 */
using UnityEngine;

public class LoginMenuState : MenuBase 
{
	MenuTextField email;

	MenuPasswordField password;

	MenuLable loginLabel;

	string savedEmail = string.Empty;
	string statusMessage = string.Empty;

	void Start()
	{
		savedEmail = PlayerPrefs.GetString("Email", string.Empty);

		// Three rows of 96 plus 20 give a height of 348, centred on nativeHeight/2. After the
		// three GetNextLayoutRects calls the height is again 348, so the buttons placed at yMax +
		// 20 sit just under the last row.
		MenuPanel panel = new MenuPanel("Login", new Rect(20, nativeHeight/2,buttonWidth * 2 + 40, 0), buttonHeight, 3);

		menuItems.Add(panel);

		float [] widths = new float[2];

		// The label and field split the 1024-wide row one third to two thirds, about 341 and 683.
		widths[0] = buttonWidth * 2 / 3;
		widths[1] = buttonWidth * 4 / 3;

		Rect[] rects = panel.GetNextLayoutRects(widths, buttonHeight);

		menuItems.Add(new MenuLable("Email", rects[0]));
		email = new MenuTextField(savedEmail, rects[1]);
		menuItems.Add(email);
		
		rects = panel.GetNextLayoutRects(widths, buttonHeight);

		menuItems.Add(new MenuLable("Password", rects[0]));
		password = new MenuPasswordField(string.Empty, rects[1]);
		menuItems.Add(password);

		widths = new float[1];
		widths[0] = buttonWidth * 2;

		rects = panel.GetNextLayoutRects(widths, buttonHeight);

		loginLabel = new MenuLable(statusMessage, rects[0]);
		menuItems.Add(loginLabel);

		menuItems.Add(new MenuButton(new GUIContent("Login"), LoginButton, new Rect(20,panel.rectangle.yMax + 20,buttonWidth,buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Register"), RegisterButton, new Rect(20 + buttonWidth,panel.rectangle.yMax + 20,buttonWidth,buttonHeight)));

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), OptionsButton, new Rect(nativeWidth - buttonHeight * 2 - 40, 20, 84, 78), true, "SettingButton"));

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), QuitButton, new Rect(nativeWidth - buttonHeight - 20, 20, 84, 78), true, "QuitButton"));

		// Pressing Return runs LoginButton through MenuBase.OnGUI.
		SetDefaultAction(LoginButton);
	}

	void LoginButton()
	{
		// Any existing session is logged out before LoadingMenuState calls LogIn.
		if(uLobby.AccountManager.isLoggedIn)
		{
			uLobby.AccountManager.LogOut();
		}

		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.LoadingMenu);

		this.gameObject.GetComponent<LoadingMenuState>().email = email.text;
		this.gameObject.GetComponent<LoadingMenuState>().password = password.text;
	}

	void RegisterButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.RegisterScreen);
	}

	void OptionsButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.Settings);
	}

	void QuitButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.ExitPrompt);
	}

	public void SetStatus(string statusText)
	{
		// SetStatus can run before Start has built the form. statusMessage keeps the text so that
		// Start hands it to the label, and the null checks skip fields that don't exist yet.
		statusMessage = "<color=#ff0000ff>" + statusText + "</color>";

		if(loginLabel != null)
		{
			loginLabel.text = "<color=#ff0000ff>" + statusText + "</color>";
		}

		if(password != null)
		{
			password.text = string.Empty;
		}
	}
}
