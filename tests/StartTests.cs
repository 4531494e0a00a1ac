/*
 * Drives the Menu scene end to end through Engine's typed commands, then checks the rendered
 * screen text or MenuStateController's static fields. SetUp gives each test a new output writer
 * and an empty temporary preferences file, which is passed to Scene.Fresh. Calling Scene.Fresh a
 * second time on the same file is how the tests check that a setting survives to the next start.
 * TearDown restores console output and deletes the file, so values saved in one test don't reach
 * the next.
 */
using System.IO;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// The program opens on its login screen; settings, exit prompt and menu navigation, run
/// through the Menu scene and typed commands as the start joins them.
/// </summary>
[TestFixture]
public class StartTests
{
	/// <summary>
	/// Collects everything Engine writes, so tests can look for logged lines such as the screenshot
	/// notice or the opened page.
	/// </summary>
	StringWriter log;
	/// <summary>
	/// Path.GetTempFileName creates this file empty, so a start reads no saved values unless a test
	/// writes some first.
	/// </summary>
	string prefs;

	[SetUp]
	public void SetUp()
	{
		log = new StringWriter();
		// Set before any test body runs, so output from the start itself is captured too.
		Engine.Out = log;
		prefs = Path.GetTempFileName();
	}

	[TearDown]
	public void TearDown()
	{
		// Restores the console writer so later fixtures don't write into this test's discarded
		// log.
		Engine.Out = System.Console.Out;
		File.Delete(prefs);
	}

	/// <summary>
	/// Adding a newline to both the expected line and the screen means each expected line must end
	/// where a screen line ends. So "[password 2] " with its trailing space passes only when the
	/// field is empty. It can still match the tail of a longer line.
	/// </summary>
	static void AssertShown(params string[] lines)
	{
		foreach (string line in lines)
			StringAssert.Contains(line + "\n", Engine.ScreenText + "\n");
	}

	static MenuStateController.MenuState State
	{
		get { return MenuStateController.instance.currentMenuState; }
	}

	[Test]
	public void StartShowsLoginWithSavedEmail()
	{
		// The saved email fills text field 1, while password field 2 stays empty.
		File.WriteAllText(prefs, "Email=me@example.org\n");
		Scene.Fresh(prefs);
		AssertShown("[label] Email", "[text 1] me@example.org", "[label] Password", "[password 2] ",
			"[button] Login", "[button] Register", "[button] SettingButton", "[button] QuitButton",
			"[label] Version: alpha ");
	}

	[Test]
	public void SettingButtonOpensTheSettingsHub()
	{
		Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		// An exact match: the hub shows only these four buttons and the version label, with no
		// login controls left over.
		Assert.AreEqual("[button] Controls\n[button] Graphics\n[button] Audio\n[button] Return\n[label] Version: alpha ", Engine.ScreenText);
	}

	[Test]
	public void GraphicsChoicesShowAgainOnTheNextStart()
	{
		Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		Engine.Command("click Graphics");
		AssertShown("[toggle 1] on Realtime Reflections", "[toggle 2] on Fast Reflections", "[slider 1] 60.00 (60..90)");
		Engine.Command("toggle 1");
		Engine.Command("slide 1 75");
		Engine.Command("click Return");

		// Starting again on the same file shows toggle 1 off and the slider at 75, so both choices
		// reached the file.
		Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		Engine.Command("click Graphics");
		AssertShown("[toggle 1] off Realtime Reflections", "[toggle 2] on Fast Reflections", "[slider 1] 75.00 (60..90)");
	}

	/// <summary>A new user sets the music volume, goes back, and a second start
	/// shows and applies the saved value.</summary>
	[Test]
	public void AudioVolumesAreSavedAndApplied()
	{
		GameObject menu = Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		Engine.Command("click Audio");
		Engine.Command("slide 1 0.5");
		Engine.Command("slide 2 0.25");
		Assert.AreEqual(0.5f, MenuStateController.masterVolume);
		Assert.AreEqual(0.25f, MenuStateController.musicVolume);
		// The source's volume is master times music: 0.5 × 0.25 = 0.125.
		Assert.AreEqual(0.125f, menu.GetComponent<AudioSource>().volume);
		Engine.Command("click Return");
		// Return leaves Audio for the hub, and Escape then leaves the hub for the login screen.
		Engine.Command("key Escape");
		AssertShown("[button] Login");

		Scene.Fresh(prefs);
		Assert.AreEqual(0.25f, MenuStateController.musicVolume);
		Engine.Command("click SettingButton");
		Engine.Command("click Audio");
		// Slider 3 was never moved and still shows its default of 1.00.
		AssertShown("[slider 1] 0.50 (0..1)", "[slider 2] 0.25 (0..1)", "[slider 3] 1.00 (0..1)");
	}

	[Test]
	public void ControlsAreSavedAndSetTheSensitivities()
	{
		Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		Engine.Command("click Controls");
		AssertShown("[slider 1] 3.00 (0.1..5)", "[slider 5] 3.00 (0.1..5)", "[toggle 1] on Invert Pitch");
		Engine.Command("slide 1 4.5");
		Engine.Command("slide 5 1");
		Engine.Command("toggle 1");
		Assert.AreEqual(4.5f, MenuStateController.strafeSensitivity);
		Assert.AreEqual(1f, MenuStateController.pitchSensitivity);
		// Toggling flips the default of on to off.
		Assert.IsFalse(MenuStateController.invertPitch);

		// cInput's menu: click a key of a binding, then press the new key.
		Engine.Command("click Key Bindings");
		// The bindings menu replaces the controls screen, so the sensitivity sliders are hidden
		// while it is open.
		Assert.IsTrue(cInput._showMenu);
		StringAssert.DoesNotContain("Sensitivity", Engine.ScreenText);
		Engine.Command("click W");
		AssertShown("[label] Throttle", "[button] S", "[button] Press a key");
		// The slot whose W was clicked takes Q; after the next start the Throttle row reads S then
		// Q.
		Engine.Command("key Q");
		Engine.Command("click Close");
		AssertShown("[slider 1] 4.50 (0.1..5)", "[toggle 1] off Invert Pitch");

		Scene.Fresh(prefs);
		Assert.AreEqual(4.5f, MenuStateController.strafeSensitivity);
		Assert.AreEqual(1f, MenuStateController.pitchSensitivity);
		Assert.IsFalse(MenuStateController.invertPitch);
		Engine.Command("click SettingButton");
		Engine.Command("click Controls");
		Engine.Command("click Key Bindings");
		StringAssert.Contains("[label] Throttle\n[button] S\n[button] Q\n[label] Strafe\n[button] A\n[button] D", Engine.ScreenText);
	}

	[Test]
	public void ExitPromptBackReturnsAndContinueOpensTheForumAndQuits()
	{
		Scene.Fresh(prefs);
		Engine.Command("click QuitButton");
		AssertShown("[label] Leave?", "[button] Back", "[button] Continue");
		Engine.Command("click Back");
		AssertShown("[button] Login");
		// Back only closes the prompt; no quit is requested until Continue.
		Assert.IsFalse(Engine.QuitRequested);

		Engine.Command("click QuitButton");
		Engine.Command("click Continue");
		// Continue both opens the forum page, seen in the log, and requests quit.
		StringAssert.Contains("open: http://forums.example/", log.ToString());
		Assert.IsTrue(Engine.QuitRequested);
	}

	[Test]
	public void EscapeStepsBackOneScreenAndNeverPastTheFirst()
	{
		Scene.Fresh(prefs);
		Engine.Command("click SettingButton");
		Engine.Command("click Audio");
		// A screen opened again above its earlier entry: back leaves the top one.
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.Settings);
		Engine.Command("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.AudioMenu, State);
		Engine.Command("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.Settings, State);
		Engine.Command("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.LoginScreen, State);
		// The bottom entry is kept: Escape on the login screen leaves one state, not zero.
		Engine.Command("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.LoginScreen, State);
		Assert.AreEqual(1, MenuStateController.instance.stateStack.Count);
		AssertShown("[button] Login");
	}

	[Test]
	public void TabWritesAScreenshotUnderTheDataPath()
	{
		Scene.Fresh(prefs);
		// The one-second margin keeps a file written within the same second from failing the >=
		// check below.
		System.DateTime before = System.DateTime.UtcNow.AddSeconds(-1);
		Engine.Command("key Tab");
		string folder = Application.dataPath + "/Screenshot/";
		Assert.IsTrue(System.Array.Exists(Directory.GetFiles(folder, "*.png"), f => File.GetLastWriteTimeUtc(f) >= before));
		StringAssert.Contains("log: Taking Screenshot", log.ToString());
	}

	[Test]
	public void ReturnRunsTheScreensDefaultAction()
	{
		Scene.Fresh(prefs);
		Engine.Command("type 1 nobody@example.org");
		Engine.Command("type 2 secret");
		// Return on the login screen acts like Login, and the reply is that this email has no
		// account.
		Engine.Command("key Return");
		StringAssert.Contains("email not registered", Engine.ScreenText);
	}

	[Test]
	public void StartDefaultsMatchTheControlsScreen()
	{
		Scene.Fresh(prefs);
		// With no saved preferences, the start values equal what the controls screen displays:
		// sensitivities of 3, pitch inverted and full master volume.
		Assert.AreEqual(3f, MenuStateController.strafeSensitivity);
		Assert.AreEqual(3f, MenuStateController.throttleSensitivity);
		Assert.IsTrue(MenuStateController.invertPitch);
		Assert.AreEqual(1f, MenuStateController.masterVolume);
	}
}
