// The match's part of the level: the antibody prefabs survival mode spawns ("AntiBodies/..."), the
// AntiBodyGod that spawns them, the survival time limit, the console's help text and the scoreboard
// hidden until Tab, and the music's NetworkView.
using UnityEngine;

public static partial class Level
{
	// AntiBodyGod's context menus name these bodies.
	static readonly string[] antibodies = { "flower", "jelly", "shovel", "tentacles" };

	static partial void MatchPrefabs()
	{
		GameObject voidObj = Host.Prefab("Void", go => go.AddComponent<ProjectileVoid>());
		foreach (string name in antibodies)
			Host.Register("AntiBodies/" + name, Host.Prefab(name, go =>
			{
				go.tag = "antibody";
				go.AddComponent<Rigidbody>().useGravity = false;
				go.AddComponent<SphereCollider>().radius = 2f;
				go.AddComponent<NetworkView>();
				MeshRenderer mesh = go.AddComponent<MeshRenderer>();
				mesh.sharedMaterial = Blank();
				go.AddComponent<ColorMesh>().mesh = mesh;
				AntiBody body = go.AddComponent<AntiBody>();
				body.voidObj = voidObj;
			}));
	}

	static partial void MatchMap(GameObject setup)
	{
		setup.GetComponent<scoreBoard>().hidestats = true;
		// The music is started and stopped, its fades and stingers sent, over the network.
		setup.GetComponent<GameSetup>().ambienceScript.gameObject.AddComponent<NetworkView>();
		setup.GetComponent<DebugConsole>().textHelp = new TextAsset("help, fps, time, music, stop music, hud N, water N, debug 0|1, tweakweights, cloud Q, volume clouds true|false, say TEXT");

		GameObject godObject = new GameObject("AntiBodyGod");
		godObject.AddComponent<NetworkView>();
		AntiBodyGod god = godObject.AddComponent<AntiBodyGod>();
		god.bodyNames = antibodies;
		foreach (GameMode mode in setup.GetComponent<GameSetup>().gameManager.gameModes)
		{
			CoralianWaves waves = mode as CoralianWaves;
			if (waves == null) continue;
			waves.antibodyGod = god;
			waves.scoreLimit = 120;
		}
	}
}
