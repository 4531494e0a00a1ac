/*
 * Runs the account registration form. Start subscribes the lobby listener and the registration
 * handlers, then lays out five label-and-field rows. RegisterButton checks the fields and asks the
 * lobby about the handle over RPC. HandleAvailable calls RegisterAccount only for a free handle,
 * and the result arrives through OnAccountRegistered or OnRegisterFailed. Cancel and success
 * remove the handlers and the listener.
 */
using UnityEngine;

public class RegisterMenu : MenuBase 
{
	MenuTextField handle;

	MenuTextField email;

	MenuTextField confirmEmail;

	MenuPasswordField password;

	MenuPasswordField confirmPassword;


	string statusMessage = string.Empty;

	void Start()
	{
		uLobby.Lobby.AddListener(this);

		uLobby.AccountManager.OnAccountRegistered += OnAccountRegistered;
		uLobby.AccountManager.OnRegisterFailed += OnRegisterFailed;

		MenuPanel panel = new MenuPanel("Register", new Rect(20, nativeHeight/2,buttonWidth * 2 + 40, 0), buttonHeight, 5);
		
		menuItems.Add(panel);

		float [] widths = new float[2];

		// Both columns are 512 wide, so each row spans 20 + 1024 + 20 = 1064, the width the panel
		// was built with.
		widths[0] = widths[1] = buttonWidth;

		Rect[] rects = panel.GetNextLayoutRects(widths, buttonHeight);

		menuItems.Add(new MenuLable("Username", rects[0]));
		handle = new MenuTextField("username", rects[1]);
		menuItems.Add(handle);
		
		rects = panel.GetNextLayoutRects(widths, buttonHeight);

		menuItems.Add(new MenuLable("Email", rects[0]));
		email = new MenuTextField("email", rects[1]);
		menuItems.Add(email);

		rects = panel.GetNextLayoutRects(widths, buttonHeight);
		
		menuItems.Add(new MenuLable("Confirm Email", rects[0]));
		confirmEmail = new MenuTextField("email", rects[1]);
		menuItems.Add(confirmEmail);
		
		rects = panel.GetNextLayoutRects(widths, buttonHeight);
		
		menuItems.Add(new MenuLable("Password", rects[0]));
		password = new MenuPasswordField("password", rects[1]);
		menuItems.Add(password);

		rects = panel.GetNextLayoutRects(widths, buttonHeight);
		
		menuItems.Add(new MenuLable("Confirm Password", rects[0]));
		confirmPassword = new MenuPasswordField("password", rects[1]);
		menuItems.Add(confirmPassword);


		menuItems.Add(new MenuButton(new GUIContent("Cancel"), CancelButton, new Rect(20,panel.rectangle.yMax + 20,buttonWidth,buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Register"), RegisterButton, new Rect(20 + buttonWidth,panel.rectangle.yMax + 20,buttonWidth,buttonHeight)));

		menuItems.Add(new MenuButton(new GUIContent(string.Empty), QuitButton, new Rect(nativeWidth - buttonHeight - 20, 20, 84, 78), true, "QuitButton"));
	}

	void Update()
	{
		// Runs every frame. The first non-letter is removed and the frame ends there, so "ab1c"
		// becomes "abc" on one frame and "Abc" on the next. The default "username" becomes
		// "Username" at once, and a one-character handle is left as it is.
		if(handle.text.Length > 1)
		{
			char[] characters = handle.text.ToCharArray();

			for(int i = 0; i < characters.Length; i++)
			{
				if( !(char.IsLetter(characters[i])) )
				{
					handle.text = handle.text.Remove(i, 1);
					return;
				}
			}

			handle.text = handle.text.Substring(0,1).ToUpper() + handle.text.Remove(0,1).ToLower();
		}
	}

	void CancelButton()
	{
		uLobby.AccountManager.OnAccountRegistered -= OnAccountRegistered;
		uLobby.AccountManager.OnRegisterFailed -= OnRegisterFailed;
		uLobby.Lobby.RemoveListener(this);

		this.gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}

	/// <summary>
	/// A form left by Escape or the exit prompt must not answer a later registration.
	/// </summary>
	void OnDestroy()
	{
		uLobby.AccountManager.OnAccountRegistered -= OnAccountRegistered;
		uLobby.AccountManager.OnRegisterFailed -= OnRegisterFailed;
		uLobby.Lobby.RemoveListener(this);
	}

	void RegisterButton()
	{
		// The checks go password, then email, then handle. Only the first failure sets
		// statusMessage, and nothing is sent unless all of them pass.
		if(password.text == confirmPassword.text && password.text != string.Empty)
		{
			if(email.text == confirmEmail.text && email.text != string.Empty)
			{
				if(handle.text != string.Empty)
				{
					// Registration itself is sent only later, from HandleAvailable.
					uLobby.Lobby.RPC("CheckHandle", uLobby.Lobby.lobby, handle.text);
				}
				else
				{
					statusMessage = "unacceptable handel";
				}
			}
			else
			{
				statusMessage = "unacceptable Email";
			}
		}
		else
		{
			statusMessage = "unacceptable password";
		}
	}

	void QuitButton()
	{
		this.gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.ExitPrompt);
	}

	[RPC]
	void HandleAvailable(string returnedHandle, int available)
	{
		string result = string.Empty;

		// Codes 0, 1 and 2 map to the logged words. Any other value leaves result empty and
		// registers nothing.
		switch(available)
		{
		case 0:
			result = "Available";
			break;
		case 1:
			result = "Duplicate";
			break;
		case 2:
			result = "Invalid";
			break;
		}

		// The account is registered with the form's current texts, not with returnedHandle.
		Debug.Log(returnedHandle + " " + result);
		// The registration is sent only for an available handle.
		if (available == 0)
			uLobby.AccountManager.RegisterAccount(email.text, password.text, handle.text);
	}

	void OnAccountRegistered(uLobby.Account account)
	{
		// The form leaves through ChangeStateBack only after the handlers are removed.
		statusMessage = "New account " + account.name + " registered.";
		Debug.Log(statusMessage);
		uLobby.AccountManager.OnAccountRegistered -= OnAccountRegistered;
		uLobby.AccountManager.OnRegisterFailed -= OnRegisterFailed;
		uLobby.Lobby.RemoveListener(this);

		this.gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}


	void OnRegisterFailed(string accountName, uLobby.AccountError error)
	{
		statusMessage = "Failed to register account " + accountName + " - ";
		Debug.Log(statusMessage);
		// Only EmailAlreadyRegistered gets its own wording. The form stays open and the handlers
		// stay subscribed for another try.
		switch(error)
		{
		case uLobby.AccountError.EmailAlreadyRegistered:
			statusMessage += "name already registered";
			Debug.Log(statusMessage);
			break;
		default:
			statusMessage += "unknown error occurred";
			Debug.Log(statusMessage);
			break;
		}
	}
}
