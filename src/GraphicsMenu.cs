/*
 * Shows two reflection checkboxes and a field-of-view slider from 60 to 90, all seeded from
 * PlayerPrefs, and saves all three every frame in Update. Unlike the audio and controls menus, it
 * writes no static fields and only stores preferences. Return saves FOV again and pops the state
 * stack. Drawing pauses while cInput's binding menu is shown.
 */
using UnityEngine;

public class GraphicsMenu : MenuBase
{
    public MenuCheckBox realtimeReflections, fastReflections;
    public MenuSlider FOVSlider;

    void Start()
    {
        cInput.cSkin = Resources.Load("GUI/GUICInput") as GUISkin;

        MenuPanel panelMain = new MenuPanel("Graphics", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 3);
        menuItems.Add(panelMain);

        float[] widths = new float[] { buttonWidth * 2 / 3, buttonWidth * 4 / 3 };

        Rect[] rects = panelMain.GetNextLayoutRects(widths, buttonHeight);

        // Checkbox state is kept as 1 or 0, and a missing key reads as 1, so both reflection
        // options start on.
        realtimeReflections = new MenuCheckBox("Realtime Reflections", rects[1], (PlayerPrefs.GetInt("RealtimeReflections", 1) == 1));
        menuItems.Add(realtimeReflections);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        fastReflections = new MenuCheckBox("Fast Reflections", rects[1], (PlayerPrefs.GetInt("FastReflections", 1) == 1));
        menuItems.Add(fastReflections);

        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("FOV", rects[0]));
        FOVSlider = new MenuSlider(rects[1], 60, 90);
        // A missing FOV starts at 60, the slider's low end.
        FOVSlider.value = PlayerPrefs.GetFloat("FOV", 60);
        menuItems.Add(FOVSlider);

        menuItems.Add(new MenuButton(new GUIContent("Return"), CancelButton, new Rect(20 + buttonWidth, panelMain.rectangle.yMax + 20, buttonWidth, buttonHeight)));
    }
    
    void Update()
    {
        PlayerPrefs.SetInt("RealtimeReflections", realtimeReflections.state ? 1 : 0);
        PlayerPrefs.SetInt("FastReflections", fastReflections.state ? 1 : 0);
        PlayerPrefs.SetFloat("FOV", FOVSlider.value);
    }
    private void CancelButton()
    {
        PlayerPrefs.SetFloat("FOV", FOVSlider.value);
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }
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
