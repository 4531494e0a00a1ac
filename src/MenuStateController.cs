/*
 * Runs the UI as a stack of menu states, each backed by one or two components added to this same
 * GameObject. ChangeState tears down the current state's components in StateCleanup, adds the new
 * ones in StateInit and pushes the state. ChangeStateBack pops the stack and rebuilds whichever
 * state is then on top. The object survives scene loads, and its static fields carry volume and
 * control settings from PlayerPrefs, which the settings menus overwrite while open. Each frame it
 * also locks the cursor during play, maps Escape to back or to the in-game menu, and saves a
 * screenshot on Tab.
 */
using UnityEngine;
using uLobby;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
//Choose what state the UI is in
//Add components for state and remove old components
/// </summary>
public class MenuStateController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component has started once.
    /// </summary>
    public static MenuStateController instance;
    public static string version = "Version: alpha";



    /// <summary>
    /// In both StateInit and StateCleanup, each value except None maps to one component type, and
    /// None maps to the HUD and chat pair. A new value needs a case in both switches, or its
    /// component is never added, or never removed.
    /// </summary>
    public enum MenuState
    {
        None,
        LoadingMenu,
        LoadingMap,
        LoginScreen,
        RegisterScreen,
        MainMenu,
        HostPublicMatch,
        AvailableTournements,
        TournementPage,
        Lobby,
        PublicMatchMenu,
        Profile,
		CustomizeDrone,
        Settings,
        GraphicsMenu,
        AudioMenu,
        ControlsMenu,
        InGameMenu,
        Debrief,
        Queue,
        ExitPrompt,
    }

    /// <summary>
    /// The bottom entry is the root that Escape will not pop past, and the last entry is the state
    /// whose components are live. After Start it holds at least LoginScreen.
    /// </summary>
    public List<MenuState> stateStack = new List<MenuState>();
    public Texture2D leftSideFade;

    /// <summary>
    /// Read by StateCleanup to pick what to destroy, and set only by StateInit. It starts as None,
    /// so the first ChangeState, called from Start, runs the None cleanup.
    /// </summary>
    public MenuState currentMenuState;

    /// <summary>
    /// These fields are static, so they outlive this component across scene loads. Start seeds them
    /// from PlayerPrefs, and AudioMenu and ControlsMenu overwrite them every frame while they are
    /// the active state.
    /// </summary>
    public static float masterVolume;
    public static float musicVolume;
    public static float effectVolume;

    public static float strafeSensitivity;
    public static float throttleSensitivity;
    public static float yawSensitivity;
    public static float rollSensitivity;
    public static float pitchSensitivity;
    public static bool invertPitch;

    void Start()
    {
        leftSideFade = Resources.Load("GUI/BG_Overlay_left") as Texture2D;
        instance = this;
        // Keeps the controller, its stack and whichever state components are attached alive across
        // scene loads.
        DontDestroyOnLoad(this);
        //Start with the login menu
        ChangeState(MenuState.LoginScreen);
        // Defaults here must match the ones the settings screens read, or a first run shows
        // different values than are applied.
        masterVolume = PlayerPrefs.GetFloat("SoundVolume", 1);
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        effectVolume = PlayerPrefs.GetFloat("EffectVolume", 1);
        strafeSensitivity = PlayerPrefs.GetFloat("StrafeSensitivity", 3);
        throttleSensitivity = PlayerPrefs.GetFloat("ThrottleSensitivity", 3);
        yawSensitivity = PlayerPrefs.GetFloat("YawSensitivity", 3);
        rollSensitivity = PlayerPrefs.GetFloat("RollSensitivity", 3);
        pitchSensitivity = PlayerPrefs.GetFloat("PitchSensitivity", 3);
        invertPitch = PlayerPrefs.GetInt("InvertPitch", 1) == 1;
    }

    void Update()
    {
        // The cursor is locked only during play (state None) while the ship is alive; any menu, or
        // the ship's death, frees it.
        if (currentMenuState == MenuState.None)
        {
            //Show cursor on gameover at the end
            if (ShipStatusController.instance != null && ShipStatusController.instance.dead)
                Screen.lockCursor = false;
            else
                Screen.lockCursor = true;
        }
        else
            Screen.lockCursor = false;
        // During play, Escape opens the in-game menu. Elsewhere it goes back one state unless the
        // current state equals the stack's bottom entry, so at the login screen it does nothing.
        // From MainMenu it logs out first and lands on the state below, which is LoginScreen after
        // ChangeStateToBaseMenu.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (currentMenuState == MenuState.None)
                ChangeState(MenuState.InGameMenu);
            else if (currentMenuState != stateStack[0])
            {
                if (currentMenuState == MenuState.MainMenu)
                {
                    AccountManager.LogOut();
                    ChangeStateBack();
                }
                else
                    ChangeStateBack();
            }
        }
    }
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Screenshots go to a Screenshot folder under Application.dataPath, created the first
            // time it is needed.
            string directory = Application.dataPath + "/Screenshot/";
            if (!System.IO.Directory.Exists(directory))
                System.IO.Directory.CreateDirectory(directory);
            if (System.IO.Directory.Exists(directory))
            {
                // The UTC parts are joined with underscores and no zero padding, so 14:07:09 ends
                // in _14_7_9. Two shots taken within the same second get the same name.
                string filename = DateTime.UtcNow.Day + "_" + DateTime.UtcNow.Month + "_" + DateTime.UtcNow.Year + "_" + DateTime.UtcNow.TimeOfDay.Hours + "_" + DateTime.UtcNow.TimeOfDay.Minutes + "_" + DateTime.UtcNow.TimeOfDay.Seconds;
                // A supersize of 1 captures at the screen's own resolution.
                Application.CaptureScreenshot(directory + filename + ".png", 1);
                Debug.Log("Taking Screenshot");
            }

        }
    }
	/// <summary>
	/// Resets the stack to LoginScreen then MainMenu and builds MainMenu, so going back from there
	/// leads to login whatever was stacked before.
	/// </summary>
	public void ChangeStateToBaseMenu(){
		StateCleanup();
		stateStack.Clear();
		stateStack.Add(MenuState.LoginScreen);
        stateStack.Add(MenuState.MainMenu);
		StateInit(MenuState.MainMenu);
	}

    /// <summary>
    /// Pushes even if wantedState is already on top, so a repeated call stacks that state twice and
    /// going back then returns to the same state.
    /// </summary>
    public void ChangeState(MenuState wantedState)
    {
        StateCleanup();
        StateInit(wantedState);
        stateStack.Add(wantedState);
    }

    /// <summary>
    /// Needs at least two stack entries: with only one, RemoveAt empties the list and reading the
    /// new top throws.
    /// </summary>
    public void ChangeStateBack()
    {
        StateCleanup();
        stateStack.RemoveAt(stateStack.Count - 1);
        MenuState gotoState = stateStack[stateStack.Count - 1];
        StateInit(gotoState);
    }
    /// <summary>
    /// Adds a QueueObject without changing state; StateCleanup removes only the Queue state's own,
    /// the last one added.
    /// </summary>
    public void JoinTournamentQueue(string tournamentName)
    {
        QueueObject q = gameObject.AddComponent<QueueObject>();
        q.queueFor = tournamentName;
    }


    /// <summary>
    /// ChangeState must run first: it adds the QueueObject, the last one, that the next lines look up.
    /// </summary>
    public void JoinQueue(string queueFor)
    {
        ChangeState(MenuState.Queue);
        QueueObject[] queues = gameObject.GetComponents<QueueObject>();
        queues[queues.Length - 1].queueFor = queueFor;
    }
    private void StateCleanup()
    {  //Destroy the components of the current state
        // Picks what to destroy from currentMenuState, not from the stack. Unity removes destroyed
        // components at the end of the frame, after the new state's components have been added.
        switch (currentMenuState)
        {
            case MenuState.None:
                Destroy(gameObject.GetComponent(typeof(InGameHUD)));
                Destroy(gameObject.GetComponent(typeof(InGameChat)));
                break;
            case MenuState.LoadingMenu:
                Destroy(gameObject.GetComponent(typeof(LoadingMenuState)));
                break;
            case MenuState.LoadingMap:
                Destroy(gameObject.GetComponent(typeof(LoadMapState)));
                break;
            case MenuState.InGameMenu:
                Destroy(gameObject.GetComponent(typeof(InGameMenu)));
                break;
            case MenuState.LoginScreen:
                Destroy(gameObject.GetComponent(typeof(LoginMenuState)));
                break;
            case MenuState.RegisterScreen:
                Destroy(gameObject.GetComponent(typeof(RegisterMenu)));
                break;
            case MenuState.Profile:
                Destroy(gameObject.GetComponent(typeof(ProfileMenuState)));
                break;
            case MenuState.MainMenu:
                Destroy(gameObject.GetComponent(typeof(MainMenuState)));
                break;
            case MenuState.HostPublicMatch:
                Destroy(gameObject.GetComponent(typeof(HostPublicMatchMenu)));
                break;
            case MenuState.PublicMatchMenu:
                Destroy(gameObject.GetComponent(typeof(PublicMatchMenu)));
                break;
            case MenuState.Settings:
                Destroy(gameObject.GetComponent(typeof(SettingsMenu)));
                break;
            case MenuState.ControlsMenu:
                Destroy(gameObject.GetComponent(typeof(ControlsMenu)));
                break;
            case MenuState.GraphicsMenu:
                Destroy(gameObject.GetComponent(typeof(GraphicsMenu)));
                break;
            case MenuState.AudioMenu:
                Destroy(gameObject.GetComponent(typeof(AudioMenu)));
                break;
            case MenuState.Debrief:
                Destroy(gameObject.GetComponent(typeof(DebriefMenuState)));
                break;
            case MenuState.AvailableTournements:
                Destroy(gameObject.GetComponent(typeof(TournamentListMenu)));
                break;
            case MenuState.TournementPage:
                Destroy(gameObject.GetComponent(typeof(TournementPage)));
                break;
            case MenuState.Queue:
                // The state's QueueObject is the last; one that JoinTournamentQueue added stays.
                QueueObject[] queues = gameObject.GetComponents<QueueObject>();
                // Throws if no QueueObject is attached, because the array is then empty.
                Destroy(queues[queues.Length - 1]);
                break;
            case MenuState.Lobby:
                Destroy(gameObject.GetComponent(typeof(GameLobbyState)));
                break;
			case MenuState.CustomizeDrone:
				Destroy(gameObject.GetComponent(typeof(CustomizeScreen)));
				break;
            case MenuState.ExitPrompt:
                Destroy(gameObject.GetComponent(typeof(ExitConfirmationPrompt)));
                break;
        }
    }

    /// <summary>
    /// Adds the components for wantedState, whose Start methods build their menus, and records it
    /// as current; the stack is left unchanged.
    /// </summary>
    private void StateInit(MenuState wantedState)
    {  //Add the components of the wanted state
        switch (wantedState) {
        case MenuState.None:
            gameObject.AddComponent(typeof(InGameHUD));
            gameObject.AddComponent(typeof(InGameChat));
            break;
        case MenuState.LoadingMenu:
            gameObject.AddComponent(typeof(LoadingMenuState));
            break;
        case MenuState.LoadingMap:
            gameObject.AddComponent(typeof(LoadMapState));
            break;
        case MenuState.InGameMenu:
            gameObject.AddComponent(typeof(InGameMenu));
            break;
        case MenuState.LoginScreen:
            gameObject.AddComponent(typeof(LoginMenuState));
            break;
        case MenuState.RegisterScreen:
            gameObject.AddComponent(typeof(RegisterMenu));
            break;
        case MenuState.Profile:
            gameObject.AddComponent(typeof(ProfileMenuState));
            break;
        case MenuState.MainMenu:
            gameObject.AddComponent(typeof(MainMenuState));
            break;
        case MenuState.HostPublicMatch:
            gameObject.AddComponent(typeof(HostPublicMatchMenu));
            break;
        case MenuState.PublicMatchMenu:
            gameObject.AddComponent(typeof(PublicMatchMenu));
            break;
        case MenuState.Settings:
            gameObject.AddComponent(typeof(SettingsMenu));
            break;
        case MenuState.GraphicsMenu:
            gameObject.AddComponent(typeof(GraphicsMenu));
            break;
        case MenuState.ControlsMenu:
            gameObject.AddComponent(typeof(ControlsMenu));
            break;
        case MenuState.AudioMenu:
            gameObject.AddComponent(typeof(AudioMenu));
            break;
        case MenuState.Debrief:
            gameObject.AddComponent(typeof(DebriefMenuState));
            break;
        case MenuState.AvailableTournements:
            gameObject.AddComponent(typeof(TournamentListMenu));
            break;
        case MenuState.TournementPage:
            gameObject.AddComponent(typeof(TournementPage));
            break;
        case MenuState.Queue:
            gameObject.AddComponent(typeof(QueueObject));
            break;
        case MenuState.Lobby:
            gameObject.AddComponent(typeof(GameLobbyState));
            break;
			case MenuState.CustomizeDrone:
				gameObject.AddComponent(typeof(CustomizeScreen));
				break;
            case MenuState.ExitPrompt:
                gameObject.AddComponent(typeof(ExitConfirmationPrompt));
                break;
        }
        // Set after adding, so StateCleanup on the next change removes exactly what was added
        // here.
        currentMenuState = wantedState;
    }
}
