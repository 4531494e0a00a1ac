/*
 * Loading screen shown while a map loads. It spins a wheel around the screen centre and, each
 * frame, looks for a GameObject named Level, switching the menu state to None once that object
 * exists. The quit button and a failed uLink connection both reload the Menu scene and return to
 * the base menu.
 */
using UnityEngine;

public class LoadMapState : MenuBase
{
    private Texture2D loadingWheel;
    private Texture2D loadingButton;

    private float rotation;

    private bool loadDone = false;

    void Start ()
    {
        menuItems.Add(new MenuButton(new GUIContent(string.Empty), QuitButton, new Rect(nativeWidth - buttonHeight - 20, 20, 84, 78), true, "QuitButton"));
        loadingWheel = Resources.Load("GUI/loading_wheel") as Texture2D;
        loadingButton = Resources.Load("GUI/loading")  as Texture2D;
    }

    void Update() 
    {
        // Spins at 40 degrees per second whatever the frame rate.
        rotation += 40 * Time.deltaTime;
        if (GameObject.Find("Level"))
        {
            MenuStateController.instance.ChangeState(MenuStateController.MenuState.None);
        }
    }

    void OnGUI()
    {
        base.OnGUI();

        // The rotation is undone right after the wheel is drawn, so the loading image drawn on top
        // stays upright.
        GUIUtility.RotateAroundPivot(rotation, new Vector2(Screen.width / 2, Screen.height / 2));
        GUI.DrawTexture(new Rect(nativeWidth / 2 - loadingWheel.width / 2, nativeHeight / 2 - loadingWheel.height / 2, loadingWheel.width, loadingWheel.height), loadingWheel);
        GUIUtility.RotateAroundPivot(-rotation, new Vector2(Screen.width / 2, Screen.height / 2));
        GUI.DrawTexture(new Rect(nativeWidth / 2 - loadingButton.width / 2, nativeHeight / 2 - loadingButton.height / 2, loadingButton.width, loadingButton.height), loadingButton);
    }

    void uLink_OnFailedToConnect()
    {
        Debug.Log("Failed to connect");
        QuitButton();
    }

    void QuitButton()
    {
        Application.LoadLevel("Menu");
        MenuStateController.instance.ChangeStateToBaseMenu();
    }

    
}
