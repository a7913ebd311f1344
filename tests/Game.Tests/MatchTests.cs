/*
 * Tests match flow with Ann hosting: chat, team switching, kill scoring and the scoreboard, game
 * mode and map votes, Survival rounds, syncing antibodies to a joining client, the escape menu and
 * the debug console. HostAsAnn starts each game and returns the host's player node, which is first
 * in playerList. Enter types a line and submits it with Return, and Vote opens the menu, clicks a
 * mode and waits out the vote. Dispose runs after each test and resets the static flags these
 * tests change.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class MatchTests : System.IDisposable
{
	// The game keeps these in statics across levels; other tests start from their first values.
	public void Dispose()
	{
		GameModeManager.teamDamage = true;
		DebugConsole.Display(false);
		DebugConsole.noHud = false;
		DebugConsole.infiniboost = false;
		PlayerInfos.specialCharge = 0;
	}

	static void Enter(string line)
	{
		// The text is set and one frame passes so the field takes it before Return submits it.
		Host.typed = line;
		Host.Step();
		Tap("Return");
	}

	static FPSPlayerNode HostAsAnn()
	{
		Play.Start("Ann", false);
		Host.Run(0.5f);
		return (FPSPlayerNode)GameSetup.thisScript.playerList[0];
	}

	static void Vote(string mode)
	{
		Tap("Escape");
		Click(mode);
		Tap("Escape");
		// Sixty seconds of simulated time let the vote close and the chosen mode start.
		Host.Run(60f);
	}

	[Fact]
	public void ChatSendsTypedLinesAndConsoleSayButNotBlankOnes()
	{
		HostAsAnn();
		Enter("hello all");
		// A whitespace-only line is entered in between, and the log must hold only the two real
		// messages, in order.
		Enter("   ");
		Tap("BackQuote");
		Enter("say hi");
		Tap("BackQuote");
		Assert.Equal(new[] { "Ann: hello all", "Ann: hi" }, Host.log.Where(l => l.StartsWith("Ann:")));
		Assert.Contains("Ann joined the game", Host.lastScreen);
		Assert.Contains("Ann: hi", Host.lastScreen);
	}

	[Fact]
	public void SwitchTeamsMovesThePlayerAndTheTeamCounts()
	{
		FPSPlayerNode node = HostAsAnn();
		Assert.Equal(new[] { 1, 0 }, GameSetup.teams.Select(t => t.totalPlayers));
		Tap("Escape");
		Click("Switch Teams");
		Host.Step();
		Assert.Equal(2, PlayerInfos.playerTeam);
		Assert.Equal(2, node.playerTeam);
		Assert.Equal(new[] { 0, 1 }, GameSetup.teams.Select(t => t.totalPlayers));
		Assert.Contains("Ann switched to team UFF", Host.lastScreen);
		Click("Switch Teams");
		Assert.Equal(1, PlayerInfos.playerTeam);
		Assert.Equal(new[] { 1, 0 }, GameSetup.teams.Select(t => t.totalPlayers));
		// With team counts of 1 and 0, ChooseTeam must return team 2, the emptier one.
		Assert.Equal(2, GameSetup.thisScript.ChooseTeam());
	}

	[Fact]
	public void KillsAndDeathsScoreChargeAndShowOnTheBoardWhileTabIsHeld()
	{
		FPSPlayerNode node = HostAsAnn();
		int charge = PlayerInfos.specialCharge;
		// Four kills of -4 give 4 kills, the -3 and 2 killers give 2 deaths, and one of those
		// counts as stupidity. The charge rises by 4*7 + 2*5 = 38, and the killer 2 logs a
		// scoreboard error.
		for (int i = 0; i < 4; i++) scoreBoard.SendKill(node.playerId, -4);
		scoreBoard.SendKill(-3, node.playerId);
		scoreBoard.SendKill(2f, node.playerId);
		Host.Step();
		Assert.Equal(4, node.kills);
		Assert.Equal(2, node.deaths);
		Assert.Equal(1, node.stupidity);
		Assert.Equal(charge + 4 * 7 + 2 * 5, PlayerInfos.specialCharge);
		Assert.Contains("Ann destroyed Antibody Coralian", Host.log);
		Assert.Contains("Ann fatally collided with an object", Host.log);
		Assert.Contains("Scoreboard Killer Error: 2 destroyed Ann", Host.log);
		Assert.Contains(Host.log, l => l.StartsWith("RPC NetLotsOfKills("));
		Assert.Contains("RPC NetDramatic() -> Others", Host.log);
		Assert.DoesNotContain("Scoreboard", Host.lastScreen);
		Host.Press("Tab");
		Host.Step();
		// The board lists stupidity under Suicides, and it shows only while Tab is held.
		Assert.Contains("Gekko State\nAnn \tKills: 4 \tDeaths: 2 \tSuicides: 1\n", Host.lastScreen);
		Host.Release("Tab");
		Host.Step();
		Assert.DoesNotContain("Scoreboard", Host.lastScreen);
	}

	[Fact]
	public void DeathmatchVoteRunsToTheLimitOnceThenTheMapIsDecided()
	{
		FPSPlayerNode node = HostAsAnn();
		Tap("Escape");
		Click("Team Deathmatch");
		Host.Step();
		// A second vote is refused, and the direct SubmitVote for Survival still leaves Team
		// Deathmatch chosen.
		Assert.Contains("Already voted", Host.lastScreen);
		GameModeManager.SubmitVote("Survival");
		Tap("Escape");
		Host.Run(60f);
		Assert.Equal("Team Deathmatch", GameModeManager.currentModeName);
		// Twelve kills bring team 1's score to 12, which ends the match with a single
		// GameFinished.
		for (int i = 0; i < 12; i++) scoreBoard.SendKill(node.playerId, -4);
		Host.Step();
		Assert.Equal(12, GameSetup.teams[0].score);
		Assert.Single(Host.log, l => l.StartsWith("RPC GameFinished"));
		Assert.Contains("Team Gekko State has achieved victory!", Host.lastScreen);
		Assert.True(PlayerInfos.IsUsingStore());
		PlayerInfos.LockScreenGood(false);
		Assert.False(PlayerInfos.IsUsingStore());
		// Ten seconds after the end the mode is cleared and Pit reloads, so Ann's join message
		// appears a second time.
		Host.Run(10f);
		Assert.Null(GameModeManager.currentGameMode);
		Assert.Equal("Pit", Application.loadedLevelName);
		Assert.Equal(2, Host.log.Count(l => l.Contains("Ann joined the game")));
	}

	[Fact]
	public void SurvivalSpawnsWavesWinsOnceWhenTimeIsUpAndIsLostWhenAllDie()
	{
		HostAsAnn();
		// The Survival entry's scoreLimit is cut to 30, so the round ends within the 35 s run
		// after the vote.
		GameSetup.gameModeManager.gameModes[1].scoreLimit = 30;
		Vote("Survival");
		Assert.Equal("Survival", GameModeManager.currentModeName);
		Host.Run(25f);
		Assert.NotEmpty(GameSetup.CorTransforms());
		Host.Run(10f);
		Assert.Single(Host.log, l => l == "RPC GameFinished(10, \"You survived! Good work soldier!\") -> Others");
		Assert.Empty(Object.FindObjectsOfType(typeof(AntiBody)));
		Assert.NotNull(GameModeManager.currentGameMode);

		// Lost a few seconds before the time limit: one loss, no win after it.
		Host.Run(10f);
		// The second round is started directly rather than by vote; two -3 deaths then end it,
		// logging one loss while the earlier win stays single.
		GameSetup.gameModeManager.ChooseGameMode("Survival");
		Host.Run(25f);
		scoreBoard.SendKill(-3, ((FPSPlayerNode)GameSetup.thisScript.playerList[0]).playerId);
		scoreBoard.SendKill(-3, ((FPSPlayerNode)GameSetup.thisScript.playerList[0]).playerId);
		Host.Run(8f);
		Assert.Single(Host.log, l => l == "RPC GameFinished(10, \"Oh dear. Everyone seems to have died...\") -> Others");
		Assert.Single(Host.log, l => l == "RPC GameFinished(10, \"You survived! Good work soldier!\") -> Others");
	}

	[Fact]
	public void AJoiningClientIsSentEveryBodyThatLivesThoughSomeDieDuringTheSync()
	{
		HostAsAnn();
		AntiBodyGod god = (AntiBodyGod)Object.FindObjectOfType(typeof(AntiBodyGod));
		for (int i = 0; i < 4; i++) god.SpawnBody("flower");
		Antis[] bodies = Enumerable.Range(0, 4).Select(i => (Antis)god.bodies[i]).ToArray();
		// NetworkPlayer and NetworkMessageInfo are built through their non-public instance
		// constructors, giving GetBodies a sender that is player 2.
		object bob = System.Activator.CreateInstance(typeof(NetworkPlayer), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { 2, "10.0.0.2", 0 }, null);
		NetworkMessageInfo info = (NetworkMessageInfo)System.Activator.CreateInstance(typeof(NetworkMessageInfo), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { bob, 0.0 }, null);
		god.StartCoroutine(god.GetBodies(info));
		Host.Step();
		Host.Step();
		// Bodies 0 and 3 die after two frames of the sync, and bodies 0, 1 and 2 must each be sent
		// once, in spawn order, while 2 of the 4 remain.
		bodies[0].body.Die();
		bodies[3].body.Die();
		Host.Run(0.5f);
		string[] sent = Host.log.Where(l => l.StartsWith("RPC NetSpawnBody(") && l.EndsWith("-> player 2")).ToArray();
		Assert.Equal(3, sent.Length);
		for (int i = 0; i < 3; i++) Assert.StartsWith("RPC NetSpawnBody(" + bodies[i].id + ",", sent[i]);
		Assert.Equal(2, god.bodies.length);
	}

	[Fact]
	public void MapVoteLoadsTheChosenLevelOnTheServerAndAClientVotesOnce()
	{
		HostAsAnn();
		Tap("Escape");
		Click("Map Vote");
		Click("Test Tunnels");
		Host.Step();
		Assert.Equal("Test Tunnels", Application.loadedLevelName);
		Assert.Contains("MasterServer.RegisterHost(\"Lift\", \"Herp Derp game on Test Tunnels\", \"\")", Host.log);

		// Bob joins as a client; his map vote goes to the server as an RPC, and his level stays
		// Pit.
		Play.Start("Bob", true);
		Host.Run(0.5f);
		Tap("Escape");
		Click("Map Vote");
		Click("Hidden Valley");
		Host.Step();
		Assert.Contains("Already voted", Host.lastScreen);
		Assert.Contains("RPC RecMpVt(6) -> Server", Host.log);
		Assert.Equal("Pit", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeMenuUnlocksSetsTheVolumeAndQuitsToTheMainMenu()
	{
		HostAsAnn();
		Assert.True(Screen.lockCursor);
		Tap("Escape");
		Assert.False(Screen.lockCursor);
		Click("Volume");
		// A slider value of 5 must become a volume of 0.5 after the next frames.
		Host.sliders[0] = 5f;
		Host.Run(0.04f);
		Assert.Equal(0.5f, ambience.GetVolume());
		Click("Quit");
		Host.Run(2f);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Equal("Main_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ConsoleRunsCommandsCheatsOnlyAfterThePhraseAndIgnoresUnknownOnes()
	{
		HostAsAnn();
		Tap("BackQuote");
		Enter("help");
		Enter("hud 0");
		Assert.True(DebugConsole.noHud);
		// An invalid hud option, an unknown command and infiniboost before the cheat phrase must
		// all leave the flags unchanged.
		Enter("hud x");
		Enter("fly me");
		Enter("infiniboost");
		Assert.False(DebugConsole.infiniboost);
		Enter("useyourzappyguntostopthem");
		// After the phrase, infiniboost is entered twice, which turns it on and then off again.
		Enter("infiniboost");
		Enter("infiniboost");
		Enter("fps");
		Host.Step();
		Tap("BackQuote");
		// With the console closed, the fps readout shows 50.0, and the console's messages stay
		// inside the console.
		Assert.Contains("50.0", Host.lastScreen);
		Assert.DoesNotContain(Host.lastScreen, s => s.Contains("Invalid hud option"));
		Assert.False(DebugConsole.infiniboost);
		Tap("BackQuote");
		string shown = Host.lastScreen.First(s => s.Contains("help, fps"));
		Assert.Contains("Invalid hud option", shown);
		Assert.Contains("Infinite boost enabled", shown);
		Assert.Contains("Infinite boost disabled", shown);
		Assert.DoesNotContain("fly", shown);
		Enter("hud 1");
		Enter("fps");
		Tap("BackQuote");
		Assert.False(DebugConsole.noHud);
	}
}
