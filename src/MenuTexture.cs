/*
 * Draws a fixed texture into its rectangle on every GUI pass.
 */
using UnityEngine;

public class MenuTexture : MenuItems
{

	public MenuTexture(Texture2D newTexture, Rect newRect)
	{
		texture = newTexture;
		rectangle = newRect;
	}
	
	public override void RenderSelf ()
	{
		GUI.DrawTexture(rectangle, texture);
	}
}
