using UnityEngine;

/// <summary>
/// The chat shown with the HUD in play: the last lines, and on Return a field to type in; Return
/// again sends the line and gives the controls back.
/// </summary>
public class InGameChat : MonoBehaviour
{
	const int shownLines = 6;

	string text = string.Empty;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Return))
		{
			NetworkChatManager chat = NetworkChatManager.instance;
			if (chat.chatActive && text != string.Empty)
				chat.Send(text);
			text = string.Empty;
			chat.chatActive = !chat.chatActive;
		}
	}

	void OnGUI()
	{
		NetworkChatManager chat = NetworkChatManager.instance;
		int first = System.Math.Max(0, chat.lines.Count - shownLines);
		for (int i = first; i < chat.lines.Count; i++)
			GUI.Label(new Rect(20, Screen.height - 100 - 30 * (chat.lines.Count - i), 800, 30), chat.lines[i]);

		if (chat.chatActive)
			text = GUI.TextField(new Rect(20, Screen.height - 60, 800, 30), text);
	}
}
