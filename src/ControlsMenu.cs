/*
 * Shows a panel of five axis sensitivity sliders and an invert-pitch checkbox, all loaded from
 * PlayerPrefs, plus Key Bindings and Return buttons. Every frame Update saves each value, pushes
 * each sensitivity into cInput for its InputManager axis, and copies all six values into
 * MenuStateController's static fields. While cInput's own binding menu is open, OnGUI stops
 * drawing this menu. Return repeats the save and pops the state stack.
 */
using UnityEngine;

public class ControlsMenu : MenuBase
{
    public MenuSlider sensitivityYaw, sensitivityPitch, sensitivityRoll, sensitivityThrottle, sensitivityStrafe;
    public MenuCheckBox invertPitch;

    void Start()
    {
        // Sets the skin cInput uses for the binding menu that KeyBindingsButton opens.
        cInput.cSkin = Resources.Load("GUI/GUICInput") as GUISkin;

        MenuPanel panelMain = new MenuPanel("Controls", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 7);
        menuItems.Add(panelMain);

        // Two equal columns of buttonWidth each: the label goes on the left and the control on the
        // right.
        float[] widths = new float[] { buttonWidth, buttonWidth };
        Rect[] rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Strafe Sensitivity", rects[0]));
        // Each slider spans 0.1 to 5, and a missing preference starts it at 3, the same default
        // MenuStateController.Start uses.
        sensitivityStrafe = new MenuSlider(rects[1], 0.1f, 5);
        sensitivityStrafe.value = PlayerPrefs.GetFloat("StrafeSensitivity", 3);
        menuItems.Add(sensitivityStrafe);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Throttle Sensitivity", rects[0]));
        sensitivityThrottle = new MenuSlider(rects[1], 0.1f, 5);
        sensitivityThrottle.value = PlayerPrefs.GetFloat("ThrottleSensitivity", 3);
        menuItems.Add(sensitivityThrottle);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Yaw Sensitivity", rects[0]));
        sensitivityYaw = new MenuSlider(rects[1], 0.1f, 5);
        sensitivityYaw.value = PlayerPrefs.GetFloat("YawSensitivity", 3);
        menuItems.Add(sensitivityYaw);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Roll Sensitivity", rects[0]));
        sensitivityRoll = new MenuSlider(rects[1], 0.1f, 5);
        sensitivityRoll.value = PlayerPrefs.GetFloat("RollSensitivity", 3);
        menuItems.Add(sensitivityRoll);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Pitch Sensitivity", rects[0]));
        sensitivityPitch = new MenuSlider(rects[1], 0.1f, 5);
        sensitivityPitch.value = PlayerPrefs.GetFloat("PitchSensitivity", 3);
        menuItems.Add(sensitivityPitch);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        // Only the right cell is used, because the checkbox carries its own text. A missing key
        // reads as 1, so pitch starts inverted.
        invertPitch = new MenuCheckBox("Invert Pitch", rects[1], (PlayerPrefs.GetInt("InvertPitch", 1) == 1));
        menuItems.Add(invertPitch);

        // Both buttons sit 20 below the panel's bottom edge, side by side and one buttonWidth
        // apart.
        menuItems.Add(new MenuButton(new GUIContent("Key Bindings"), KeyBindingsButton, new Rect(20, panelMain.rectangle.yMax + 20, buttonWidth, buttonHeight)));
        menuItems.Add(new MenuButton(new GUIContent("Return"), CancelButton, new Rect(20 + buttonWidth, panelMain.rectangle.yMax + 20, buttonWidth, buttonHeight)));
    }

    /// <summary>
    /// Runs every frame while this state is active, so a dragged slider takes effect on the cInput
    /// axis and in the static fields at once, without waiting for Return.
    /// </summary>
    void Update()
    {
        PlayerPrefs.SetFloat("YawSensitivity", sensitivityYaw.value);
        cInput.SetAxisSensitivity(InputManager.YawAxis, sensitivityYaw.value);
        PlayerPrefs.SetFloat("PitchSensitivity", sensitivityPitch.value);
        cInput.SetAxisSensitivity(InputManager.PitchAxis, sensitivityPitch.value);
        PlayerPrefs.SetFloat("RollSensitivity", sensitivityRoll.value);
        cInput.SetAxisSensitivity(InputManager.RollAxis, sensitivityRoll.value);
        PlayerPrefs.SetFloat("ThrottleSensitivity", sensitivityThrottle.value);
        cInput.SetAxisSensitivity(InputManager.ThrottleAxis, sensitivityThrottle.value);
        PlayerPrefs.SetFloat("StrafeSensitivity", sensitivityStrafe.value);
        cInput.SetAxisSensitivity(InputManager.StrafeAxis, sensitivityStrafe.value);
        // Booleans are stored as 1 or 0, matching the == 1 test in Start and in
        // MenuStateController.
        PlayerPrefs.SetInt("InvertPitch", invertPitch.state ? 1 : 0);

        MenuStateController.strafeSensitivity = sensitivityStrafe.value;
        MenuStateController.throttleSensitivity = sensitivityThrottle.value;
        MenuStateController.rollSensitivity = sensitivityRoll.value;
        MenuStateController.pitchSensitivity = sensitivityPitch.value;
        MenuStateController.yawSensitivity = sensitivityYaw.value;
        MenuStateController.invertPitch = invertPitch.state;
    }
    private void CancelButton()
    {
        PlayerPrefs.SetFloat("YawSensitivity", sensitivityYaw.value);
        cInput.SetAxisSensitivity(InputManager.YawAxis, sensitivityYaw.value);
        PlayerPrefs.SetFloat("PitchSensitivity", sensitivityPitch.value);
        cInput.SetAxisSensitivity(InputManager.PitchAxis, sensitivityPitch.value);
        PlayerPrefs.SetFloat("RollSensitivity", sensitivityRoll.value);
        cInput.SetAxisSensitivity(InputManager.RollAxis, sensitivityRoll.value);
        PlayerPrefs.SetFloat("ThrottleSensitivity", sensitivityThrottle.value);
        cInput.SetAxisSensitivity(InputManager.ThrottleAxis, sensitivityThrottle.value);
        PlayerPrefs.SetFloat("StrafeSensitivity", sensitivityStrafe.value);
        cInput.SetAxisSensitivity(InputManager.StrafeAxis, sensitivityStrafe.value);
        PlayerPrefs.SetInt("InvertPitch", invertPitch.state ? 1 : 0);

        // The writes come first because ChangeStateBack destroys this component through
        // StateCleanup.
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }
    private void KeyBindingsButton()
    {
        // Opens cInput's own binding menu; its _showMenu flag then suppresses this menu's drawing
        // in OnGUI.
        cInput.ShowMenu(true);
    }
    /// <summary>
    /// Hides all of MenuBase's items while the cInput binding menu is up.
    /// </summary>
    public void OnGUI()
    {
        if (!cInput._showMenu)
            base.OnGUI();
    }
    private void QuitButton()
    {
        Application.Quit();
    }
}
