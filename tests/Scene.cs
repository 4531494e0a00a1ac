using System;
using System.IO;
using UnityEngine;

/// <summary>A fresh start of the program, as a new user's, with its own preferences file.</summary>
public static class Scene
{
	/// <summary>Starts with a new, empty preferences file.</summary>
	public static GameObject Fresh()
	{
		return Fresh(Path.GetTempFileName());
	}

	/// <summary>Starts again with the preferences file of an earlier start.</summary>
	public static GameObject Fresh(string prefsFile)
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
		Engine.Reset();
		DataItemManager.holders.Clear();
		GameObject menu = MenuScene.Build();
		Engine.Step(Engine.SettleFrames);
		return menu;
	}
}
