/*
 * Builds the detail screen for the static entry: a titled panel, the logo beside it, seven name
 * and value rows from entry.model, and Back and Join buttons side by side 20 below the panel. Join
 * passes the tournament's name to MenuStateController.JoinQueue; Back calls ChangeStateBack on the
 * MenuStateController of this same object.
 */
using UnityEngine;
using WelteVia;

/// <summary>
/// One tournament's details; Join queues for it.
/// </summary>
public class TournementPage : MenuBase
{
	/// <summary>
	/// The tournament shown, set by TournamentListMenu; static, so the page shows it again when the
	/// player comes back from the queue.
	/// </summary>
	public static TournementEntry entry;

	void Start()
	{
		// entry must be set before this component starts; it is read only here, so a later change
		// to entry does not redraw the page.
		TournamentModel model = entry.model;
		MenuPanel panel = new MenuPanel(entry.name, new Rect(20, nativeHeight / 2, buttonWidth * 3 + 40, 0), buttonHeight / 2, 7);
		menuItems.Add(panel);
		menuItems.Add(new MenuTexture(entry.logo, new Rect(panel.rectangle.xMin + buttonWidth * 3 + 80, panel.rectangle.yMin, buttonWidth / 2, buttonWidth / 2)));

		AddRow(panel, "Description", model.description);
		AddRow(panel, "Starts", model.starts.ToString("yyyy-MM-dd"));
		AddRow(panel, "Ends", model.ends.ToString("yyyy-MM-dd"));
		AddRow(panel, "Scoring", model.scoringMethod.ToString());
		AddRow(panel, "Games for a rank", "" + model.minGamesForRank);
		AddRow(panel, "Deaths for a rank", "" + model.minDeathsForRank);
		AddRow(panel, "Prizes", "" + model.prizes);

		menuItems.Add(new MenuButton(new GUIContent("Back"), BackButton, new Rect(20, panel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
		menuItems.Add(new MenuButton(new GUIContent("Join"), JoinButton, new Rect(20 + buttonWidth, panel.rectangle.yMax + 20, buttonWidth, buttonHeight)));
	}

	void AddRow(MenuPanel panel, string name, string value)
	{
		// The name takes buttonWidth and the value twice that, together the buttonWidth * 3 the
		// panel was sized around; rows are half a button high.
		Rect[] rects = panel.GetNextLayoutRects(new float[] { buttonWidth, buttonWidth * 2 }, buttonHeight / 2);
		menuItems.Add(new MenuLable(name, rects[0]));
		menuItems.Add(new MenuLable(value, rects[1]));
	}

	void JoinButton()
	{
		MenuStateController.instance.JoinQueue(entry.name);
	}

	void BackButton()
	{
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
}
