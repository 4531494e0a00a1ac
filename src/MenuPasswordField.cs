/*
 * A masked text box. Each GUI pass stores the edited value back in text and shows every character
 * as '*'.
 */
using UnityEngine;

public class MenuPasswordField : MenuItems
{
	public MenuPasswordField( string newText, Rect newRect)
	{
		this.text = newText;
		this.rectangle = newRect;
	}
	
	public override void RenderSelf()
	{
		text = GUI.PasswordField(rectangle, this.text, '*');
	}
}
