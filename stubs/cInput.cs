// Stand-in for cInput (asset-store input manager): named keys and axes bound to KeyCode names,
// read from the engine stand-in's Input. The game's SetKey/SetAxis give the defaults; a binding changed
// in its key-binding menu (click a key, then press the new one) is kept in PlayerPrefs and wins.
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
    public static GUISkin cSkin;
    public static bool _showMenu;

    static Dictionary<string, string[]> bindings = new Dictionary<string, string[]>();
    static Dictionary<string, float> sensitivities = new Dictionary<string, float>();
    /// <summary>The binding and key the menu waits to rebind, if any.</summary>
    static string rebinding;
    static int rebindingKey;

    static cInput()
    {
        Engine.Resetting += () => { _showMenu = false; rebinding = null; };
    }

    /// <summary>Binds a named key to a KeyCode name (e.g. "W", "Mouse0").</summary>
    public static void SetKey(string name, string key)
    {
        bindings[name] = new string[] { key };
    }

    /// <summary>Binds a named axis to the KeyCode names that push it to -1 and +1.</summary>
    public static void SetAxis(string name, string negative, string positive)
    {
        bindings[name] = new string[] { negative, positive };
    }

    public static void SetAxisSensitivity(string name, float sensitivity)
    {
        sensitivities[name] = sensitivity;
    }

    /// <summary>-1, 0 or 1 from the axis's keys, scaled by its sensitivity and kept in -1..1.</summary>
    public static float GetAxis(string name)
    {
        string[] keys = Keys(name);
        if (keys.Length < 2)
            return 0.0f;
        float raw = (Held(keys[1]) ? 1.0f : 0.0f) - (Held(keys[0]) ? 1.0f : 0.0f);
        float sensitivity;
        if (!sensitivities.TryGetValue(name, out sensitivity))
            sensitivity = 1.0f;
        return Mathf.Clamp(raw * sensitivity, -1.0f, 1.0f);
    }

    public static bool GetKey(string name)
    {
        return Held(Keys(name)[0]);
    }

    public static bool GetKeyDown(string name)
    {
        KeyCode key;
        return Code(Keys(name)[0], out key) && Input.GetKeyDown(key);
    }

    public static bool GetKeyUp(string name)
    {
        KeyCode key;
        return Code(Keys(name)[0], out key) && Input.GetKeyUp(key);
    }

    public static bool GetButtonDown(string name)
    {
        return GetKeyDown(name);
    }

    public static void ShowMenu(bool show)
    {
        _showMenu = show;
        rebinding = null;
        if (show && GameObject.Find("cInput") == null)
            new GameObject("cInput").AddComponent<Menu>();
    }

    /// <summary>The saved binding, else the default.</summary>
    static string[] Keys(string name)
    {
        string saved = PlayerPrefs.GetString("cInput." + name, null);
        if (saved != null)
            return saved.Split(',');
        string[] keys;
        return bindings.TryGetValue(name, out keys) ? keys : new string[] { "" };
    }

    static bool Code(string name, out KeyCode key)
    {
        return System.Enum.TryParse(name, out key);
    }

    static bool Held(string name)
    {
        KeyCode key;
        return Code(name, out key) && Input.GetKey(key);
    }

    class Menu : MonoBehaviour
    {
        void OnGUI()
        {
            if (!_showMenu)
            {
                Destroy(gameObject);
                return;
            }
            GUI.skin = cSkin;
            float y = 100;
            foreach (string name in bindings.Keys)
            {
                GUI.Label(new Rect(100, y, 300, 30), name);
                string[] keys = Keys(name);
                for (int i = 0; i < keys.Length; i++)
                {
                    bool waiting = name == rebinding && i == rebindingKey;
                    if (GUI.Button(new Rect(400 + i * 150, y, 140, 30), waiting ? "Press a key" : keys[i]))
                    {
                        rebinding = name;
                        rebindingKey = i;
                    }
                }
                y += 30;
            }
            if (rebinding != null && Event.current.type == EventType.KeyUp)
            {
                string[] keys = (string[])Keys(rebinding).Clone();
                keys[rebindingKey] = Event.current.keyCode.ToString();
                PlayerPrefs.SetString("cInput." + rebinding, string.Join(",", keys));
                rebinding = null;
            }
            if (GUI.Button(new Rect(100, y + 20, 200, 40), "Close"))
                ShowMenu(false);
        }
    }
}
