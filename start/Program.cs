using System;
using UnityEngine;

/// <summary>
/// The start: loads the Menu scene and runs frames, reading one typed command a line from standard
/// input and printing the screen after each (see the README for the commands).
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		MenuScene.Build();
		Engine.Run(Console.In, Console.Out);
	}
}
