/*
 * Drives the menu scene through Engine.Command text commands (click, type, key, wait, slide) and
 * checks three things afterwards: the rendered Engine.ScreenText, the log captured from
 * Engine.Out, and the static state of managers such as NetworkPlayersManager and AccountManager.
 * SetUp points Engine.Out at a fresh StringWriter before Scene.Fresh rebuilds the menu, so each
 * test sees only its own log lines, and TearDown restores the console. The helpers Register, LogIn
 * and SignedIn are internal static, so other test classes in the assembly can call them.
 * Registration must come first, because the lobby answers an unregistered email with
 * UnknownUsername.
 */
using System.IO;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Register, log in, main menu, profile and garage against the in-process lobby.
/// </summary>
[TestFixture]
public class AccountTests
{
	/// <summary>
	/// Holds everything the engine printed during the current test; assertions search it for lines
	/// starting with "log: ".
	/// </summary>
	StringWriter log;

	[SetUp]
	public void SetUp()
	{
		log = new StringWriter();
		// Set before Scene.Fresh runs, so output written while the menu scene is being built also
		// lands in this test's log.
		Engine.Out = log;
		Scene.Fresh();
	}

	[TearDown]
	public void TearDown()
	{
		// Puts the console back so that a later fixture which never sets Engine.Out does not keep
		// writing into this test's writer.
		Engine.Out = System.Console.Out;
	}

	/// <summary>
	/// Fills the register screen (handle, email twice, password twice) and sends it.
	/// </summary>
	internal static void Register(string handle, string email, string password)
	{
		// The first click leaves the login screen for the register form and the last one submits
		// it; fields 1 to 5 are handle, email, confirm email, password and confirm password.
		Engine.Command("click Register");
		Engine.Command("type 1 " + handle);
		Engine.Command("type 2 " + email);
		Engine.Command("type 3 " + email);
		Engine.Command("type 4 " + password);
		Engine.Command("type 5 " + password);
		Engine.Command("click Register");
	}

	internal static void LogIn(string email, string password)
	{
		Engine.Command("type 1 " + email);
		Engine.Command("type 2 " + password);
		Engine.Command("click Login");
	}

	/// <summary>
	/// A new account, logged in: the main menu is up.
	/// </summary>
	internal static void SignedIn()
	{
		Register("Pilot", "a@b.c", "pw");
		LogIn("a@b.c", "pw");
	}

	static string RegisterStatus()
	{
		// Reads the non-public instance field statusMessage of the RegisterMenu on the object
		// named Menu; if that field is renamed, the test fails at run time rather than at compile
		// time.
		RegisterMenu menu = GameObject.Find("Menu").GetComponent<RegisterMenu>();
		return (string)typeof(RegisterMenu).GetField("statusMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
	}

	[Test]
	public void RegisterChecksTheFormAndTheHandleThenReturnsToLogin()
	{
		// Each submit fixes the previous complaint and leaves another field wrong, so each
		// assertion sees the next message; the expected strings must match the form's wording
		// exactly.
		Engine.Command("click Register");
		Engine.Command("type 4 secret");
		Engine.Command("type 5 other");
		Engine.Command("click Register");
		Assert.AreEqual("unacceptable password", RegisterStatus());
		Engine.Command("type 5 secret");
		Engine.Command("type 3 x@y.z");
		Engine.Command("click Register");
		Assert.AreEqual("unacceptable Email", RegisterStatus());
		Engine.Command("type 3 email");
		Engine.Command("type 1 ");
		Engine.Command("click Register");
		Assert.AreEqual("unacceptable handel", RegisterStatus());

		// The handle keeps only letters, capitalised.
		Engine.Command("type 1 jo-HN2");
		// The handle filter needs frames to run, so the wait comes before the check; for example
		// "jo-HN2" loses '-' and '2', leaving "joHN", which is shown as "John".
		Engine.Command("wait 0.2");
		StringAssert.Contains("[text 1] John", Engine.ScreenText);

		Engine.Command("type 2 john@example.org");
		Engine.Command("type 3 john@example.org");
		Engine.Command("click Register");
		// "Available" is how HandleState's 0 reaches the client; only after that does the
		// registration go through and the login screen return.
		StringAssert.Contains("log: John Available", log.ToString());
		StringAssert.Contains("log: New account john@example.org registered.", log.ToString());
		StringAssert.Contains("[button] Login", Engine.ScreenText);
		StringAssert.DoesNotContain("Confirm Password", Engine.ScreenText);
	}

	[Test]
	public void RegisteringAUsedEmailOrHandleFails()
	{
		Register("Pilot", "a@b.c", "pw");
		Register("Other", "a@b.c", "pw2");
		StringAssert.Contains("log: Other Available", log.ToString());
		StringAssert.Contains("log: Failed to register account a@b.c - name already registered", log.ToString());
		StringAssert.Contains("Confirm Password", Engine.ScreenText);

		Register("Pilot", "d@e.f", "pw");
		StringAssert.Contains("log: Pilot Duplicate", log.ToString());
		StringAssert.DoesNotContain("d@e.f registered", log.ToString());
		StringAssert.Contains("Confirm Password", Engine.ScreenText);
	}

	[Test]
	public void APanelsRowsStartInsideItWhereverItIs()
	{
		// A panel at x 100, 400 wide; the expectations show a 20 inset at each side and no gap
		// between cells, so the cells start at 120 and 120+100 = 220.
		MenuPanel panel = new MenuPanel("Panel", new Rect(100, 500, 400, 0), 40, 2);
		Rect[] row = panel.GetNextLayoutRects(new float[] { 100, 150 }, 40);
		Assert.AreEqual(120, row[0].x);
		Assert.AreEqual(220, row[1].x);
		// The panel's width follows its row rather than its rect: 20 + 100 + 150 + 20 gives an
		// xMax of 390, not 500.
		Assert.AreEqual(100 + 20 + 250 + 20, panel.rectangle.xMax);
	}

	[Test]
	public void AFormLeftByEscapeDoesNotAnswerTheNextRegistration()
	{
		Engine.Command("click Register");
		Engine.Command("key Escape");
		Register("Pilot", "a@b.c", "pw");
		// Counts the occurrences, so a second answer from the abandoned form would show up as 2.
		Assert.AreEqual(1, System.Text.RegularExpressions.Regex.Matches(log.ToString(), "New account a@b.c registered").Count);
		Assert.AreEqual(MenuStateController.MenuState.LoginScreen, MenuStateController.instance.currentMenuState);
		StringAssert.Contains("[button] Login", Engine.ScreenText);
	}

	[Test]
	public void LogInReachesTheMainMenuAndSavesTheEmail()
	{
		SignedIn();
		// At the main menu, Find Match shows but is disabled.
		StringAssert.Contains("[button, disabled] Find Match", Engine.ScreenText);
		Assert.IsTrue(NetworkPlayersManager.instance.CheckHolders());
		Assert.AreEqual("Pilot", NetworkPlayersManager.playerHandle);
		Assert.AreEqual("a@b.c", PlayerPrefs.GetString("Email", string.Empty));
	}

	[Test]
	public void ReturnInThePasswordFieldLogsIn()
	{
		Register("Pilot", "a@b.c", "pw");
		Engine.Command("type 1 a@b.c");
		Engine.Command("type 2 pw");
		// Return in the password field acts like clicking Login.
		Engine.Command("key Return");
		StringAssert.Contains("[button] Tournaments", Engine.ScreenText);
	}

	[Test]
	public void AWrongPasswordOrUnknownEmailReturnsToLoginWithItsMessage()
	{
		Register("Pilot", "a@b.c", "pw");
		// The lobby checks the email before the password, so each wrong input gets its own
		// message, and neither case leaves the account logged in.
		LogIn("a@b.c", "wrong");
		StringAssert.Contains("Failed to log in to account - invalid password", Engine.ScreenText);
		StringAssert.Contains("[button] Login", Engine.ScreenText);
		Assert.IsFalse(uLobby.AccountManager.isLoggedIn);

		LogIn("nobody@b.c", "pw");
		StringAssert.Contains("Failed to log in to account - email not registered", Engine.ScreenText);
	}

	[Test]
	public void MainMenuOpensItsScreensAndEscapeLogsOut()
	{
		SignedIn();
		StringAssert.Contains("[button, disabled] Ranked Match", Engine.ScreenText);
		// Each row gives a main-menu button and a text its screen must show; the third argument of
		// each assertion names the row when it fails.
		string[,] opens =
		{
			{ "Public Match", "[button] Host Server" },
			{ "Tournaments", "[button] Spring Cup" },
			{ "Drone Hanger", "Credits: 1000" },
			{ "ProfileButton", "[label] Deaths" },
			{ "SettingButton", "[button] Controls" },
			{ "QuitButton", "[button] Continue" },
		};
		for (int i = 0; i < opens.GetLength(0); i++)
		{
			Engine.Command("click " + opens[i, 0]);
			StringAssert.Contains(opens[i, 1], Engine.ScreenText, opens[i, 0]);
			Engine.Command("key Escape");
			StringAssert.Contains("[button] Drone Hanger", Engine.ScreenText, opens[i, 0]);
		}

		// Escape on the main menu itself logs out, and the login form keeps the email in field 1.
		Engine.Command("key Escape");
		StringAssert.Contains("[button] Login", Engine.ScreenText);
		StringAssert.Contains("[text 1] a@b.c", Engine.ScreenText);
		Assert.IsFalse(uLobby.AccountManager.isLoggedIn);
	}

	[Test]
	public void ProfileShowsHandleCreditsKillsAndDeaths()
	{
		SignedIn();
		// The lobby counts what the ship reports; the next login brings the counts.
		uLobby.Lobby.RPC("IKilledSomeone", uLobby.Lobby.lobby, "");
		uLobby.Lobby.RPC("IKilledSomeone", uLobby.Lobby.lobby, "");
		uLobby.Lobby.RPC("IWasKilled", uLobby.Lobby.lobby, "");
		Engine.Command("key Escape");
		LogIn("a@b.c", "pw");
		Engine.Command("click ProfileButton");
		// Removing "\r" makes the comparison independent of the platform's line endings.
		StringAssert.Contains("[label] Name\n[label] Pilot\n[label] Credits\n[label] 1000\n[label] Kills\n[label] 2\n[label] Deaths\n[label] 1", Engine.ScreenText.Replace("\r", ""));
	}

	[Test]
	public void GarageBuysTheSecondBayAndPicksAWeapon()
	{
		SignedIn();
		Engine.Command("click Drone Hanger");
		StringAssert.Contains("[button] Duzzy", Engine.ScreenText);
		StringAssert.Contains("[button] Blaster", Engine.ScreenText);
		StringAssert.Contains("[button] Railgun", Engine.ScreenText);

		Engine.Command("click Duzzy");
		// The button text carries the price and the discounted cost; paying 750 out of 1000
		// credits leaves 250.
		Engine.Command("click Buy Wasp was 1000 now 750");
		StringAssert.Contains("Credits: 250", Engine.ScreenText);
		Engine.Command("click Wasp");
		StringAssert.Contains("[button] Laser", Engine.ScreenText);
		StringAssert.Contains("[button] Charge Cannon", Engine.ScreenText);

		// Choosing Laser opens the list of replacement weapons; picking Rocket Pod puts it in
		// weapon1Holder and closes that list.
		Engine.Command("click Laser");
		Assert.AreEqual(6, NetworkPlayersManager.inventroy.Count);
		StringAssert.Contains("Scatter Gun", Engine.ScreenText);
		Engine.Command("click Rocket Pod");
		Assert.AreEqual("Rocket Pod", NetworkPlayersManager.weapon1Holder.data.name);
		StringAssert.DoesNotContain("Scatter Gun", Engine.ScreenText);
	}

	[Test]
	public void ABayDearerThanTheCreditsIsGreyedAndNotBought()
	{
		SignedIn();
		Engine.Command("click Drone Hanger");
		Engine.Command("click Duzzy");
		// Duzzy costs 1500, more than the 1000 credits, so its buy button is greyed.
		StringAssert.Contains("[button, greyed] Buy Duzzy was 1500 now 1500", Engine.ScreenText);
		// Greyed but still clicked: the screen checks the credits again and sends nothing.
		Engine.Command("click Buy Duzzy was 1500 now 1500");
		StringAssert.DoesNotContain("Processing", Engine.ScreenText);
		// Bay 2 stays unowned and no Processing screen appears, so no purchase request was sent.
		Assert.IsFalse(NetworkPlayersManager.playerModel.bays[2].owned);
		StringAssert.Contains("Credits: 1000", Engine.ScreenText);
	}

	[Test]
	public void TheGarageWorksAfterLeavingAMatch()
	{
		SignedIn();
		// Hosts a game and quits it before using the garage; the test then checks that no
		// NullReferenceException was logged and that a GarageDrone object exists.
		Engine.Command("click Public Match");
		Engine.Command("click Host Server");
		Engine.Command("click Create Game");
		Engine.Command("click QuitButton");
		Engine.Command("click Drone Hanger");
		Engine.Command("click Duzzy");
		Engine.Command("click Buy Wasp was 1000 now 750");
		Engine.Command("click Wasp");
		StringAssert.DoesNotContain("NullReferenceException", log.ToString());
		Assert.IsTrue(GameObject.Find("GarageDrone"));
	}

	[Test]
	public void AnItemTheLobbyLacksIsAskedForAgainWithAGrowingWait()
	{
		DataItemHolder holder = DataItemManager.Get("weapon.Missing");
		// Asking again with the same key returns the same holder, and the holder's data stays null
		// while the lobby has no such item.
		Assert.AreSame(holder, DataItemManager.Get("weapon.Missing"));
		Assert.IsNull(holder.data);
		Engine.Step(1);
		Assert.AreEqual(ServerLobbyConnect.ConnectionStatus.SLOW, ServerLobbyConnect.instance.status);
		// Retries after 2, 4, 8, 16 and 32 seconds; the wait then reaches its 60 s cap.
		Engine.Command("wait 63");
		Assert.AreEqual(ServerLobbyConnect.ConnectionStatus.BROKEN, ServerLobbyConnect.instance.status);
		Assert.IsNull(holder.data);
	}
}
