// Effects, music, clouds, water and the scene props: the objects of the map these scripts run on,
// with blank placeholder art.
using UnityEngine;

public static partial class Level
{
	static partial void EffectPrefabs()
	{
		// Networkplayer turns the tunnelling check on for the owner's player only: a remote copy,
		// moved by the states it receives, would catch its own capsule.
		playerPrefab.GetComponent<DontGoThroughThings>().enabled = false;

		// The refboard's trapar trail: TrailVis switches it and its spray with the trapar. (Parts
		// added to prefabs are prefab parts too.)
		Host.buildingPrefabs = true;
		GameObject trail = Child("trail", playerPrefab.GetComponent<PlayerMovement>().refboardPrefab);
		trail.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		trail.AddComponent<TronTrail>().height = 0.5f;
		trail.AddComponent<TronTrailAnimator>().texAnim = TexArray.traparSide;
		Child("spray", trail.transform).AddComponent<ParticleEmitter>().emit = false;

		// The Spearhead's six trail anchors ride on its model's tAtch1..6; its bow shock follows
		// the speed VelocMag reports.
		Transform hips = ((GameObject)Resources.Load("LFO/Spearhead")).transform.Find("hips");
		GameObject spearhead = lfoKinds.Find(k => k.name == "Spearhead").vehicle;
		SpearheadTrapar trapar = spearhead.AddComponent<SpearheadTrapar>();
		Transform[] anchors = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			Child("tAtch" + (i + 1), hips);
			anchors[i] = Trail("trail" + (i + 1), spearhead.transform).transform;
		}
		trapar.t1 = anchors[0];
		trapar.t2 = anchors[1];
		trapar.t3 = anchors[2];
		trapar.t4 = anchors[3];
		trapar.t5 = anchors[4];
		trapar.t6 = anchors[5];
		trapar.bowShock = Child("bowShock", spearhead.transform).AddComponent<MeshRenderer>();
		trapar.bowShock.sharedMaterial = Blank();
		spearhead.GetComponent<VelocMag>().spearheadTrap = trapar;
		Host.buildingPrefabs = false;
	}

	static partial void EffectMap(GameObject setup)
	{
		// Clouds: particle banks tinted by height, scaled by the console's "cloud Q".
		GameObject clouds = new GameObject("Clouds");
		GameObject[] banks = new GameObject[2];
		for (int i = 0; i < banks.Length; i++)
		{
			banks[i] = Child("Cloud " + i, clouds.transform);
			banks[i].transform.position = new Vector3(i * 80 - 40, 120, 60);
			ParticleEmitter emitter = banks[i].AddComponent<ParticleEmitter>();
			emitter.emit = false;
			emitter.minEmission = 40;
			emitter.maxEmission = 60;
			emitter.minSize = 20;
			emitter.maxSize = 40;
			emitter.minEnergy = emitter.maxEnergy = 100000;
			banks[i].AddComponent<ParticleRenderer>().sharedMaterial = Blank();
			VolumetriccloudScript cloud = banks[i].AddComponent<VolumetriccloudScript>();
			cloud.CloudColor = new Color(0.5f, 0.5f, 0.6f, 1);
			cloud.CloudHighlight = Color.white;
		}
		clouds.AddComponent<VolumeSettings>().clouds = banks;

		// Water: the console's "water N" shows one surface; its normal map animates when the
		// "animatedWater" setting is on.
		GameObject[] waters = new GameObject[2];
		for (int i = 0; i < waters.Length; i++)
		{
			waters[i] = new GameObject("Water Surface " + i);
			waters[i].transform.position = new Vector3(0, -0.4f, 0);
			waters[i].AddComponent<MeshRenderer>().sharedMaterial = Blank();
			waterAnimation anim = waters[i].AddComponent<waterAnimation>();
			anim.bumpAnims = new Texture[] { Texture(), Texture(), Texture(), Texture() };
			waters[i].SetActive(i == 0);
		}
		setup.GetComponent<DebugConsole>().waterObj = waters;

		// The sun that character shadows hang from; it drifts toward the light nearest the player.
		GameObject sun = new GameObject("Sun");
		sun.transform.position = new Vector3(0, 150, -100);
		GameObject lamps = new GameObject("Lights");
		Child("Lamp 0", lamps.transform).transform.position = new Vector3(30, 8, 30);
		GameObject beacon = new GameObject("Beacon");
		beacon.transform.position = new Vector3(-6, 6, 4);
		ClosestLightFinder finder = sun.AddComponent<ClosestLightFinder>();
		finder.lightManager = lamps.transform;
		finder.lights = new Transform[] { beacon.transform };

		// Scene props.
		Mesh spots = new Mesh();
		spots.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(5, 0, 0), new Vector3(0, 0, 5), new Vector3(5, 0, 5) };
		JSBillboardFast trees = new GameObject("Billboards").AddComponent<JSBillboardFast>();
		trees.billBoardOriginal = new GameObject("Billboard Tree").transform;
		trees.billBoardOriginal.position = new Vector3(40, 0, -40);
		trees.sourceObject = spots;
		trees.minSize = 2;
		trees.maxSize = 4;

		GameObject drift = new GameObject("Drifting Lamp");
		drift.transform.position = new Vector3(10, 5, 10);
		drift.AddComponent<SmoothRandomPosition>().speed = 0.5f;

		GameObject mill = new GameObject("Windmill");
		mill.transform.position = new Vector3(-40, 0, 40);
		GameObject blade = Child("Blade", mill.transform);
		blade.transform.localPosition = new Vector3(0, 10, 0);
		SimpleRotator rotator = mill.AddComponent<SimpleRotator>();
		rotator.centerObj = mill.transform;
		rotator.rotateObj = blade.transform;
		rotator.rotAngle = Vector3.forward;
		rotator.rotSpeed = 90;

		GameObject sign = new GameObject("Sign");
		sign.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		sign.AddComponent<AnimatedTextureExtendedUV>();

		GameObject poster = new GameObject("Poster");
		poster.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		poster.AddComponent<TextureChanger>().textures = new Texture[] { Texture(), Texture(), Texture() };

		// A suit skinned onto a body: the suit's bones follow the body's.
		GameObject body = new GameObject("Body Rig");
		GameObject suit = new GameObject("Suit Rig");
		suit.transform.position = new Vector3(3, 0, 0);
		SkinParent bodySkin = body.AddComponent<SkinParent>();
		SkinChild suitSkin = suit.AddComponent<SkinChild>();
		foreach (Component skin in new Component[] { bodySkin, suitSkin })
		{
			Transform root = skin.transform;
			Transform hip = Child("hip", root).transform;
			Transform spine = Child("spine", hip).transform;
			spine.localPosition = Vector3.up;
			SkinnedMeshRenderer mesh = Child("mesh", Child("geometry", root).transform).AddComponent<SkinnedMeshRenderer>();
			mesh.bones = new Transform[] { hip, spine };
			if (skin is SkinParent) { bodySkin.objRoot = root; bodySkin.mesh = mesh; bodySkin.Autofill(); }
			else { suitSkin.objRoot = root; suitSkin.mesh = mesh; suitSkin.Autofill(); }
		}
		SkinParenter parenter = body.AddComponent<SkinParenter>();
		parenter.parentM = bodySkin;
		parenter.children = new SkinChild[] { suitSkin };

		GameObject buoy = Prop("Buoy", new Vector3(30, 1, -20));
		buoy.transform.rotation = Quaternion.Euler(0, 0, 60);
		buoy.AddComponent<KeepUpright>();

		GameObject platform = Prop("Platform", new Vector3(30, 0.5f, -30));
		platform.GetComponent<BoxCollider>().size = new Vector3(4, 1, 4);
		platform.rigidbody.isKinematic = true;
		platform.rigidbody.velocity = new Vector3(1, 0, 0);
		platform.AddComponent<Parenter>();
		Prop("Platform Crate", new Vector3(30, 1.6f, -30));

		Push push = Prop("Pushed Crate", new Vector3(45, 0.6f, -45)).AddComponent<Push>();
		push.direction = new Vector3(0, 0, 5);
		push.forceType = ForceMode.VelocityChange;

		GameObject dome = new GameObject("Sky Dome");
		CopyPlayerPos copy = dome.AddComponent<CopyPlayerPos>();
		copy.copyX = copy.copyZ = true;

		GameObject flyby = new GameObject("Flyby");
		flyby.transform.position = new Vector3(0, 60, -150);
		flyby.AddComponent<CameraFlyScript>();
		flyby.AddComponent<NetworkView>();
		flyby.AddComponent<UpdateValues>();

		GameObject sheen = new GameObject("Melee Sheen");
		sheen.AddComponent<LensFlare>().color = new Color(1, 0.9f, 0.6f, 1);
		sheen.AddComponent<MeleeSheen>().finalLocalPosition = new Vector3(0, 1, 0);

		// Far scenery: hidden while the player is further than its check distance.
		GameObject rock = new GameObject("Far Rock");
		rock.transform.position = new Vector3(0, 0, 300);
		CollisionObject far = new CollisionObject();
		far.colliderObj = rock.transform;
		far.checkDistance = 200;
		new GameObject("Scenery").AddComponent<MeshDistanceModifer>().colliderObjects = new CollisionObject[] { far };
	}

	static GameObject Prop(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		return go;
	}
}
