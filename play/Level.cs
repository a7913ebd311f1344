// Builds, in code, what the game's scripts find by name, tag or Resources path or need in an
// inspector field: the levels (the main menu and the maps) and the prefabs, with the game's own
// components and blank placeholder art. No scene or prefab files.
using System;
using UnityEngine;

public static partial class Level
{
	public const string MainMenu = "Main_Menu";
	public const string Game = "Pit";
	// The map vote's buttons name levels 1, 2, 4 and 6.
	static readonly string[] maps = { "Pit", "Test Tunnels", "Map 3", "Kute-Class Coralian", "Map 5", "Hidden Valley" };

	public static GUISkin skin;
	public static Transform playerPrefab;

	/// <summary>
	/// Order matters: the skin is built first because the prefab builders copy it into HUDs and
	/// stores. The prefabs come next because BuildMap reads playerPrefab. Host then gets one
	/// builder delegate per level name, and all six maps share BuildMap, so every map gets the same
	/// content.
	/// </summary>
	public static void Build()
	{
		skin = Skin();
		BuildPrefabs();
		Host.AddLevel(MainMenu, BuildMainMenu);
		foreach (string map in maps) Host.AddLevel(map, BuildMap);
	}

	static void BuildMainMenu()
	{
		GameObject menu = new GameObject("Menu");
		Connect connect = menu.AddComponent<Connect>();
		connect.ambienceScript = Audio();
		connect.skin = skin;
	}

	static void BuildMap()
	{
		// Every map clears the render settings to a blank skybox and thin fog, with a dim sun.
		RenderSettings.skybox = Blank();
		RenderSettings.fog = true;
		RenderSettings.fogDensity = 0.01f;
		GameObject sun = new GameObject("Light Sun");
		sun.AddComponent<Light>().intensity = 0.5f;
		ambience music = Audio();

		GameObject modes = new GameObject("GameModes");
		// Legacy networking sends messages through a NetworkView on the same object, so the
		// objects whose scripts talk over the network each get one.
		modes.AddComponent<NetworkView>();
		GameModeManager manager = modes.AddComponent<GameModeManager>();
		manager.skin = skin;
		TeamDeathmatch deathmatch = modes.AddComponent<TeamDeathmatch>();
		deathmatch.gameModeName = "Team Deathmatch";
		deathmatch.manager = manager;
		deathmatch.usesTeams = true;
		deathmatch.scoreLimit = 10;
		// Both modes start disabled and are listed as deathmatch first, then waves. MatchMap later
		// finds the CoralianWaves entry by its type and gives it the AntiBodyGod and a score limit
		// of 120.
		deathmatch.enabled = false;
		CoralianWaves waves = modes.AddComponent<CoralianWaves>();
		waves.gameModeName = "Survival";
		waves.manager = manager;
		waves.enabled = false;
		manager.gameModes = new GameMode[] { deathmatch, waves };

		GameObject loader = new GameObject("NetworkLoadLevel");
		loader.AddComponent<NetworkView>();
		loader.AddComponent<NetworkLoadLevel>();

		// The refboard and the LFO weapons find the player's input under this name.
		GameObject setupObject = new GameObject("Generalscripts");
		setupObject.AddComponent<NetworkView>();
		setupObject.AddComponent<GUIText>();
		GameSetup setup = setupObject.AddComponent<GameSetup>();
		setup.playerPref = playerPrefab;
		setup.gameManager = manager;
		setup.ambienceScript = music;
		setup.skin = skin;
		setup.audioListener = setupObject.AddComponent<AudioListener>();
		setupObject.AddComponent<FPSChat>();
		scoreBoard board = setupObject.AddComponent<scoreBoard>();
		board.skin = skin;
		board.gameSetupScript = setup;
		setupObject.AddComponent<PlayerInfos>();
		EscapeMenu escape = setupObject.AddComponent<EscapeMenu>();
		escape.skin = skin;
		escape.sliderBackground = Texture();
		DebugConsole console = setupObject.AddComponent<DebugConsole>();
		console.textHelp = new TextAsset("help");
		console.waterObj = new GameObject[0];
		Connect connect = setupObject.AddComponent<Connect>();
		connect.ambienceScript = music;
		connect.skin = skin;

		// The terrain (the seventh swell dives to it): under all the flight paths, and so deep that
		// what falls fast or starts below the surface is put back on top.
		Ground("Ground", new Vector3(0, -500f, 0), new Vector3(3000, 1000, 3000)).tag = "Terrain";
		// Three spawns at x = i * 6 - 6, so at -6, 0 and 6, all at height 1. The hangar trigger in
		// StoreMap is centred on (0, 1, 0) and 20 wide, so it spans x -10 to 10 and covers all
		// three.
		for (int i = 0; i < 3; i++)
		{
			GameObject spawn = new GameObject("Lobbyspawn " + i);
			spawn.tag = "Lobbyspawn";
			spawn.transform.position = new Vector3(i * 6 - 6, 1, 0);
		}
		// The map parts run last, after GameSetup, scoreBoard and DebugConsole are already on
		// setupObject, because each part reaches them through GetComponent on this object.
		MatchMap(setupObject);
		StoreMap(setupObject);
		VehicleMap(setupObject);
		WeaponMap(setupObject);
		HazardMap(setupObject);
		EffectMap(setupObject);
	}

	/// <summary>
	/// Each call makes a new Audio object with silent clips of fixed lengths. The main menu and
	/// each map therefore get their own ambience.
	/// </summary>
	static ambience Audio()
	{
		GameObject go = new GameObject("Audio");
		go.AddComponent<AudioSource>();
		ambience music = go.AddComponent<ambience>();
		music.e7Break = Clip("e7Break", 2f);
		music.swellActivate = Clip("swellActivate", 2f);
		music.ambience1 = Clip("ambience1", 30f);
		music.dramaticEmph = Clip("dramaticEmph", 2f);
		music.musics = new AudioClip[] { Clip("music0", 60f), Clip("music1", 60f) };
		return music;
	}

	static void BuildPrefabs()
	{
		// Set before the partial builders run, because the Effect, Hazard and Store parts all read
		// playerPrefab.
		playerPrefab = Host.Prefab("Player", Player).transform;
		MatchPrefabs();
		// StorePrefabs fills lfoKinds, which HazardPrefabs loops over and EffectPrefabs searches.
		// MatchPrefabs registers the "AntiBodies/" paths that HazardPrefabs then loads.
		StorePrefabs();
		VehiclePrefabs();
		WeaponPrefabs();
		HazardPrefabs();
		EffectPrefabs();
	}

	// Each part of the game adds its prefabs and its objects of the map in a file of its own.
	static partial void MatchPrefabs();
	static partial void StorePrefabs();
	static partial void VehiclePrefabs();
	static partial void WeaponPrefabs();
	static partial void HazardPrefabs();
	static partial void EffectPrefabs();
	/// <summary>
	/// Each map part receives the Generalscripts object and reaches its siblings through it. A
	/// partial method that has no implementing part compiles away, together with its call.
	/// </summary>
	static partial void MatchMap(GameObject setup);
	static partial void StoreMap(GameObject setup);
	static partial void VehicleMap(GameObject setup);
	static partial void WeaponMap(GameObject setup);
	static partial void HazardMap(GameObject setup);
	static partial void EffectMap(GameObject setup);

	static void Player(GameObject go)
	{
		go.tag = "Player";
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Freezing rotation keeps physics from tipping the capsule over, so only the scripts turn
		// the player.
		body.freezeRotation = true;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.height = 2f;
		capsule.radius = 0.4f;
		go.AddComponent<NetworkView>();
		DontGoThroughThings dontGo = go.AddComponent<DontGoThroughThings>();
		dontGo.myRigidbody = body;
		PlayerCollChecker checker = go.AddComponent<PlayerCollChecker>();

		GameObject model = Child("model", go.transform);
		Animation anim = model.AddComponent<Animation>();
		foreach (string clip in new string[] { "idle", "walk", "jump", "land", "fall", "faceplant", "get_up", "on_board", "pitch_up", "pitch_down", "carve_left", "carve_right", "fly_idle", "fly_boost" })
			anim.AddClip(new AnimationClip(clip, 1f), clip);
		model.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Blank();

		GameObject cam = Child("PlayerCam", go.transform);
		// The camera sits 1.5 above and 3 behind the player's origin.
		cam.transform.localPosition = new Vector3(0, 1.5f, -3f);
		cam.AddComponent<Camera>();
		cam.AddComponent<PlayerCam>().target = go.transform;

		Networkplayer net = go.AddComponent<Networkplayer>();
		net.playerCam = cam;
		net.physChecker = dontGo;
		PlayerMovement move = go.AddComponent<PlayerMovement>();
		move.cam = cam.transform;
		move.playerCam = cam;
		move.collChecker = checker;
		AnimationPlayer animator = go.AddComponent<AnimationPlayer>();
		animator.trans = model.transform;
	}

	// Placeholders and small parts shared by the builders.
	internal static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// Setting the parent keeps the world position, so the local position is zeroed afterwards
		// to put the child at the parent's origin.
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	internal static GameObject Ground(string name, Vector3 position, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		// The box is centred on the position. For example, the map's ground at y -500 with a
		// height of 1000 reaches from -1000 up to a top at y 0.
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	internal static GUISkin Skin()
	{
		// GUISkin finds custom styles by name, so these named blank styles let the scripts'
		// lookups succeed.
		GUISkin s = new GUISkin();
		string[] names = { "grayback", "graybackbutton", "medium", "white", "xlarge", "yellow", "yellowback" };
		s.customStyles = new GUIStyle[names.Length];
		for (int i = 0; i < names.Length; i++) s.customStyles[i] = new GUIStyle { name = names[i] };
		return s;
	}

	internal static Texture2D Texture()
	{
		return new Texture2D(4, 4);
	}

	internal static Material Blank()
	{
		return new Material(Shader.Find("Diffuse"));
	}

	internal static AudioClip Clip(string name, float seconds)
	{
		// Sample count is seconds times 44100, one channel at 44100 Hz, not streamed. For example,
		// 2f gives 88200 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}
}
