/*
 * A horizontal slider whose value is written back on each GUI pass. The one-rectangle constructor
 * uses the range 0 to 1, and both constructors start the value at the top of the range.
 */
using UnityEngine;

public class MenuSlider : MenuItems
{
	public float value;
	public float min;
	public float max;
	
	public MenuSlider(Rect newRect){
		value = 1.0f;
		this.rectangle = newRect;
		min = 0.0f;
		max = 1.0f;
	}

	public MenuSlider(Rect newRect, float min, float max){
		this.rectangle = newRect;
		this.min = min;
		this.max = max;
		value = max;
	}
	
	public override void RenderSelf ()
	{
		value = GUI.HorizontalSlider(rectangle, value, min, max);
	}
}
