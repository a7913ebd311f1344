// Stores and LFO vehicles: the hangar store (LFOStore) with its trigger, preview and launch ramps,
// the LFO loadouts, their vehicle, preview, model and board prefabs, the weapon and tech prefabs
// the stores offer, the older stores and the refboard store with its board models.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Level
{
	// What AnimationLFO and LFOActivator play by name on an LFO model.
	static readonly string[] lfoClips = {
		"ragdoll", "car_idle", "carve_right", "carve_left", "pitch_forward", "pitch_backward",
		"ah_upLeft", "ah_up", "ah_upRight", "ah_left", "ah_right", "ah_downLeft", "ah_down", "ah_downRight",
		"aa_upLeft", "aa_up", "aa_upRight", "aa_left", "aa_right", "aa_downLeft", "aa_down", "aa_downRight",
		"on_trapar", "on_trapar_handheld", "on_trapar_akimbo", "melee_attack", "melee_ready",
		"fly_idle", "fly_handheld", "fly_akimbo", "switchMelee", "switchHandheld", "switchAkimbo" };
	// The mounts, hands, board and thrusters the scripts find by name (deepSearch.Find, DeepSearch).
	static readonly string[] lfoBones = { "uMount_L", "uMount_R", "L_Hand", "R_Hand", "board", "thruster_L", "thruster_R", "L_bladef", "R_bladef" };

	// The LFOs offered: name, vehicle prefab, preview prefab, and the store's lists for it.
	class LFOKind
	{
		/// <summary>
		/// The names key the registered paths "LFO/" + name and "LFO Boards/" + name. The melee and
		/// special names complete the store paths "Melee Weapons/" and "Special Weapons/". The
		/// stats are copied field by field into an LFOLoadOut in StoreMap.
		/// </summary>
		public string name, melee, special, description;
		public string[] left, right, hand;
		public float speed, weightMod;
		public int integ, maxArmor, maxBoost;
		/// <summary>
		/// Filled by the StorePrefabs loop: the vehicle first, then the preview that points at it.
		/// </summary>
		public GameObject vehicle, preview;
	}

	/// <summary>
	/// Static state shared across the partial files. StorePrefabs fills it, and StoreMap, HudParts'
	/// caller in HazardPrefabs and EffectPrefabs read it, so StorePrefabs must run before them.
	/// </summary>
	static List<LFOKind> lfoKinds = new List<LFOKind>();
	/// <summary>
	/// Built once in StorePrefabs and handed to every vehicle's NetworkLFO and to the hangar.
	/// </summary>
	static GameObject errorLFO, errorBoard;
	/// <summary>
	/// Keys are Resources-style paths such as "Weapons/Laser" or "Tech/Chaff". Every entry is
	/// registered under its key at the end of StoreWeapons.
	/// </summary>
	public static Dictionary<string, GameObject> storeWeapons = new Dictionary<string, GameObject>();

	static partial void StorePrefabs()
	{
		// Both collections are static, so they are cleared first; a second build would otherwise
		// add the LFOs and weapons again.
		lfoKinds.Clear();
		storeWeapons.Clear();
		// Entering a vehicle hides the player's shadow (PlayerMovement.UseEnclosedVehicle).
		if (!playerPrefab.GetComponent<CharacterShadowAssigner>()) playerPrefab.gameObject.AddComponent<CharacterShadowAssigner>();
		// The Spearhead weapons go in before StoreWeapons, because its closing loop registers
		// everything in storeWeapons, including these two.
		SpearheadWeapons();
		StoreWeapons();
		// The error model is magenta with a white tint, unlike the red and blue frames below.
		errorLFO = LFOModel("Error LFO", new Color(1f, 0, 1f, 1f), Color.white);
		errorBoard = BoardModel("Error Board");
		// The rider's boards the refboard store and CustomRefboard load by model id (2, 3, 4).
		foreach (string board in new[] { "refboard2", "refboard3", "refboardX" })
			Host.Register("Player Boards/" + board, Host.Prefab(board, RiderBoard));
		LFOKind r808 = new LFOKind
		{
			name = "Terminus typeR808", melee = "Blade", special = "CFS",
			description = "A heavy LFO built around its shoulder mounts.",
			left = new[] { "Laser", "Following Laser", "Missile", "Burst Missile" },
			right = new[] { "Laser", "Following Laser", "Missile", "Missile Defense" },
			hand = new[] { "Autocannon", "Akimbo", "Laser", "ZL-96", "Shotgun" },
			speed = 50f, weightMod = 1f, integ = 100, maxArmor = 10, maxBoost = 5,
		};
		LFOKind r606 = new LFOKind
		{
			name = "Terminus typeR606", melee = "Blade", special = "Soundblast",
			description = "A light LFO: faster, with less integrity.",
			left = new[] { "Laser", "Double Laser", "Missile" },
			right = new[] { "Laser", "Missile", "Missile Defense" },
			hand = new[] { "Autocannon", "Shotgun", "Laser" },
			speed = 56f, weightMod = 1.2f, integ = 80, maxArmor = 8, maxBoost = 4,
		};
		// Each iteration's lambdas capture that iteration's kind, so each vehicle and preview
		// prefab is built from its own entry.
		foreach (LFOKind kind in new[] { r808, r606 })
		{
			// Compared by reference: r808 is painted red and every other kind blue.
			Color main = kind == r808 ? new Color(0.8f, 0.1f, 0.1f, 1f) : new Color(0.1f, 0.3f, 0.8f, 1f);
			Host.Register("LFO/" + kind.name, LFOModel(kind.name, main, new Color(0.9f, 0.9f, 0.9f, 1f)));
			Host.Register("LFO Boards/" + kind.name, BoardModel(kind.name + " Board"));
			kind.vehicle = Host.Prefab(kind.name + " LFO", go => Vehicle(go, kind));
			// The preview's LFOActivator points at kind.vehicle, so the vehicle prefab has to be
			// assigned on the line before.
			kind.preview = Host.Prefab(kind.name + " Preview", go => go.AddComponent<LFOActivator>().lfoPrefab = kind.vehicle);
			lfoKinds.Add(kind);
		}
	}

	// An LFO model: animation clips, one skinned mesh in the main and tint colours, the named bones.
	static GameObject LFOModel(string name, Color main, Color tint)
	{
		return Host.Prefab(name, go =>
		{
			Animation anim = go.AddComponent<Animation>();
			// Each name becomes an empty one-second clip under the same name, so playing a clip by
			// name finds it.
			foreach (string clip in lfoClips) anim.AddClip(new AnimationClip(clip, 1f), clip);
			SkinnedMeshRenderer mesh = Child("mesh", go.transform).AddComponent<SkinnedMeshRenderer>();
			mesh.sharedMesh = new Mesh();
			mesh.sharedMaterial = Paint(main, tint);
			// The hips sit 1 above the root, and every named bone is a direct child of the hips.
			// EffectPrefabs adds the Spearhead's tAtch anchors under this same hips.
			Transform hips = Child("hips", go.transform).transform;
			hips.localPosition = new Vector3(0, 1f, 0);
			foreach (string bone in lfoBones) Child(bone, hips);
		});
	}

	static GameObject BoardModel(string name)
	{
		return Host.Prefab(name, go => Child("boardMesh", go.transform).AddComponent<MeshRenderer>().sharedMaterial = Paint(Color.white, Color.gray));
	}

	static void RiderBoard(GameObject go)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(0.6f, 0.1f, 1.8f);
		// The thin box is centred 1.05 below the origin, and the mesh child is moved to the same
		// point, so the visible board and its collider coincide.
		box.center = new Vector3(0, -1.05f, 0);
		GameObject model = Child("boardMesh", go.transform);
		model.transform.localPosition = box.center;
		MeshRenderer mesh = model.AddComponent<MeshRenderer>();
		mesh.sharedMaterial = Blank();
		// ColorMesh sits on the root but is told which child renderer to recolour, starting from
		// white.
		ColorMesh paint = go.AddComponent<ColorMesh>();
		paint.mesh = mesh;
		paint.newColor = Color.white;
	}

	static Material Paint(Color main, Color tint)
	{
		Material m = Blank();
		m.color = main;
		// The main colour sets the material's colour, and the tint goes to the "_Tint" property by
		// name.
		m.SetColor("_Tint", tint);
		return m;
	}

	// The vehicle Network.Instantiate spawns: its scripts in the order their Awakes need each other.
	static void Vehicle(GameObject go, LFOKind kind)
	{
		go.tag = "LFO";
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 100f;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 1.7f;
		capsule.height = 8f;
		go.AddComponent<NetworkView>();
		go.AddComponent<AudioSource>();

		GameObject fireTarget = Child("fireTarget", go.transform);
		// The fire target floats 100 ahead of the vehicle. The reticle, HUD, LFOWeapons and
		// LFOWeaponSetup all receive this same transform.
		fireTarget.transform.localPosition = new Vector3(0, 0, 100f);
		GameObject cam = Child("LFOCam", go.transform);
		cam.transform.localPosition = new Vector3(0, 5f, -12f);
		cam.AddComponent<Camera>();
		LFOCam orbit = cam.AddComponent<LFOCam>();
		orbit.target = go.transform;
		TargetReticle reticle = cam.AddComponent<TargetReticle>();
		reticle.firetarget = fireTarget.transform;
		reticle.reticle = Texture();
		// The mask keeps every layer but 19 (1 << 19 = 524288), the layer the kill zones count as
		// part of the player.
		reticle.layerMask = ~(1 << 19);
		GameObject hudObject = Child("HUD", cam.transform);
		hudObject.AddComponent<AudioSource>();
		LFOHud hud = hudObject.AddComponent<LFOHud>();
		hud.skin = skin;
		hud.cam = cam.camera;
		hud.firetarget = fireTarget.transform;
		hud.guiAudio = hudObject.audio;
		hud.expandClip = Clip("expand", 0.5f);
		hud.missileClip = Clip("missile", 0.5f);
		// Chained assignments give these fields one shared texture rather than one each.
		hud.quarterCircle_Background = hud.centerCircle_Background = hud.radar_Background = Texture();
		hud.trickModeTex = hud.lockTex = hud.reticle = hud.noFire = hud.noHandFire = hud.leftArrow = Texture();
		GameObject level = Child("LevelIndicator", go.transform);
		GameObject damage = Child("DamageIndicator", go.transform);
		DamageIndicator indicator = damage.AddComponent<DamageIndicator>();
		indicator.myMesh = damage.AddComponent<MeshRenderer>();
		indicator.myMesh.sharedMaterial = Blank();

		NetworkLFOInfo info = go.AddComponent<NetworkLFOInfo>();
		go.AddComponent<CharacterShadowAssigner>();
		CustomColor colors = go.AddComponent<CustomColor>();
		// Starts with no colours to send.
		colors.sendingColors = new Color[0];
		LFOWeapons weapons = go.AddComponent<LFOWeapons>();
		weapons.fireTarget = fireTarget.transform;
		weapons.fireTargetScript = reticle;
		hud.lfoWeapons = weapons;
		LFOWeaponSetup setup = go.AddComponent<LFOWeaponSetup>();
		setup.fireTarget = fireTarget.transform;
		setup.fireTargetScript = reticle;
		setup.lfoHUD = hud;
		setup.lfoWeapons = weapons;
		setup.lfoInfos = info;
		setup.customColors = colors;
		// StoreWeapons has already run, so "Melee Weapons/Blade" exists. A melee name with no
		// entry would throw KeyNotFoundException here.
		setup.meleePrefab = storeWeapons["Melee Weapons/" + kind.melee];
		NetworkLFO net = go.AddComponent<NetworkLFO>();
		net.colorScript = colors;
		net.vehicleCam = cam;
		net.errorLFO = errorLFO;
		net.errorBoard = errorBoard;
		AnimationLFO anim = go.AddComponent<AnimationLFO>();
		anim.weapons = weapons;
		// LFOWeapons and AnimationLFO hold references to each other, so the link is set both ways
		// once both exist.
		weapons.animator = anim;

		traparAudio sound = go.AddComponent<traparAudio>();
		sound.brownnoise = Clip("brownnoise", 2f);
		// Several trapar, turn and wind fields share one clip each.
		sound.trapar1 = sound.trapar2 = sound.trapar3 = Clip("trapar", 2f);
		sound.turn1 = sound.turn2 = sound.pitch1 = sound.pitch2 = Clip("turn", 0.5f);
		sound.wind1 = sound.wind2 = Clip("wind", 2f);
		sound.startTrapar = Clip("startTrapar", 1f);
		sound.stopTrapar = Clip("stopTrapar", 1f);
		sound.boostStart = Clip("boostStart", 0.5f);
		sound.boosting = Clip("boosting", 2f);
		// A fresh Boost Flame prefab is built on each call, so each vehicle prefab has its own
		// flame, with its emitter and light off.
		GameObject flame = Host.Prefab("Boost Flame", f =>
		{
			f.AddComponent<ParticleEmitter>().emit = false;
			f.AddComponent<Light>().enabled = false;
		});
		ThrusterController jets = go.AddComponent<ThrusterController>();
		jets.boostFlame = flame.transform;
		jets.trapAud = sound;

		// The board effects ride under the vehicle until NetworkLFO moves them onto the board.
		GameObject effects = Child("BoardEffects", go.transform);
		effects.AddComponent<NetworkView>();
		ParticleControl particles = effects.AddComponent<ParticleControl>();
		particles.particles2 = Child("particles2", effects.transform).AddComponent<ParticleEmitter>();
		particles.particles3 = Child("particles3", effects.transform).AddComponent<ParticleEmitter>();
		particles.particles4 = Child("particles4", effects.transform).AddComponent<ParticleEmitter>();
		particles.particlesLeft = Child("particlesLeft", effects.transform).AddComponent<ParticleEmitter>();
		particles.particlesRight = Child("particlesRight", effects.transform).AddComponent<ParticleEmitter>();
		particles.bowShock = Child("bowShock", effects.transform).AddComponent<MeshRenderer>();
		particles.bowShock.sharedMaterial = Blank();
		particles.trailLeft = Trail("trailLeft", effects.transform);
		particles.trailRight = Trail("trailRight", effects.transform);
		particles.trailCenter = Trail("trailCenter", effects.transform);
		particles.trailCharacter = Trail("trailCharacter", effects.transform);
		particles.trapAudio = sound;

		go.AddComponent<LFOCar>();
		go.AddComponent<LFOWalker>().cam = cam.transform;
		LFORefboard flight = go.AddComponent<LFORefboard>();
		flight.animationController = anim;
		flight.traparAudio = sound;
		flight.particleController = particles;

		// The controller comes near the end, so the camera, level indicator, HUD and damage
		// indicator it holds already exist.
		LFOController controller = go.AddComponent<LFOController>();
		controller.orbitCam = cam;
		controller.levelInd = level;
		controller.camScript = orbit;
		controller.lfoHud = hud;
		controller.dIndicator = indicator;
		LFOReuser reuser = go.AddComponent<LFOReuser>();
		reuser.lfoScript = controller;
		// LFOReuser starts disabled, holding the controller.
		reuser.enabled = false;
	}

	static TronTrail Trail(string name, Transform parent)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		return go.AddComponent<TronTrail>();
	}

	// The weapon and tech prefabs under the Resources paths the stores and LFOWeaponSetup load.
	static void StoreWeapons()
	{
		// The number after each path is the weapon's weight. The lambda adds the parts only that
		// weapon type has, after the shared model, eject point and fire clip.
		StoreWeapon<WeaponLaser>("Weapons/Laser", 8f, (w, go) => { w.baseTrans = go.transform; w.barrelTrans = Child("barrel", go.transform).transform; w.projectile = BeamLaser(); w.damage = 0.4f; });
		StoreWeapon<WeaponFollowLaser>("Weapons/Following Laser", 10f, (w, go) => { w.baseTrans = go.transform; w.barrelTrans = Child("barrel", go.transform).transform; w.projectile = FollowLaser(); w.damage = 5f; });
		StoreWeapon<WeaponDoubleLaser>("Weapons/Double Laser", 14f, (w, go) => { w.baseTrans = go.transform; w.ejectPoint2 = Child("ejectPoint2", go.transform).transform; w.projectile = BeamLaser(); w.damage = 0.3f; });
		StoreWeapon<WeaponMissile>("Weapons/Missile", 12f, (w, go) => { w.projectile = Missile(); w.coolTime = 4f; });
		StoreWeapon<WeaponBurstMissile>("Weapons/Burst Missile", 15f, (w, go) => { w.projectile = BurstMissile(); w.coolTime = 4f; });
		StoreWeapon<WeaponMissileDefense>("Weapons/Missile Defense", 6f, (w, go) => { w.projectile = FollowLaser(); w.damage = 5f; });
		StoreWeapon<WeaponAutocannon>("Hand Weapons/Autocannon", 10f, (w, go) => Gun(w, ref w.muzzleFlash, ref w.casingEject, ref w.bulletLayerMask, 5f));
		StoreWeapon<WeaponAkimbo>("Hand Weapons/Akimbo", 12f, (w, go) =>
		{
			Gun(w, ref w.muzzleFlash, ref w.casingEject, ref w.bulletLayerMask, 3f);
			w.ejectPoint2 = Child("ejectPoint2", go.transform).transform;
			w.model2 = Child("model2", go.transform).transform;
		});
		StoreWeapon<WeaponHandLaser>("Hand Weapons/Laser", 8f, (w, go) => { w.projectile = BeamLaser(); w.damage = 0.3f; });
		StoreWeapon<WeaponZL96>("Hand Weapons/ZL-96", 16f, (w, go) => { w.lazerMuzzleFlash = Flash(); w.projectile = BeamLaser(); w.damage = 2f; w.coolTime = 5f; });
		StoreWeapon<WeaponShotgun>("Hand Weapons/Shotgun", 10f, (w, go) => { Gun(w, ref w.muzzleFlash, ref w.casingEject, ref w.bulletLayerMask, 4f); w.bulletCooldown = 0.5f; });
		StoreWeapon<WeaponMelee>("Melee Weapons/Blade", 5f, (w, go) => { w.wModel = Child("blade", go.transform).transform; w.damage = 25f; w.meleeDistance = 10f; });
		// CFS passes no parts, and StoreWeapon skips the null action.
		StoreWeapon<WeaponCFS>("Special Weapons/CFS", 5f, null);
		StoreWeapon<WeaponSoundblast>("Special Weapons/Soundblast", 5f, (w, go) => w.projectile = Soundblast());
		StoreWeapon<WeaponSeventhSwell>("Special Weapons/Seventh Swell", 5f, (w, go) => w.projectile = Swell());
		// Tech items skip StoreWeapon: they get no model, weight or fire clip, just their tech
		// script.
		storeWeapons["Tech/Chaff"] = Host.Prefab("Chaff", go => go.AddComponent<TechChaff>().chaffParticle = Chaff());
		storeWeapons["Tech/Hud Invisibility"] = Host.Prefab("Hud Invisibility", go => go.AddComponent<TechNoHud>());
		foreach (KeyValuePair<string, GameObject> entry in storeWeapons) Host.Register(entry.Key, entry.Value);
	}

	// The Spearhead's own laser (charged while Fire2 is held) and blades.
	static void SpearheadWeapons()
	{
		StoreWeapon<WeaponSpearheadMelee>("Melee Weapons/Spearhead Blades", 5f, (w, go) =>
		{
			w.rModel = Child("rBlade", go.transform).transform;
			w.lModel = Child("lBlade", go.transform).transform;
			w.damage = 25f;
			w.meleeDistance = 10f;
		});
		// One charge-ball prefab, emitting nothing at first, serves as the Spearhead laser's
		// charge effect.
		GameObject charge = Host.Prefab("Charge Ball", go => go.AddComponent<ParticleEmitter>().emit = false);
		StoreWeapon<WeaponSpearheadLaser>("Weapons/Spearhead Laser", 8f, (w, go) => { w.chargeBall = charge.transform; w.projectile = BeamLaser(); w.damage = 0.4f; });
	}

	// A weapon: its script (named, weighted, aiming from an eject point) and one coloured mesh.
	static void StoreWeapon<T>(string path, float weight, Action<T, GameObject> parts) where T : Weapons
	{
		// The name is the text after the first slash: "Hand Weapons/ZL-96" gives "ZL-96". Both
		// "Weapons/Laser" and "Hand Weapons/Laser" give "Laser", though their keys differ. A path
		// with no slash gives IndexOf -1, so the whole path becomes the name.
		string name = path.Substring(path.IndexOf('/') + 1);
		// Assigning by key means a repeated path replaces the earlier prefab instead of throwing.
		storeWeapons[path] = Host.Prefab(name, go =>
		{
			MeshRenderer mesh = Child("model", go.transform).AddComponent<MeshRenderer>();
			mesh.sharedMaterial = Paint(Color.gray, Color.white);
			T weapon = go.AddComponent<T>();
			weapon.weaponName = name;
			weapon.weight = weight;
			weapon.renderers = new Renderer[] { mesh };
			weapon.ejectPoint = Child("ejectPoint", go.transform).transform;
			// Each weapon gets a silent 0.2-second fire clip under its own name.
			weapon.fireClip = Clip(name, 0.2f);
			if (parts != null) parts(weapon, go);
		});
	}

	static partial void StoreMap(GameObject setup)
	{
		// The hangar: its trigger covers the lobby spawns, so a player can open it where it spawns.
		GameObject store = new GameObject("LFO Store");
		store.transform.position = new Vector3(0, 1f, 0);
		BoxCollider trigger = store.AddComponent<BoxCollider>();
		// A 20 × 4 × 8 trigger centred at (0, 1, 0) spans x -10 to 10 and z -4 to 4, which takes
		// in the three lobby spawns.
		trigger.size = new Vector3(20f, 4f, 8f);
		trigger.isTrigger = true;
		StoreActivator activator = store.AddComponent<StoreActivator>();
		LFOStore hangar = store.AddComponent<LFOStore>();
		activator.storeScript = hangar;
		hangar.skin = skin;
		hangar.errorLFO = errorLFO;
		hangar.terminusText = new TextAsset("\nTerminus frames share one hull; see the stats for the difference.");
		GameObject preview = new GameObject("LFO Preview Spawn");
		// The preview spawn is far from the field, at (0, 300, -300). The camera sits 5 above and
		// 20 behind it and is turned to face it.
		preview.transform.position = new Vector3(0, 300f, -300f);
		hangar.previewSpawn = preview.transform;
		GameObject previewCam = new GameObject("LFO Preview Camera");
		previewCam.transform.position = new Vector3(0, 305f, -320f);
		previewCam.transform.LookAt(preview.transform);
		hangar.previewCam = previewCam.AddComponent<Camera>();
		hangar.sliders = new Color[2];
		List<LFOLoadOut> loadouts = new List<LFOLoadOut>();
		// One loadout per kind, in lfoKinds order, so r808 comes first in the hangar's list.
		foreach (LFOKind kind in lfoKinds)
		{
			LFOLoadOut loadout = new LFOLoadOut();
			loadout.lfoName = kind.name;
			loadout.descriptionText = new TextAsset(kind.description);
			loadout.pref = kind.preview;
			loadout.meleeWeapon = kind.melee;
			loadout.special = kind.special;
			loadout.leftWeapons = kind.left;
			loadout.rightWeapons = kind.right;
			loadout.handWeapons = kind.hand;
			loadout.baseSpeed = kind.speed;
			loadout.weightMod = kind.weightMod;
			loadout.baseInteg = kind.integ;
			loadout.maxArmor = kind.maxArmor;
			loadout.maxBoost = kind.maxBoost;
			// The colour arrays start empty.
			loadout.lastColor = new Color[0];
			loadout.origiColor = new Color[0];
			loadouts.Add(loadout);
		}
		hangar.lfoList = loadouts.ToArray();
		// Two ramps at x = -60 and x = 60, both 60 ahead of the spawns.
		hangar.launchRamps = new LaunchRamp[] { LaunchRamp("Launch Ramp 1", new Vector3(-60f, 1f, 60f)), LaunchRamp("Launch Ramp 2", new Vector3(60f, 1f, 60f)) };

		// The older stores and the refboard store, each in a booth of its own, ahead of the spawns.
		StoreBooth("Armor Store", new Vector3(0, 1f, 20f)).storeScript = StoreScript<armorStore>(s => s.skin = skin);
		// C# evaluates StoreBooth on the left before StoreScript on the right, so the static booth
		// already holds the new booth when the store script is added to it.
		StoreBooth("Weapons Store", new Vector3(0, 1f, 30f)).storeScript = StoreScript<testStore>(s => s.skin = skin);
		StoreBooth("Tech Store", new Vector3(0, 1f, 40f)).storeScript = StoreScript<Store_tech>(s => s.skin = skin);
		StoreActivator boards = StoreBooth("Refboard Store", new Vector3(0, 1f, 50f));
		boards.storeScript = StoreScript<RefboardStore>(s =>
		{
			s.skin = skin;
			s.rotAngles = new Vector3(0, 30f, 0);
			// The refboard preview camera is a child of the booth, 1 up and 4 back, and starts
			// disabled.
			GameObject cam = Child("Refboard Preview Camera", s.transform);
			cam.transform.localPosition = new Vector3(0, 1f, -4f);
			s.cam = cam.AddComponent<Camera>();
			s.cam.enabled = false;
		});

		// The rider's board takes the model and colour picked in the refboard store (CustomRefboard).
		Transform refboard = playerPrefab.GetComponent<PlayerMovement>().refboardPrefab;
		// The check against an existing CustomRefboard keeps a repeat build from adding the
		// components twice. A missing refboard prefab skips the block.
		if (refboard && !refboard.GetComponent<CustomRefboard>())
		{
			// The board's tunnelling check starts disabled, as the player's does in EffectPrefabs.
			refboard.gameObject.AddComponent<DontGoThroughThings>().enabled = false;
			refboard.gameObject.AddComponent<CustomRefboard>().netRefboard = refboard.GetComponent<NetworkRefboard>();
		}
	}

	/// <summary>
	/// Set by StoreBooth and read by StoreScript, so each StoreScript call must follow the
	/// StoreBooth call for the booth it belongs to.
	/// </summary>
	static GameObject booth;

	// A store's trigger: "Use" inside it opens the store the StoreActivator enables.
	static StoreActivator StoreBooth(string name, Vector3 at)
	{
		booth = new GameObject(name);
		booth.transform.position = at;
		BoxCollider trigger = booth.AddComponent<BoxCollider>();
		// Slightly shallower than the hangar's trigger: 20 × 4 × 6.
		trigger.size = new Vector3(20f, 4f, 6f);
		trigger.isTrigger = true;
		return booth.AddComponent<StoreActivator>();
	}

	static T StoreScript<T>(Action<T> fields) where T : MonoBehaviour
	{
		// The store script goes on the most recently made booth, next to its StoreActivator and
		// trigger.
		T store = booth.AddComponent<T>();
		fields(store);
		return store;
	}

	// A launch ramp: the gate (a gekko ramp) opens, then the vehicle rides from start to end and flies off forward.
	static LaunchRamp LaunchRamp(string name, Vector3 at)
	{
		GameObject gate = new GameObject(name + " Gate");
		// The gate stands 12 ahead of the ramp. Its open point is 8 above the closed body.
		gate.transform.position = at + new Vector3(0, 0, 12f);
		gate.AddComponent<NetworkView>();
		GekkoRamp door = gate.AddComponent<GekkoRamp>();
		door.isOpening = false;
		door.mainBody = Child("closed", gate.transform).transform;
		door.openPos = Child("open", gate.transform).transform;
		door.openPos.localPosition = new Vector3(0, 8f, 0);
		door.ramp = Child("door", gate.transform).transform;
		GameObject start = new GameObject(name + " Start");
		start.transform.position = at;
		GameObject end = new GameObject(name + " End");
		// The end lies 10 above and 30 ahead of the start. The ramp object is pitched -15° about
		// x, which tilts its forward direction upward.
		end.transform.position = at + new Vector3(0, 10f, 30f);
		GameObject rampObject = new GameObject(name);
		rampObject.transform.position = at;
		rampObject.transform.rotation = Quaternion.Euler(-15f, 0, 0);
		LaunchRamp ramp = rampObject.AddComponent<LaunchRamp>();
		ramp.ramp = door;
		ramp.startLaunch = start.transform;
		ramp.endLaunch = end.transform;
		return ramp;
	}
}
