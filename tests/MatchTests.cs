/*
 * Plays through matches in a single process, where the logged-in player Ace hosts a game and, in
 * the browse tests, joins that same game again. Each test builds its own state: LogIn calls
 * Scene.Fresh and registers Ace, Host adds the host form, and LevelArrives creates the object the
 * loading screen waits for. FromPeer and Kills deliver RPCs in later frames, through a Peer
 * component or Engine.NextFrame, so each one is handled as a separate network message. There is no
 * SetUp, and TearDown only restores Engine.Out, which some tests redirect into their own log.
 */
using System.IO;
using System.Text.RegularExpressions;
using NUnit.Framework;
using UnityEngine;

/// <summary>Hosting, browsing, loading the map, the in-game menu, scores, debrief and game lobby.</summary>
[TestFixture]
public class MatchTests
{
	[TearDown]
	public void RestoreOut()
	{
		Engine.Out = System.Console.Out;
	}

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Engine.Command(line);
	}

	static MenuStateController.MenuState State
	{
		get { return MenuStateController.instance.currentMenuState; }
	}

	/// <summary>A new user, registered and logged in, on the main menu.</summary>
	static void LogIn()
	{
		Scene.Fresh();
		Do("click Register", "type 1 Ace", "type 2 ace@example.org", "type 3 ace@example.org", "type 4 pw", "type 5 pw", "click Register");
		// The wait gives the lobby's answers frames to arrive before the state is checked.
		Do("type 1 ace@example.org", "type 2 pw", "click Login", "wait 1");
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
	}

	/// <summary>Logs in and hosts "Arena" with the given kill limit and password.</summary>
	static void Host(int kills, string password)
	{
		LogIn();
		// "slide 1" sets the kill-limit slider; 0 means no limit.
		Do("click Public Match", "click Host Server", "type 1 Arena", "slide 1 " + kills);
		// An empty password leaves the password field untouched, so the game is open.
		if (password != string.Empty)
			Do("type 2 " + password);
		Do("click Create Game");
	}

	/// <summary>The map's scene would bring the object named Level, with its children; levels are not
	/// written.</summary>
	static void LevelArrives()
	{
		GameObject level = new GameObject("Level");
		// The child camera goes under Level, as the map scene would put it, before the wait lets
		// the loading screen see Level.
		new GameObject("Camera").transform.parent = level.transform;
		Do("wait 0.1");
	}

	/// <summary>An RPC from another peer to this server, arriving in a frame as network messages do.</summary>
	static void FromPeer(string rpc, params object[] args)
	{
		// The Peer sends in its first Update, on the next frame, and the wait below makes that
		// frame run.
		Peer peer = new GameObject("peer").AddComponent<Peer>();
		peer.rpc = rpc;
		peer.args = args;
		Do("wait 0.1");
	}

	static void Scores(string key, int kills, int deaths)
	{
		FromPeer("UpdateScores", key, kills, deaths);
	}

	/// <summary>The victims' peers send Score to the owner of the killer's ship, here Ace's own; each
	/// arrives in a frame.</summary>
	static void Kills(int count)
	{
		GameObject ship = new GameObject("Ace");
		ship.AddComponent<uLink.NetworkView>();
		// A ship named after Ace's key whose status controller is disabled; it only receives the
		// Score RPCs scheduled below.
		ship.AddComponent<ShipStatusController>().enabled = false;
		for (int i = 0; i < count; i++)
			Engine.NextFrame(() => uLink.NetworkView.Get(ship).RPC("Score", uLink.RPCMode.Owner));
		Do("wait 0.1");
	}

	class Peer : MonoBehaviour
	{
		public string rpc;
		public object[] args;

		void Update()
		{
			uLink.NetworkView.Get(NetworkPlayersManager.instance).RPC(rpc, uLink.RPCMode.Server, args);
			// Destroys itself right after sending, so the RPC is sent exactly once.
			Destroy(gameObject);
		}
	}

	[Test]
	public void HostCreatesGameAndSetsKillLimit()
	{
		LogIn();
		Do("click Public Match", "click Host Server");
		// A new user's host form starts with the machine name as the game name and a slider value
		// of 12, in a range of 0 to 25.
		StringAssert.Contains("[text 1] " + System.Environment.MachineName, Engine.ScreenText);
		StringAssert.Contains("[slider 1] 12.00 (0..25)", Engine.ScreenText);
		Do("type 1 Arena", "slide 1 5");
		StringAssert.Contains("[label] Kills <b><color=#ff0000ff>5</color></b>", Engine.ScreenText);
		Do("click Create Game");

		// Create Game starts the server, applies the kill limit, loads SpaceStationLevel and
		// stores the name and kills in PlayerPrefs; the host is the only player.
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);
		Assert.IsTrue(uLink.Network.isServer);
		Assert.AreEqual(5, NetworkGameManager.instance.winKills);
		Assert.AreEqual("SpaceStationLevel", Engine.LoadedLevel);
		Assert.AreEqual("Arena", PlayerPrefs.GetString("GameName", ""));
		Assert.AreEqual(5, PlayerPrefs.GetInt("GameKills", 0));
		Assert.AreEqual(new[] { "Ace" }, NetworkPlayersManager.instance.playerGUIDs.ToArray());
	}

	[Test]
	public void NoKillLimitIsSentAsIntMax()
	{
		Host(0, "");
		// A slider value of 0 reaches winKills as int.MaxValue, so no kill count can reach it.
		Assert.AreEqual(int.MaxValue, NetworkGameManager.instance.winKills);
		Do("click QuitButton", "click Public Match", "click Host Server");
		// Reopening the form shows the saved name and slider value, not the defaults.
		StringAssert.Contains("[text 1] Arena", Engine.ScreenText);
		StringAssert.Contains("[slider 1] 0.00 (0..25)", Engine.ScreenText);
	}

	/// <summary>Counts the scores that reach this peer.</summary>
	class ScoreSpy : MonoBehaviour
	{
		public int scores;

		/// <summary>
		/// Same name as the UpdateScores RPC, so it receives every score sent to this peer.
		/// </summary>
		[RPC]
		void UpdateScores(string name, int kills, int deaths)
		{
			scores++;
		}
	}

	[Test]
	public void TheServerSendsAJoiningPlayerEveryScore()
	{
		Host(5, "");
		ScoreSpy spy = NetworkPlayersManager.instance.gameObject.AddComponent<ScoreSpy>();
		// Its key sorts before Ace's; the player is this peer's own, so what it is sent is seen here.
		NetworkPlayersManager.instance.AddNewPlayer(uLink.Network.player, "Bob", "Bob", 2);
		Assert.AreEqual(new[] { "Bob", "Ace" }, NetworkPlayersManager.instance.playerGUIDs.ToArray());
		// Two scores arrive, one for each player in the list, Bob's own included.
		Assert.AreEqual(2, spy.scores);
	}

	[Test]
	public void PublicMatchListsTheHostedGame()
	{
		Host(5, "");
		Do("click QuitButton", "click Public Match");
		string screen = Engine.ScreenText;
		StringAssert.Contains("[label] Arena", screen);
		// The listing shows one of eight players.
		StringAssert.Contains("[label] 1/8\n[label] 0\n", screen);
		StringAssert.Contains("[button] Join", screen);

		Do("click Join");
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);
		// Joining the listed game puts this peer on the loading screen for the host's map.
		Assert.AreEqual("SpaceStationLevel", NetworkGameManager.instance.wantedMapName);
	}

	[Test]
	public void EmptyHostListCountsDownAndAsksAgain()
	{
		LogIn();
		// Captured only after login, so the three refreshes counted below are those of the host
		// list.
		StringWriter log = new StringWriter();
		Engine.Out = log;
		Do("click Public Match");
		StringAssert.Contains("No servers are currently available", Engine.ScreenText);
		// After 3 of the 5 seconds the countdown shows 2; the 2.5 s wait then passes its end,
		// which adds a refresh between the one on opening and the clicked one.
		StringAssert.Contains("Waiting 5", Engine.ScreenText);
		Do("wait 3");
		StringAssert.Contains("Waiting 2", Engine.ScreenText);
		Do("wait 2.5", "click Refresh");
		Assert.AreEqual(3, Regex.Matches(log.ToString(), "log: refresh").Count);
	}

	[Test]
	public void PasswordHostAsksForThePassword()
	{
		Host(5, "secret");
		Do("click QuitButton", "click Public Match", "click Join");
		// A game with a password asks for it with a Submit form before connecting.
		StringAssert.Contains("[button] Submit", Engine.ScreenText);
		Do("type 1 secret", "click Submit", "wait 0.1");
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);
		// After the join, the list still holds Ace once, not twice.
		Assert.AreEqual(new[] { "Ace" }, NetworkPlayersManager.instance.playerGUIDs.ToArray());
	}

	[Test]
	public void FailedConnectionReturnsToBaseMenu()
	{
		Host(5, "secret");
		// A wrong password makes the connection fail, and the client goes back to the main menu.
		Do("click QuitButton", "click Public Match", "click Join", "type 1 wrong", "click Submit", "wait 0.1");
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
	}

	[Test]
	public void LoadingMapWaitsForTheLevel()
	{
		Host(5, "");
		StringWriter log = new StringWriter();
		Engine.Out = log;
		// Without an object named Level, the loading screen holds even after 2 s.
		Do("wait 2");
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);

		LevelArrives();
		Assert.AreEqual(MenuStateController.MenuState.None, State);
		// No hull prefab was given to Resources, so the spawn only logs its missing path; it still
		// shows that a spawn was attempted.
		StringAssert.Contains("No hull prefab Parts/Hulls/", log.ToString());
	}

	[Test]
	public void AQuitLoadingScreenSpawnsNoSecondShip()
	{
		Host(5, "");
		// The second Create Game comes after a loading screen was left by Quit; when the level
		// arrives, only one spawn attempt may be logged.
		Do("click QuitButton", "click Public Match", "click Host Server", "click Create Game");
		StringWriter log = new StringWriter();
		Engine.Out = log;
		LevelArrives();
		Assert.AreEqual(1, Regex.Matches(log.ToString(), "No hull prefab").Count);
	}

	[Test]
	public void InGameMenuContinuesOpensSettingsAndQuits()
	{
		Host(5, "");
		LevelArrives();
		Do("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.InGameMenu, State);
		Do("click Continue");
		Assert.AreEqual(MenuStateController.MenuState.None, State);
		// Escape in Settings returns to the in-game menu, whose Quit then ends the game.
		Do("key Escape", "click SettingButton");
		Assert.AreEqual(MenuStateController.MenuState.Settings, State);
		Do("key Escape", "click Quit");
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
		// Quitting stops the server, loads the Menu level and empties the player list.
		Assert.IsFalse(uLink.Network.isServer);
		Assert.AreEqual("Menu", Engine.LoadedLevel);
		Assert.AreEqual(0, NetworkPlayersManager.instance.playerGUIDs.Count);
	}

	[Test]
	public void ReachingWinKillsAnnouncesTheWinner()
	{
		Host(3, "");
		LevelArrives();
		// With a limit of 3, two kills are counted but do not end the match.
		Kills(2);
		Assert.AreEqual(2, NetworkPlayersManager.instance.networkPlayers["Ace"].kills);
		Assert.AreEqual(MenuStateController.MenuState.None, State);

		Kills(1);
		// The third kill reaches the limit: the chat announces the winner and the Debrief screen
		// opens.
		Assert.Contains("system: Ace has won with 3 kills.", NetworkChatManager.instance.lines);
		Assert.AreEqual(MenuStateController.MenuState.Debrief, State);
	}

	[Test]
	public void DebriefRanksPlayersAndReturnsToMainMenu()
	{
		Host(3, "");
		LevelArrives();
		// Bob joins from peer 1 and his scores come in before Ace reaches the 3 kills, so the
		// debrief has two players to rank.
		FromPeer("AddSelfToPlayerList", new uLink.NetworkPlayer(1), "Bob", "Bob");
		Scores("Bob", 1, 5);
		Kills(3);
		string screen = Engine.ScreenText;
		StringAssert.Contains("Badling Ace is the winner!", screen);
		// The winner Ace must be listed above Bob.
		Assert.Less(screen.IndexOf("Ace - K3/D0 Badomiter: Badling"), screen.IndexOf("Bob - K1/D5 Badomiter: Mostly harmless"));
		Assert.IsFalse(uLink.Network.isServer);

		// The debrief returns to the main menu by itself within 10 s and clears the players.
		Do("wait 10");
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
		Assert.AreEqual(0, NetworkPlayersManager.instance.playerGUIDs.Count);
	}

	[Test]
	public void DebriefMainMenuButton()
	{
		// With a limit of 1, the first kill opens the debrief at once.
		Host(1, "");
		LevelArrives();
		Kills(1);
		Do("click Main Menu");
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
	}

	[Test]
	public void GameLobbyListsPlayersSelectsBayAndReadyLoadsTheMapOnTheServer()
	{
		Host(5, "");
		// The game lobby is opened by changing the state directly; the wait lets its screen draw.
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.Lobby);
		Do("wait 0.1");
		StringAssert.Contains("[label] Ace", Engine.ScreenText);
		// Clicking a bay's name makes that bay's hull the one in hullHolder; the second click
		// replaces the first.
		Do("click Wasp");
		Assert.AreEqual("Wasp", NetworkPlayersManager.hullHolder.data.name);
		Do("click Duzzy");
		Assert.AreEqual("Duzzy", NetworkPlayersManager.hullHolder.data.name);

		StringWriter log = new StringWriter();
		Engine.Out = log;
		// Ready on the server loads the map and logs the wanted map name.
		Do("click Ready");
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);
		StringAssert.Contains("WantedMapName: SpaceStationLevel", log.ToString());
	}

	[Test]
	public void RequestMapIsAnsweredToItsSender()
	{
		Host(5, "");
		MenuStateController.instance.ChangeState(MenuStateController.MenuState.Lobby);
		Do("wait 0.1");
		// The request comes from this peer, so the server's answer comes back here and starts the
		// map load.
		uLink.NetworkView.Get(MenuStateController.instance).RPC("RequestMap", uLink.RPCMode.Server);
		Assert.AreEqual(MenuStateController.MenuState.LoadingMap, State);
	}

	[Test]
	public void ChatLineIsSentWithReturn()
	{
		Host(5, "");
		LevelArrives();
		// The first Return opens the chat input; the second sends the line and closes it, and the
		// line shows with the sender's handle.
		Do("key Return");
		Assert.IsTrue(NetworkChatManager.instance.chatActive);
		Do("type 1 hello", "key Return");
		Assert.IsFalse(NetworkChatManager.instance.chatActive);
		StringAssert.Contains("[label] Ace: hello", Engine.ScreenText);
	}
}
