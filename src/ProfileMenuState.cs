/*
 * Shows the player model's name, credits, kills and deaths from NetworkPlayersManager.playerModel
 * in a two-column panel, with a Back button that pops the state stack.
 */
using UnityEngine;

public class ProfileMenuState : MenuBase
{
    void Start()
    {

        MenuPanel panelMain = new MenuPanel("Profile", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 5);
        menuItems.Add(panelMain);
        float[] widths = new float[] { buttonWidth, buttonWidth };
        Rect[] rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Name", rects[0]));
        // Values are read once in Start, so they do not change while this screen stays open, and
        // playerModel must be set before this state is entered.
        menuItems.Add(new MenuLable(NetworkPlayersManager.playerModel.handle, rects[1]));
        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Credits", rects[0]));
        // Concatenating with an empty string turns the number into label text.
        menuItems.Add(new MenuLable("" + NetworkPlayersManager.playerModel.credits, rects[1]));
        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Kills", rects[0]));
        menuItems.Add(new MenuLable("" + NetworkPlayersManager.playerModel.kills, rects[1]));
        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Deaths", rects[0]));
        menuItems.Add(new MenuLable("" + NetworkPlayersManager.playerModel.deaths, rects[1]));
        menuItems.Add(new MenuButton(new GUIContent("Back"), CancelButton, new Rect(20 + buttonWidth, panelMain.rectangle.yMax + 20, buttonWidth, buttonHeight)));


    }
    private void CancelButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }
    private void QuitButton()
    {
        Application.Quit();
    }
}
