/*
 * Builds a three-row volume panel whose sliders start from saved preferences. Each frame it writes
 * the slider values back to PlayerPrefs and to MenuStateController's static volume fields. It also
 * sets this object's AudioSource to master times music volume. Return saves once more and pops the
 * menu state stack.
 */
using UnityEngine;

public class AudioMenu : MenuBase
{
    public MenuSlider mastervolume, musicvolume, effectvolume;

    void Start() {
        MenuPanel panelMain = new MenuPanel("Volume", new Rect(20, nativeHeight / 2, buttonWidth * 2 + 40, 0), buttonHeight, 3);
        menuItems.Add(panelMain);
        // The two column widths add up to twice buttonWidth, which fills the panel apart from its
        // extra 40; with buttonWidth 150 the label gets 100 and the slider 200.
        float[] widths = new float[] { buttonWidth * 2 / 3, buttonWidth * 4 / 3 };
        Rect[] rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Master", rects[0]));
        mastervolume = new MenuSlider(rects[1]);
        // A missing key reads as 1, the same default MenuStateController.Start uses.
        mastervolume.value = PlayerPrefs.GetFloat("SoundVolume", 1);
        menuItems.Add(mastervolume);
        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Music", rects[0]));
        musicvolume = new MenuSlider(rects[1]);
        musicvolume.value = PlayerPrefs.GetFloat("MusicVolume", 1);
        menuItems.Add(musicvolume);
        rects = panelMain.GetNextLayoutRects(widths, buttonHeight);
        menuItems.Add(new MenuLable("Effect", rects[0]));
        effectvolume = new MenuSlider(rects[1]);
        effectvolume.value = PlayerPrefs.GetFloat("EffectVolume", 1);
        menuItems.Add(effectvolume);
        menuItems.Add(new MenuButton(new GUIContent("Return"), CancelButton, new Rect(20, panelMain.rectangle.yMax + 20, buttonWidth, buttonHeight)));
    }
    
    void Update()
    {
        PlayerPrefs.SetFloat("SoundVolume", mastervolume.value);
        PlayerPrefs.SetFloat("MusicVolume", musicvolume.value);
        PlayerPrefs.SetFloat("EffectVolume", effectvolume.value);
        // Multiplies the static values as they stand before the three assignments below, so master
        // 0.5 and music 0.8 give the source a volume of 0.4.
        GetComponent<AudioSource>().volume = MenuStateController.masterVolume * MenuStateController.musicVolume;
        MenuStateController.masterVolume = mastervolume.value;
        MenuStateController.musicVolume = musicvolume.value;
        MenuStateController.effectVolume = effectvolume.value;
    }
    private void CancelButton()
    {
        PlayerPrefs.SetFloat("SoundVolume", mastervolume.value);
        PlayerPrefs.SetFloat("MusicVolume", musicvolume.value);
        PlayerPrefs.SetFloat("EffectVolume", effectvolume.value);
        gameObject.GetComponent<MenuStateController>().ChangeStateBack();
    }
    private void QuitButton()
    {
        Application.Quit();
    }
}
