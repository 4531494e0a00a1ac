/*
 * Exit prompt built once in Start as a three-row panel: a thank-you message spanning the full
 * width, then Back and Continue buttons. Continue opens the game's community forum page in the
 * browser and then quits the application. Back returns to the previous menu state.
 */
using UnityEngine;

public class ExitConfirmationPrompt : MenuBase {
	
	void Start()
	{
		MenuPanel panel = new MenuPanel("Leave?", new Rect(20, nativeHeight / 2, (buttonWidth*2) + 40, 0), buttonHeight, 3);
		menuItems.Add(panel);
		
		float[] sectorSizes = new float[] { ((buttonWidth*2) / 2), ((buttonWidth*4) / 3) };
		Rect[] rects = panel.GetNextLayoutRects(sectorSizes, (buttonHeight * 3));
		// Adding the second rect's width to the first makes the message cover both sectors of its
		// row.
		rects[0].width += rects[1].width;
                
		menuItems.Add(new MenuLable("Thank you for playing.\nPlease Consider giving us feedback on our forums\nWe would love to hear about your experiances\nHelp us make BAD a better game", rects[0]));

		
		rects = panel.GetNextLayoutRects(sectorSizes, buttonHeight);
		menuItems.Add(new MenuButton(new GUIContent("Back"), CancelButton, rects[0]));
		menuItems.Add(new MenuButton(new GUIContent("Continue"), ConfirmButton, rects[1]));
		
	}
	
	void Update()
	{
			   
	}	
		
	void ConfirmButton()
	{
		Application.OpenURL("http://forums.example/categories/battle-arena-drones-community");
		Application.Quit();
	}
	
	void CancelButton()
	{
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
}
