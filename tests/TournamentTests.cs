/*
 * Checks the tournament screens reached from the main menu after sign-in: the list, a tournament's
 * page, joining and leaving its lobby queue, and a found match. SetUp starts a fresh scene, signs
 * in through AccountTests.SignedIn and opens the list, so every test begins on
 * AvailableTournements. Results are read from MenuStateController's current state, the screen text
 * and the lobby server's queue list.
 */
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// The Tournaments button's list, a tournament's page and its queue.
/// </summary>
[TestFixture]
public class TournamentTests
{
	[SetUp]
	public void SetUp()
	{
		Scene.Fresh();
		// Sign-in has to come before the click, because the Tournaments button sits on the main
		// menu reached after login.
		AccountTests.SignedIn();
		Engine.Command("click Tournaments");
	}

	static MenuStateController.MenuState State
	{
		get { return MenuStateController.instance.currentMenuState; }
	}

	[Test]
	public void TheListShowsTheLobbysTournaments()
	{
		Assert.AreEqual(MenuStateController.MenuState.AvailableTournements, State);
		StringAssert.Contains("[button] Spring Cup", Engine.ScreenText);
		StringAssert.Contains("[button] Wasp Trophy", Engine.ScreenText);
	}

	[Test]
	public void APageShowsTheChosenTournament()
	{
		Engine.Command("click Wasp Trophy");
		Assert.AreEqual(MenuStateController.MenuState.TournementPage, State);
		string screen = Engine.ScreenText;
		StringAssert.Contains("[label] Wasp Trophy", screen);
		StringAssert.Contains("[label] Wasp drones only.", screen);
		StringAssert.Contains("[label] 2025-05-01", screen);
		StringAssert.Contains("[label] 2025-05-31", screen);
		StringAssert.Contains("[label] KillWinRatio", screen);
		StringAssert.Contains("[label] 10", screen);
		StringAssert.Contains("[label] 5", screen);
		// The page shows only the chosen tournament, not the rest of the list.
		StringAssert.DoesNotContain("Spring Cup", screen);
	}

	[Test]
	public void JoinQueuesForTheTournamentAndLeavingReturns()
	{
		Engine.Command("click Spring Cup");
		Engine.Command("click Join");
		Assert.AreEqual(MenuStateController.MenuState.Queue, State);
		// Joining adds a QueueObject to the Menu object, whose queueFor holds the tournament name.
		Assert.AreEqual("Spring Cup", GameObject.Find("Menu").GetComponent<QueueObject>().queueFor);
		StringAssert.Contains("[label] Waiting for a match: Spring Cup", Engine.ScreenText);

		// With no other players the lobby makes no match: the queue waits.
		Engine.Command("wait 5");
		// After five seconds of waiting the state is still Queue.
		Assert.AreEqual(MenuStateController.MenuState.Queue, State);

		Engine.Command("click Leave Queue");
		Assert.AreEqual(MenuStateController.MenuState.TournementPage, State);
		StringAssert.Contains("[label] Spring Cup", Engine.ScreenText);
		// Leaving removes the QueueObject and empties the server's queue list.
		Assert.IsNull(GameObject.Find("Menu").GetComponent<QueueObject>());
		Assert.IsEmpty(uLobby.LobbyServer.queues);
	}

	[Test]
	public void AQueueJoinedBesideATournamentQueueIsTheOneSetAndLeft()
	{
		// Wasp Trophy is queued straight through the controller, with no screen change, before
		// Spring Cup is joined from its page. Escape then removes only Spring Cup, and the earlier
		// queue stays.
		MenuStateController.instance.JoinTournamentQueue("Wasp Trophy");
		Engine.Command("click Spring Cup");
		Engine.Command("click Join");
		Assert.AreEqual(new[] { "Wasp Trophy", "Spring Cup" }, uLobby.LobbyServer.queues.ToArray());
		Engine.Command("key Escape");
		Assert.AreEqual(new[] { "Wasp Trophy" }, uLobby.LobbyServer.queues.ToArray());
	}

	[Test]
	public void EscapeLeavesTheQueueAtTheLobby()
	{
		Engine.Command("click Spring Cup");
		Engine.Command("click Join");
		Assert.AreEqual(new[] { "Spring Cup" }, uLobby.LobbyServer.queues.ToArray());
		Engine.Command("key Escape");
		Assert.AreEqual(MenuStateController.MenuState.TournementPage, State);
		Assert.IsEmpty(uLobby.LobbyServer.queues);
	}

	/// <summary>The lobby's match is this process's own hosted game, which the player left on its
	/// loading screen; the map loads only after Ready in the game lobby.</summary>
	[Test]
	public void AMatchFoundWaitsInTheGameLobbyUntilReady()
	{
		// Escape returns to the main menu. The steps then host a game, quit from its loading
		// screen and read its entry from the master server list, so MatchFound can point at that
		// host.
		Engine.Command("key Escape");
		Engine.Command("click Public Match");
		Engine.Command("click Host Server");
		Engine.Command("click Create Game");
		Engine.Command("click QuitButton");
		Engine.Command("click Public Match");
		uLink.HostData host = uLink.MasterServer.PollHostList()[0];
		Engine.Command("key Escape");
		Engine.Command("click Tournaments");
		Engine.Command("click Spring Cup");
		Engine.Command("click Join");

		uLobby.Lobby.Send("MatchFound", host);
		Engine.Command("wait 0.1");
		Assert.AreEqual(MenuStateController.MenuState.Lobby, State);
		// The match passes the tournament name to NetworkGameManager, but the level stays Menu
		// until Ready.
		Assert.AreEqual("Spring Cup", NetworkGameManager.instance.tournamentID);
		Assert.AreEqual("Menu", Engine.LoadedLevel);
		Engine.Command("click Ready");
		Assert.AreEqual("SpaceStationLevel", Engine.LoadedLevel);
	}

	[Test]
	public void BackReturnsFromThePageAndTheList()
	{
		Engine.Command("click Spring Cup");
		Engine.Command("click Back");
		Assert.AreEqual(MenuStateController.MenuState.AvailableTournements, State);
		StringAssert.Contains("[button] Wasp Trophy", Engine.ScreenText);
		Engine.Command("click Back");
		// The second Back reaches MainMenu, one step above the list.
		Assert.AreEqual(MenuStateController.MenuState.MainMenu, State);
	}
}
