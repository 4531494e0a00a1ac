/*
 * Lists four stacked buttons. Controls, Graphics and Audio each push their menu onto the state
 * stack, so that menu's Return comes back here, and Return here pops this state.
 */
using UnityEngine;

public class SettingsMenu : MenuBase
{
    // Use this for initialization
    void Start()
    {
        // Rows are buttonHeight + 20 apart, with Controls one row above mid-screen. With
        // buttonHeight 40, the buttons sit at offsets of -60, 0, 60 and 120 from nativeHeight / 2.
        menuItems.Add(new MenuButton(new GUIContent("Controls"), ControlsButton, new Rect(20, nativeHeight / 2 - buttonHeight - 20, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent("Graphics"), GraphicsButton, new Rect(20, nativeHeight / 2, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent("Audio"), AudioButton, new Rect(20, nativeHeight / 2 + buttonHeight + 20, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent("Return"), ReturnButton, new Rect(20, nativeHeight / 2 + buttonHeight * 2 + 40, buttonWidth, buttonHeight)));
    }

    private void ControlsButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.ControlsMenu);
    }

    private void GraphicsButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.GraphicsMenu);
    }
    private void AudioButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.AudioMenu);
    }
    private void ReturnButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }
    private void QuitButton()
    {
        Application.Quit();
    }
}
