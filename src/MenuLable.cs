/*
 * Draws its text as a plain label at its rectangle on every GUI pass.
 */
using UnityEngine;

public class MenuLable : MenuItems
{
	public MenuLable(string newText, Rect newRect)
	{
		this.text = newText;
		this.rectangle = newRect;
	}
	
	public override void RenderSelf ()
	{
		GUI.Label(this.rectangle, this.text);
	}
}
