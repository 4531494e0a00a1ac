/*
 * A button that shows a texture instead of text. It calls its task on the pass in which it is
 * clicked and has no disabled state.
 */
using UnityEngine;

public class MenuTextureButton : MenuItems 
{
	public MenuTextureButton(Texture2D newTexture, taskDelegate newTask, Rect newRect)
	{
		texture = newTexture;
		task = newTask;
		rectangle = newRect;
	}
	
	public override void RenderSelf ()
	{
		if(GUI.Button(rectangle, texture))
		{
			task();
		}
	}
}
