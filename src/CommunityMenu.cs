/*
 * Builds a menu screen from two items added in Start: the large logo texture and a Cancel button
 * placed below mid-screen, which steps MenuStateController back to the previous state.
 */
using UnityEngine;

public class CommunityMenu : MenuBase
{
    // Use this for initialization
    void Start()
    {
        menuItems.Add(new MenuTexture((Resources.Load("GUI/logo_large") as Texture2D), new Rect(20, -80, 500, 500)));
        menuItems.Add(new MenuButton(new GUIContent("Cancel"), CancelButton, new Rect(20, nativeHeight / 2 + buttonHeight * 2 + 40, buttonWidth, buttonHeight)));
    }

    void CancelButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }

    void QuitButton()
    {
        Application.Quit();
    }
}
