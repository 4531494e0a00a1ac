/*
 * Shows the lobby's tournaments as a menu screen. Start lays out the panel and Back button,
 * registers for lobby replies and requests the list; each RecieveTournament reply deserializes one
 * tournament and adds a row. Both ways out remove the listener before changing the menu state, so
 * the lobby's replies stop reaching this screen.
 */
using UnityEngine;
using WelteVia;

/// <summary>
/// Lists the tournaments the lobby offers, one row each with its logo; choosing one opens its
/// TournementPage.
/// </summary>
public class TournamentListMenu : MenuBase
{
	MenuPanel panel;

	void Start()
	{
		panel = new MenuPanel("Tournaments", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 4);
		menuItems.Add(panel);

		menuItems.Add(new MenuButton(new GUIContent("Back"), BackButton, new Rect(20, nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));

		// The lobby answers with one RecieveTournament per tournament on offer.
		uLobby.Lobby.AddListener(this);
		uLobby.Lobby.RPC("RequestTournaments", uLobby.Lobby.lobby);
	}

	[RPC]
	void RecieveTournament(byte[] data)
	{
		TournamentModel model = TournamentModelSerializerDB.BitStreamDeserializer(new uGameDB.BitStream(data, true));
		TournementEntry entry = new TournementEntry(model.name, Resources.Load<Texture2D>(model.logoPath), model);

		// Each row has a square logo cell buttonHeight wide, then a name button filling the rest
		// of the buttonWidth * 2 width.
		Rect[] rects = panel.GetNextLayoutRects(new float[] { buttonHeight, buttonWidth * 2 - buttonHeight }, buttonHeight);
		menuItems.Add(new MenuTexture(entry.logo, rects[0]));
		// Each delegate captures its own entry, so each button opens its own tournament.
		menuItems.Add(new MenuButton(new GUIContent(entry.name), delegate { OpenPage(entry); }, rects[1]));
	}

	void OpenPage(TournementEntry entry)
	{
		uLobby.Lobby.RemoveListener(this);
		// The page gets its tournament through this static field, which is set before the state
		// change that opens the page.
		TournementPage.entry = entry;
		gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.TournementPage);
	}

	void BackButton()
	{
		uLobby.Lobby.RemoveListener(this);
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
}
