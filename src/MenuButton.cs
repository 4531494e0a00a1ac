/*
 * A clickable menu entry. The shorter constructors default to enabled and the "Button" style, and
 * RenderSelf calls the task on the pass in which the button is clicked.
 */
using UnityEngine;

public class MenuButton : MenuItems
{
	public bool enabled = true;
	public string style = "Button";

	public MenuButton(GUIContent content, taskDelegate task, Rect rectangle)
	{
		this.content = content;
		this.task = task;
		this.rectangle = rectangle;
		this.enabled = true;
		this.style = "Button";
	}

	public MenuButton(GUIContent content, taskDelegate task, Rect rectangle, bool enabled)
	{
		this.content = content;
		this.task = task;
		this.rectangle = rectangle;
		this.enabled = enabled;
		this.style = "Button";
	}

	public MenuButton(GUIContent content, taskDelegate task, Rect rectangle, bool enabled, string style)
	{
		this.content = content;
		this.task = task;
		this.rectangle = rectangle;
		this.enabled = enabled;
		this.style = style;
	}

	public override void RenderSelf ()
	{
		// A disabled button is still drawn, in the "DisabledButton" style, but its click is
		// ignored.
		if(GUI.Button(rectangle, content, enabled ? style : "DisabledButton") && this.enabled == true )
		{
			task();
		}
	}
}
