/*
 * Base for all menu entries. Subclasses use different subsets of these shared fields, and
 * RenderSelf draws nothing unless it is overridden.
 */
using UnityEngine;

public class MenuItems
{
	public string text;
	public Texture2D texture;
	public taskDelegate task;
	public Rect rectangle;
	public GUIContent content;

	public delegate void taskDelegate();
	
	public virtual void RenderSelf()
	{
	}
}
