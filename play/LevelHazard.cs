// Hazards, HUD art, the flock and the explosion effects: the water, the kill zones and trapar
// warning zones of the map, the coralian attack prefabs, the HUD's texture sequences, the boid
// flock and the explosion, shockwave and burn-hole prefabs.
using UnityEngine;

public static partial class Level
{
	public static GameObject splashPrefab, rainBeamPrefab, coralianRainPrefab;
	public static GameObject explosionPrefab, boidPrefab;

	static partial void HazardPrefabs()
	{
		splashPrefab = Host.Prefab("Splash", go =>
		{
			ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
			emitter.minEmission = emitter.maxEmission = 5f;
		});
		rainBeamPrefab = Host.Prefab("Rain Beam", go =>
		{
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<LineRenderer>().sharedMaterial = Blank();
			ProjectileRainBeam beam = go.AddComponent<ProjectileRainBeam>();
			beam.damage = 1f;
			beam.startCol = Color.white;
		});
		coralianRainPrefab = Host.Prefab("Coralian Rain", go => go.AddComponent<ProjectileCoralianRain>().projectile = rainBeamPrefab);

		explosionPrefab = Host.Prefab("Explosion", go =>
		{
			ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
			emitter.emit = false;
			emitter.minEnergy = emitter.maxEnergy = 1f;
			go.AddComponent<ExplosionManager>();
			Shockwave(Child("Flash", go.transform));
		});

		// The player's name tag, and the marker LFO pilots see over a player who lost his LFO.
		GameObject tag = Host.Prefab("Name", go => go.AddComponent<MeshRenderer>());
		tag.transform.parent = playerPrefab;
		tag.transform.localPosition = new Vector3(0f, 2.2f, 0f);
		playerPrefab.gameObject.AddComponent<PlayerName>().text = tag.AddComponent<TextMesh>();
		HUDLost lost = playerPrefab.gameObject.AddComponent<HUDLost>();
		lost.skin = skin;
		lost.playerDeadTex = Named("lost pilot");
		lost.notificationLayerMask = 1;

		foreach (LFOKind kind in lfoKinds) HudParts(kind.vehicle);

		// Survival's antibodies burst into an explosion; the tentacled ones attack from afar with
		// coralian rain aimed at their target.
		foreach (string name in antibodies)
		{
			AntiBody body = ((GameObject)Resources.Load("AntiBodies/" + name)).GetComponent<AntiBody>();
			body.explode = explosionPrefab;
			if (name != "tentacles") continue;
			body.doWeirdAttack = true;
			body.voidObj = coralianRainPrefab;
		}

		boidPrefab = Host.Prefab("Boid", go =>
		{
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<BoidFlocking>();
		});

		// The sequences TexArrayLoader loads (HUD gauges, trail frames) and the HUD's bars.
		string[] sequences = { "HUD/quarterCircleValue_", "HUD/centerCircleValue_", "HUD/boostCircleValue_", "trapar/SideSplash_0", "trapar/Trail_00000_0", "Water Spray/FinalSkirt_0" };
		int[] lengths = { 180, 180, 180, 124, 21, 27 };
		for (int s = 0; s < sequences.Length; s++)
			for (int i = 1; i <= lengths[s]; i++) Host.Register(sequences[s] + i.ToString("0000"), Texture());
		Host.Register("GUI/bar", Texture());
		Host.Register("GUI/upTex", Named("uprighting"));
	}

	// What the pilot's HUD shows besides the gauges: markers (named, so the screen record shows
	// them), the radar, and name tags over other pilots' LFOs.
	static void HudParts(GameObject vehicle)
	{
		LFOHud hud = vehicle.GetComponent<LFOController>().lfoHud;
		hud.lockTex = Named("lock");
		hud.noFire = Named("shoulder reticle");
		hud.noHandFire = Named("hand reticle");
		HUDLFOName tag = vehicle.AddComponent<HUDLFOName>();
		tag.skin = skin;
		tag.netInfo = vehicle.GetComponent<NetworkLFOInfo>();
		tag.playerNotifier = Named("pilot");
		tag.notificationLayerMask = 1;
		RadarManager radar = hud.gameObject.AddComponent<RadarManager>();
		radar.radar = Radar(hud.gameObject, vehicle.transform, hud.cam);
		radar.radarRight = Radar(hud.gameObject, vehicle.transform, hud.cam);
		radar.playerBlip = Named("radar: LFO");
		radar.missileBlip = Named("radar: missile");
		radar.neutralBlip = Named("radar: coralian");
	}

	static Radar Radar(GameObject go, Transform centre, Camera cam)
	{
		Radar radar = go.AddComponent<Radar>();
		radar.centerObject = centre;
		radar.cam = cam;
		radar.mapScale = 0.05f;
		return radar;
	}

	static Texture2D Named(string name)
	{
		Texture2D tex = Texture();
		tex.name = name;
		return tex;
	}

	// A flash that swells and fades (dc), alone or on an explosion.
	static void Shockwave(GameObject go)
	{
		Material glow = Blank();
		glow.SetColor("_TintColor", new Color(1f, 0.6f, 0.2f, 0.5f));
		go.AddComponent<MeshRenderer>().sharedMaterial = glow;
		dc flash = go.AddComponent<dc>();
		flash.lig = go.AddComponent<Light>();
		flash.midScale = Vector3.one * 10f;
		flash.fadeOnTime = 0.2f;
		flash.fadeOffTime = 0.8f;
	}

	static partial void HazardMap(GameObject setup)
	{
		new GameObject("TexArrayLoader").AddComponent<TexArrayLoader>();

		// A pool in the field's back corner, off the launch paths: whatever falls in drowns.
		GameObject water = Ground("Water", new Vector3(-130f, 0f, -130f), new Vector3(60f, 2f, 60f));
		water.AddComponent<water_splash>().splash = splashPrefab.GetComponent<ParticleEmitter>();

		// Out of bounds: no part of us (layer 19) within 1500 of the centre, or below the floor.
		KillZoneArea map = Zone<KillZoneArea>("Kill Zone Map", Vector3.zero);
		map.radius = 1500f;
		map.defaultState = true;
		KillZoneArea under = Zone<KillZoneArea>("Kill Zone Under", new Vector3(0f, -1000f, 0f));
		under.radius = 980f;
		under.insideState = true;
		KillZoneOR either = Zone<KillZoneOR>("Kill Zones", Vector3.zero);
		either.zone1 = map;
		either.zone2 = under;
		new GameObject("KillZoneGod").AddComponent<KillZoneGod>().killZones = new KillZone[] { either };

		// Trapar warning: nearing the edge (past 1000) or the depths (below -10).
		TraparLevel edge = Zone<TraparLevel>("Trapar Edge", Vector3.zero);
		edge.radius = 1000f;
		edge.defaultState = true;
		TraparLevel deep = Zone<TraparLevel>("Trapar Deep", new Vector3(0f, -1000f, 0f));
		deep.radius = 990f;
		deep.insideState = true;
		TraparZoneOR warn = Zone<TraparZoneOR>("Trapar Zones", Vector3.zero);
		warn.zone1 = edge;
		warn.zone2 = deep;
		new GameObject("TraparWarningGod").AddComponent<TraparWarningGod>().traparZones = new TraparZone[] { warn };

		// The boid flock above the field and a watcher that keeps facing its centre.
		GameObject flock = new GameObject("Flock");
		flock.transform.position = new Vector3(0f, 40f, 80f);
		BoxCollider box = flock.AddComponent<BoxCollider>();
		box.size = new Vector3(30f, 10f, 30f);
		box.isTrigger = true;
		flock.AddComponent<ab>().prefab = boidPrefab;
		GameObject watcher = new GameObject("Flock Watcher");
		watcher.transform.position = new Vector3(0f, 30f, 20f);
		watcher.AddComponent<FlockCenterLookAt>().boidController = flock.transform;

		// The explosion's test rig: a click (Mouse0) sets one off.
		new GameObject("Explosion Tester").AddComponent<InitExp>().expPrefab = explosionPrefab.transform;
	}

	static T Zone<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}
}
