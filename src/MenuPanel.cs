using UnityEngine;
using Rect = UnityEngine.Rect;

/// <summary>
/// Background panel that grows as rows are added; the title sits 70 units above its top edge.
/// </summary>
public class MenuPanel : MenuItems 
{

	Rect titleRect;

	string title;

	float yPos;

	public MenuPanel (string title, Rect rectangle, float height, int units)
	{
		this.title = title;


		// Centres the panel vertically on the given rect; the height allows 20 units of padding on
		// each row.
		this.rectangle = new Rect(rectangle.xMin, (rectangle.yMin + rectangle.yMax ) / 2 - (height + 20) * units / 2, rectangle.width, (height + 20) * units);
		
		if(title != null && title.Length > 0)
		{
			titleRect = new Rect(this.rectangle.xMin, this.rectangle.yMin - 70, 503,70);
		}
	}
	
	public Rect[] GetNextLayoutRects(float [] widths, float height)
	{
		Rect[] ret = new Rect[widths.Length];
		
		// Rows begin 20 units in from the panel's left x.
		float position = 20;
		yPos += 10;
		
		for(int i=0;i<ret.Length;i++)
		{
			ret[i] = new Rect(rectangle.xMin + position, rectangle.yMin + yPos, widths[i], height);
			position += widths[i];
		}

		yPos += 10;

		yPos += height;

		// The panel's size is reset to the last row's width with 20 on each side and to the rows
		// taken up so far.
		rectangle = new Rect(rectangle.xMin, rectangle.yMin, position + 20, yPos);

		return ret;
	}
	
	public override void RenderSelf()
	{			
		if(title != null && title.Length > 0)
		{
			GUI.Label(titleRect, title, "PanelTitle");
		}

		GUI.Label(rectangle, string.Empty, "Panel");
	}
}
