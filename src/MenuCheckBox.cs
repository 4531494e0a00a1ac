/*
 * A toggle whose state is overwritten with the toggle's value on every GUI pass, so callers read
 * state to get the current choice.
 */
using UnityEngine;

public class MenuCheckBox : MenuItems 
{
	public bool state;
	
	public MenuCheckBox(string newText, Rect newRect, bool state)
	{
		this.text = newText;
		this.rectangle = newRect;
		this.state = state;
	}
	
	public override void RenderSelf ()
	{
		state = GUI.Toggle(rectangle, state, this.text);
	}
}
