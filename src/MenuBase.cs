/*
 * Draws every menu state. On each GUI pass it runs the Return-key default action, applies the skin
 * and draws the left fade in screen pixels. It then scales a fixed 1920-wide layout to the screen
 * and renders menuItems in list order, with later items on top.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBase : uLink.MonoBehaviour
{
	public List<MenuItems> menuItems = new List<MenuItems>();

	GUISkin skin;

	protected float nativeWidth = 1920;
	/// <summary>
	/// The height keeps the screen's aspect at a width of 1920 and uses integer division, so
	/// 1366x768 gives 1079.
	/// </summary>
	protected float nativeHeight = 1920 * Screen.height / Screen.width;
	
	protected float buttonWidth = 512;
	protected float buttonHeight = 96;

	public delegate void DefaultActionFunction();
	DefaultActionFunction defaultAction;

	public void Init()
	{
		skin = Resources.Load("GUI/GUI") as GUISkin;
	}

	protected void SetDefaultAction(DefaultActionFunction defaultAction)
	{
		this.defaultAction = defaultAction;
	}

	public void OnGUI()
	{
		// This check comes before any drawing, so the action runs before this pass's items are
		// drawn.
		if(defaultAction != null && (Event.current.type == EventType.KeyUp) && (Event.current.keyCode == KeyCode.Return))
		{
			defaultAction();
		}

		if(skin == null)
		{
			Init();
		}

		GUI.skin = skin;

		nativeWidth = 1920;
		nativeHeight = 1920 * Screen.height / Screen.width;

		GUI.DrawTexture(new Rect(0,0, MenuStateController.instance.leftSideFade.width * Screen.height / MenuStateController.instance.leftSideFade.height, Screen.height), MenuStateController.instance.leftSideFade);


		float scalex = Screen.width / nativeWidth;
		float scaley = Screen.height / nativeHeight;
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(scalex,scaley,0),Quaternion.identity,new Vector3(scalex,scaley,1));
	
		for(int i=0;i<menuItems.Count;i++)
		{
			menuItems[i].RenderSelf();
		}

		GUI.Label(new Rect(0,0, nativeWidth, nativeHeight),  MenuStateController.version + " " + GA_SystemTracker.version, "VersionLabel");
	}
}
