// Vehicles and movement: what the player on foot, the refboard, the spectator, the gekko and the
// gekko ramp need.
using UnityEngine;

public static partial class Level
{
	static partial void VehiclePrefabs()
	{
		// The player: the board it rides, the spectator it becomes, its tunnelling check, the "board" bone.
		PlayerMovement move = playerPrefab.GetComponent<PlayerMovement>();
		// The refboard prefab is built by the Refboard method below, and only its transform is
		// stored.
		move.refboardPrefab = Host.Prefab("Refboard", Refboard).transform;
		move.spectatePrefab = Host.Prefab("Spectator", Spectator);
		DontGoThroughThings dontGo = playerPrefab.GetComponent<DontGoThroughThings>();
		// Every layer except 19 is checked, and triggers are skipped.
		dontGo.layerMask = ~(1 << 19);
		dontGo.ignoreTriggers = true;
		dontGo.checkCollision = true;
		Child("board", playerPrefab.Find("model"));
		// This is kept in the static field so that VehicleMap can give it to the gekko, so
		// VehiclePrefabs has to run before VehicleMap.
		gekkoExplosion = Host.Prefab("Gekko Explosion", go => go.AddComponent<AudioSource>());

		// The LFOs: a weight the trapar lift (50000) holds up, crash damage, the speed-driven zoom,
		// and what their death leaves: the death camera, the explosion and the burn hole.
		GameObject deathCam = Host.Prefab("DeathCam", go =>
		{
			go.AddComponent<Camera>();
			go.AddComponent<DeathCam>();
		});
		GameObject explosion = Host.Prefab("LFO Explosion", go => go.AddComponent<AudioSource>());
		GameObject burnHole = Host.Prefab("Burn Hole", go =>
		{
			BurnHole hole = go.AddComponent<BurnHole>();
			hole.insideMesh = Child("inside", go.transform).AddComponent<MeshRenderer>();
			hole.outsideMesh = Child("outside", go.transform).AddComponent<MeshRenderer>();
			// Both meshes get the single material returned by one Blank() call.
			hole.insideMesh.sharedMaterial = hole.outsideMesh.sharedMaterial = Blank();
			hole.shockwave = Host.Prefab("Shockwave", Shockwave);
		});
		// vehicle and preview are left out here and set below, because their builders need this
		// same LFOKind object.
		LFOKind spearhead = new LFOKind
		{
			name = "Spearhead", melee = "Spearhead Blades", special = "Seventh Swell",
			description = "A strafing LFO: it drives and flies, but does not walk.",
			left = new[] { "Spearhead Laser" }, right = new[] { "Missile" }, hand = new[] { "Laser" },
			speed = 50f, weightMod = 1f, integ = 90, maxArmor = 8, maxBoost = 5,
		};
		Host.Register("LFO/Spearhead", LFOModel("Spearhead", new Color(0.2f, 0.7f, 0.3f, 1f), Color.white));
		spearhead.vehicle = Host.Prefab("Spearhead LFO", go => Spearhead(go, spearhead));
		// This has to come after the vehicle line, since the activator is given spearhead.vehicle.
		spearhead.preview = Host.Prefab("Spearhead Preview", go => go.AddComponent<LFOActivator>().lfoPrefab = spearhead.vehicle);
		// Spearhead is added before the loop, so it also gets the shared mass, collision damage,
		// zoom and death objects.
		lfoKinds.Add(spearhead);
		foreach (LFOKind kind in lfoKinds)
		{
			GameObject lfo = kind.vehicle;
			lfo.rigidbody.mass = 5000f;
			lfo.AddComponent<CollisionDamage>().canCollide = true;
			VelocMag veloc = lfo.AddComponent<VelocMag>();
			veloc.camScript = lfo.GetComponentInChildren<LFOCam>();
			veloc.particleController = lfo.GetComponentInChildren<ParticleControl>();
			LFOController controller = lfo.GetComponent<LFOController>();
			controller.deathCam = deathCam;
			controller.explosion = explosion;
			controller.burnHole = burnHole;
		}
	}

	/// <summary>
	/// Set in VehiclePrefabs and read in VehicleMap for the gekko's explode field.
	/// </summary>
	static GameObject gekkoExplosion;

	// The Spearhead: an LFO with the Spearhead controller, car, strafing flight and camera.
	static void Spearhead(GameObject go, LFOKind kind)
	{
		// Vehicle builds the common LFO first; the lines below remove its car, refboard,
		// controller and camera script and put in the Spearhead versions.
		Vehicle(go, kind);
		Object.DestroyImmediate(go.GetComponent<LFOCar>());
		Object.DestroyImmediate(go.GetComponent<LFORefboard>());
		LFOController old = go.GetComponent<LFOController>();
		// old is still read after it is destroyed, to pass its orbit camera, level indicator, HUD
		// and damage indicator on to the new SpearheadController.
		Object.DestroyImmediate(old);
		GameObject cam = old.orbitCam;
		Object.DestroyImmediate(cam.GetComponent<LFOCam>());
		cam.AddComponent<SpearheadCam>().target = go.transform;
		// No board, since the LFORefboard was removed above.
		go.GetComponent<NetworkLFO>().usesBoard = false;
		PlayerRefboardTrail trail = go.AddComponent<PlayerRefboardTrail>();
		trail.trailVis = go.AddComponent<TrailVis>();
		trail.trapAudio = go.GetComponent<traparAudio>();
		go.AddComponent<SpearheadCar>();
		SpearheadFlight flight = go.AddComponent<SpearheadFlight>();
		flight.animationController = go.GetComponent<AnimationLFO>();
		// Flight and trail share one traparAudio taken from the vehicle.
		flight.traparAudio = trail.trapAudio;
		flight.particleController = go.GetComponentInChildren<ParticleControl>();
		flight.trailControl = trail;
		flight.fireTarget = go.GetComponent<LFOWeapons>().fireTarget;
		SpearheadController controller = go.AddComponent<SpearheadController>();
		controller.orbitCam = cam;
		controller.levelInd = old.levelInd;
		controller.lfoHud = old.lfoHud;
		controller.dIndicator = old.dIndicator;
		// The reuser has to be pointed at the new controller because the one it held has been
		// destroyed.
		go.GetComponent<LFOReuser>().lfoScript = controller;
	}

	static void Refboard(GameObject go)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 10f;
		// The board rides under the rider's feet; its pivot is where the rider is placed.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(0.6f, 0.1f, 1.8f);
		box.center = new Vector3(0, -1.05f, 0);
		go.AddComponent<NetworkView>();
		go.AddComponent<AudioSource>();
		traparAudio sound = go.AddComponent<traparAudio>();
		sound.startTrapar = Clip("startTrapar", 1f);
		sound.stopTrapar = Clip("stopTrapar", 1f);
		sound.trapar1 = Clip("trapar1", 2f);
		PlayerRefboardTrail trail = go.AddComponent<PlayerRefboardTrail>();
		trail.trailVis = go.AddComponent<TrailVis>();
		trail.trapAudio = sound;
		go.AddComponent<RefboardActivator>();

		GameObject model = Child("boardModel", go.transform);
		model.transform.localPosition = box.center;
		model.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		GameObject cam = Child("RefboardCam", go.transform);
		// The camera starts 1 up and 2.5 behind the board.
		cam.transform.localPosition = new Vector3(0, 1f, -2.5f);
		cam.AddComponent<Camera>();
		RefboardCam orbit = cam.AddComponent<RefboardCam>();
		orbit.target = go.transform;

		// Both scripts are wired to the model, camera, trail and orbit built above, so they are
		// added last.
		NetworkRefboard net = go.AddComponent<NetworkRefboard>();
		net.boardModel = model.transform;
		net.vehicleCam = cam;
		PlayerRefboard board = go.AddComponent<PlayerRefboard>();
		board.trail = trail;
		board.orbitCam = orbit;
	}

	static void Spectator(GameObject go)
	{
		GameObject cam = Child("SpectatorCam", go.transform);
		// The camera starts 1.5 up and 3 behind the spectator's root.
		cam.transform.localPosition = new Vector3(0, 1.5f, -3f);
		cam.AddComponent<Camera>();
		PlayerCam orbit = cam.AddComponent<PlayerCam>();
		orbit.target = go.transform;
		go.AddComponent<SpectatorControl>().cam = orbit;
	}

	static partial void VehicleMap(GameObject setup)
	{
		// The gekko: circles 60 round in the plane of the lines of sight of LFOs launched from either
		// ramp (climbing 15 degrees), along each line once every 6 s, 460 ahead at the start of flight.
		GameObject gekko = new GameObject("gekko");
		gekko.transform.position = new Vector3(64.5f, 144.9f, 627.6f);
		gekko.transform.rotation = Quaternion.Euler(-15f, 0, 0);
		gekko.AddComponent<NetworkView>();
		gekko.AddComponent<BoxCollider>().size = new Vector3(20f, 8f, 40f);
		gekko_move mover = gekko.AddComponent<gekko_move>();
		// These numbers match a 6 s circle of radius 60 if turnSpeed is in degrees per second: 60
		// × 6 = 360, and 62.8 × 6 ≈ 377 ≈ 2π × 60.
		mover.forwardSpeed = 62.8f;
		mover.turnSpeed = 60f;
		// This is null unless VehiclePrefabs has already run.
		mover.explode = gekkoExplosion;
		GameObject gekkoGo = new GameObject("Gekko Go");
		Rigidbody carrier = gekkoGo.AddComponent<Rigidbody>();
		// Kinematic and without gravity, so only its script moves it, not the physics.
		carrier.isKinematic = true;
		carrier.useGravity = false;
		RotateGekkoGo rotate = gekkoGo.AddComponent<RotateGekkoGo>();
		rotate.gekkoObject = gekkoGo.transform;
		rotate.rotateObject = gekkoGo.transform;

		// A gekko ramp with its switch: "Use" in the switch's trigger opens or closes it.
		GameObject rampRoot = new GameObject("Gekko Ramp");
		rampRoot.transform.position = new Vector3(0, 0, -40f);
		rampRoot.AddComponent<NetworkView>();
		GekkoRamp ramp = rampRoot.AddComponent<GekkoRamp>();
		ramp.mainBody = Child("mainBody", rampRoot.transform).transform;
		ramp.openPos = Child("openPos", rampRoot.transform).transform;
		// openPos is local to the ramp root: 3 up, 4 forward and pitched 60 degrees.
		ramp.openPos.localPosition = new Vector3(0, 3f, 4f);
		ramp.openPos.localRotation = Quaternion.Euler(-60f, 0, 0);
		ramp.ramp = Ground("ramp", rampRoot.transform.position, new Vector3(6f, 0.5f, 8f)).transform;
		GameObject rampSwitch = new GameObject("Ramp Switch");
		rampSwitch.transform.position = new Vector3(0, 1f, -20f);
		// The box is centred at (0, 1, -20), so it covers x from -15 to 15, y from 0 to 2 and z
		// from -22 to -18, which is 20 ahead of the ramp root at z = -40.
		rampSwitch.AddComponent<BoxCollider>().size = new Vector3(30f, 2f, 4f);
		// It is a trigger, so players pass through it and it only reports that they are inside.
		rampSwitch.collider.isTrigger = true;
		RampController controller = rampSwitch.AddComponent<RampController>();
		controller.ramp = ramp;
		// The StoreActivator is what triggers the RampController through its storeScript field.
		rampSwitch.AddComponent<StoreActivator>().storeScript = controller;
	}
}
