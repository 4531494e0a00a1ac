using UnityEngine;

/// <summary>
/// Waits in the lobby's queue for queueFor. It tells the lobby when it joins and leaves; when the
/// lobby finds a match it connects to the host given and changes to the Lobby state.
/// </summary>
public class QueueObject : MenuBase
{
	/// <summary>
	/// What the player queues for (a tournament's name); set right after the component is added.
	/// </summary>
	public string queueFor;

	void Start()
	{
		uLobby.Lobby.AddListener(this);
		uLobby.Lobby.RPC("JoinQueue", uLobby.Lobby.lobby, queueFor);

		MenuPanel panel = new MenuPanel("Queue", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 1);
		menuItems.Add(panel);
		menuItems.Add(new MenuLable("Waiting for a match: " + queueFor, panel.GetNextLayoutRects(new float[] { buttonWidth * 2 }, buttonHeight)[0]));
		menuItems.Add(new MenuButton(new GUIContent("Leave Queue"), LeaveButton, new Rect(20, panel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
	}

	void LeaveButton()
	{
		// Added by JoinTournamentQueue it sits beside another screen and only goes itself.
		if (MenuStateController.instance.currentMenuState == MenuStateController.MenuState.Queue)
			MenuStateController.instance.ChangeStateBack();
		else
			Destroy(this);
	}

	/// <summary>However the queue is left (its button, Escape, a change of state), the lobby hears it.</summary>
	void OnDestroy()
	{
		uLobby.Lobby.RemoveListener(this);
		uLobby.Lobby.RPC("LeaveQueue", uLobby.Lobby.lobby, queueFor);
	}

	[RPC]
	void MatchFound(uLink.HostData host)
	{
		uLobby.Lobby.RemoveListener(this);
		NetworkGameManager.instance.tournamentID = queueFor;
		uLink.Network.Connect(host);
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.Lobby);
	}
}
