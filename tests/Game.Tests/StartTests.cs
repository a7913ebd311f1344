/*
 * Starts a game either as host or as a joining client, then checks what the first frames set up.
 * As host it checks the player entry, name, team and spawn point, the master server registration,
 * the fallback sun for a level that has none, and the return to the main menu when a level lacks
 * game modes. As a client it checks the name RPC sent to the server.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void HostingNamesTheHostGivesItATeamSpawnsItsPlayerAndRegistersTheGame()
	{
		// The name is passed with a tag-like part, and the stored player name must come out as Ann
		// without it.
		Play.Start("A<n>n", false);
		Host.Run(0.5f);
		FPSPlayerNode node = (FPSPlayerNode)GameSetup.thisScript.playerList[0];
		Assert.Equal("Ann", node.playerName);
		Assert.Equal(1, node.playerTeam);
		Assert.Equal(1, PlayerInfos.playerTeam);
		GameObject player = GameObject.FindWithTag("MyPlayer");
		Assert.NotNull(player);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Lobbyspawn"), s => Vector3.Distance(s.transform.position, player.transform.position) < 1.5f);
		Assert.Contains("MasterServer.RegisterHost(\"Lift\", \"Herp Derp game on Pit\", \"\")", Host.log);
		Assert.Contains("Ann joined the game", Host.lastScreen);
	}

	[Fact]
	public void ALevelWithoutASunIsSetUpAndOneWithoutGameModesExitsToTheMenu()
	{
		Play.Start("Ann", false);
		Host.Run(0.5f);
		GameSetup setup = GameSetup.thisScript;
		Object.Destroy(GameObject.Find("Light Sun"));
		Object.Destroy(GameObject.Find("Sun"));
		Host.Step();
		// The level setup is called again by hand after both sun objects are gone, so it has to
		// create its own Sun light, which it leaves disabled.
		setup.OnLevelWasLoaded();
		Assert.False(GameSetup.sunObject.enabled);
		Assert.Equal("Sun", GameSetup.sunObject.name);
		Assert.Equal(2, setup.playerList.Count);

		Object.Destroy(GameObject.Find("GameModes"));
		// The manager reference is cleared as well, so the reload finds no game modes anywhere and
		// falls back to the main menu.
		setup.gameManager = null;
		Host.Step();
		setup.OnLevelWasLoaded();
		Host.Step();
		Assert.Equal("Main_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void JoiningTellsTheServerOurNameAndSpawnsOurPlayer()
	{
		Play.Start("Bob", true);
		Host.Run(0.2f);
		Assert.True(Network.isClient);
		Assert.Contains("RPC TellOurName(\"Bob\", 1) -> Server", Host.log);
		Assert.Empty(GameSetup.thisScript.playerList);
		Assert.NotNull(GameObject.FindWithTag("MyPlayer"));
	}
}
