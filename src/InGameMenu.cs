/*
 * Pause-menu state built on MenuBase: Start registers Continue and Quit buttons stacked at the
 * centre and a settings icon in the top-right corner, each bound to a handler below.
 */
using UnityEngine;

public class InGameMenu : MenuBase
{
    void Start ()
    {
        menuItems.Add(new MenuButton(new GUIContent("Continue"), ContinueButton, new Rect(nativeWidth/2-buttonWidth/2, nativeHeight/2, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent("Quit"), QuitGameButton, new Rect(nativeWidth/2-buttonWidth/2, nativeHeight/2+buttonHeight, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent(string.Empty), OptionsButton, new Rect(nativeWidth - buttonHeight * 2 - 40, 20, 84, 78), true, "SettingButton"));
    }

    void ContinueButton()
    {
        // Returns to whichever menu state was active before this one.
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }

    void QuitGameButton()
    {
        // Leaves the networked match.
        NetworkConnectionManager.instance.LeaveGame();
    }


    void QuitButton()
    {
        Application.Quit();
    }

    void OptionsButton()
    {
        gameObject.GetComponent<MenuStateController>().ChangeState(MenuStateController.MenuState.Settings);
    }

}
