/*
 * A single-line text box whose text holds the latest edit after each GUI pass.
 */
using UnityEngine;

public class MenuTextField : MenuItems
{
	public MenuTextField(string newText, Rect newRect)
	{
		this.text = newText;
		this.rectangle = newRect;
	}
	
	public override void RenderSelf ()
	{
		text = GUI.TextField(rectangle,this.text);
	}
}
