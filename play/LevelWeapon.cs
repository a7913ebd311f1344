// The weapons' part of the level: the projectiles, explosions and effects the weapon and tech
// prefabs spawn (in their inspector fields or under "NetworkProjectiles/"), and in the map the
// object the weapons look up by name and a target vehicle to shoot at.
using System;
using UnityEngine;

public static partial class Level
{
	// Built once per Level.Build, on first use (the store's weapon prefabs are built before ours).
	static GameObject bullet, casing, flash, beamLaser, followLaser, missile, burstMissile, explosion, burstExplosion, chaff, swell, soundblast;

	static partial void WeaponPrefabs()
	{
		Host.Register("NetworkProjectiles/missile_explode3", BurstExplosion());
		Host.Register("NetworkProjectiles/chaff", Chaff());
	}

	static partial void WeaponMap(GameObject setup)
	{
		// The target: another player's LFO (peer 2) hovering on the line of sight of an LFO
		// launched from either ramp (just beside its flight path), 300 ahead of it once its weapons
		// are on. It arrives once the
		// level has loaded, as a vehicle another player launched would; hits on it go to its owner
		// (ApplyNetworkDamage / ApplyNetworkPosDamage), whose copy loses the integrity.
		foreach (float x in new float[] { -55.5f, 64.5f })
		{
			GameObject target = (GameObject)UnityEngine.Object.Instantiate(lfoKinds[0].vehicle, new Vector3(x, 119f, 531f), Quaternion.Euler(0, 180f, 0));
			target.name = x < 0 ? "Target LFO" : "Target LFO 2";
			target.rigidbody.isKinematic = true;
			// The info its owner sends the server (NetworkLFOInfo.Awake), as the server receives it.
			target.GetComponent<NetworkLFOInfo>().SetInfo("Bob", 2f, lfoKinds[0].name);
			Host.Peer(target, 2);
		}
	}

	static GameObject Once(ref GameObject field, string name, Action<GameObject> build)
	{
		if (field == null) field = Host.Prefab(name, build);
		return field;
	}

	// A hitscan gun's parts: the raycast hits all but the own vehicle's layer (19) and the tracers'
	// (2, Ignore Raycast); the tracer, the casing and the flash are only seen.
	internal static void Gun(Weapons gun, ref Transform muzzleFlash, ref GameObject casingEject, ref LayerMask mask, float damage)
	{
		gun.projectile = Bullet();
		gun.damage = damage;
		muzzleFlash = Flash();
		casingEject = Casing();
		mask = ~(1 << 19 | 1 << 2);
	}

	// A hitscan gun's tracer: it only flies and vanishes on the first solid thing it touches.
	internal static GameObject Bullet()
	{
		return Once(ref bullet, "bullet", go =>
		{
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.radius = 0.2f;
			sphere.isTrigger = true;
			go.layer = 2;
			go.AddComponent<DontGoThroughThings>().myRigidbody = body;
			go.AddComponent<bullet_cast>();
		});
	}

	internal static GameObject Casing()
	{
		return Once(ref casing, "casing", go => go.AddComponent<Rigidbody>());
	}

	// A short flash (muzzle flash, beam extras) that fades and removes itself.
	internal static Transform Flash()
	{
		return Once(ref flash, "flash", go => Fader(go, 0.05f, 0.25f)).transform;
	}

	static void Fader(GameObject go, float on, float off)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		dc fader = go.AddComponent<dc>();
		fader.fadeOnTime = on;
		fader.fadeOffTime = off;
	}

	// The beam of the lasers and the ZL-96: a trigger box that stretches from the muzzle to its tip.
	internal static GameObject BeamLaser()
	{
		return Once(ref beamLaser, "beam laser", go =>
		{
			go.AddComponent<NetworkView>();
			go.AddComponent<LineRenderer>().sharedMaterial = Blank();
			go.AddComponent<TrailRenderer>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.5f, 0.5f, 0f);
			ProjectileBeamLaser beam = go.AddComponent<ProjectileBeamLaser>();
			beam.extras = Flash();
			beam.startCol = Color.red;
		});
	}

	// The homing laser of the follow laser and the missile defence.
	internal static GameObject FollowLaser()
	{
		return Once(ref followLaser, "follow laser", go =>
		{
			go.AddComponent<NetworkView>();
			go.AddComponent<TrailRenderer>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(1f, 1f, 16f);
			go.AddComponent<ProjectileFollowLaser>().startCol = Color.green;
		});
	}

	// The homing missile and its explosion (damage falls off from the centre to explosionRadius).
	internal static GameObject Missile()
	{
		return Once(ref missile, "missile", go =>
		{
			go.tag = "missile";
			go.AddComponent<NetworkView>();
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			go.AddComponent<ConstantForce>();
			CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
			capsule.isTrigger = true;
			capsule.radius = 0.3f;
			capsule.height = 2f;
			capsule.direction = 2;
			go.AddComponent<AudioSource>().clip = Clip("missile", 3f);
			ProjectileMissile script = go.AddComponent<ProjectileMissile>();
			script.trai = go.AddComponent<TimeTrail>();
			script.missileExplode = Explosion().transform;
			script.missileTex = Named("missile marker");
		});
	}

	internal static GameObject Explosion()
	{
		return Once(ref explosion, "missile explosion", go => Blast(go, 1f, 40, 60f, 2000f));
	}

	// A missile's blast: it damages and pushes what is in its radius, then fades out.
	static void Blast(GameObject go, float fadeOff, int maxDamage, float radius, float power)
	{
		Fader(go, 0.1f, fadeOff);
		ExplosionDamage damage = go.AddComponent<ExplosionDamage>();
		damage.maxDamage = maxDamage;
		damage.explosionRadius = radius;
		damage.explosionPower = power;
	}

	// The cluster missile: it bursts into six bomblets and a centre one that fly on and explode.
	internal static GameObject BurstMissile()
	{
		return Once(ref burstMissile, "burst missile", go =>
		{
			go.tag = "missile";
			go.AddComponent<NetworkView>();
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			go.AddComponent<ConstantForce>();
			CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
			capsule.isTrigger = true;
			capsule.radius = 0.4f;
			capsule.height = 2.5f;
			capsule.direction = 2;
			go.AddComponent<TrailRenderer>().enabled = false;
			go.AddComponent<AudioSource>().clip = Clip("burst missile", 3f);
			ProjectileBurstMissile script = go.AddComponent<ProjectileBurstMissile>();
			script.missileExplode = BurstExplosion().transform;
			script.missileTex = Named("missile marker");
			script.bursts = new ProjectileBurstBurst[6];
			for (int i = 0; i < 6; i++) script.bursts[i] = Bomblet("burst " + i, go.transform);
			script.center = Bomblet("center", go.transform);
			script.center.rotSpeed = Vector3.zero;
		});
	}

	static ProjectileBurstBurst Bomblet(string name, Transform parent)
	{
		GameObject go = Child(name, parent);
		go.tag = "missile";
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.5f;
		ProjectileBurstBurst burst = go.AddComponent<ProjectileBurstBurst>();
		burst.trans = go.transform;
		burst.trail = go.AddComponent<TrailRenderer>();
		burst.trail.enabled = false;
		burst.enabled = false;
		return burst;
	}

	internal static GameObject BurstExplosion()
	{
		return Once(ref burstExplosion, "missile_explode3", go => Blast(go, 0.6f, 30, 40f, 1000f));
	}

	// A chaff decoy: it has a network view (the missiles it draws find it by its id) and fades out.
	internal static GameObject Chaff()
	{
		return Once(ref chaff, "chaff", go =>
		{
			go.AddComponent<NetworkView>();
			Fader(go, 1f, 2f);
		});
	}

	// The seventh swell's blast: rings, a pillar of light and a sphere; colliderDamage deals its
	// damage once a second while it lasts.
	internal static GameObject Swell()
	{
		return Once(ref swell, "seventh swell", go =>
		{
			go.AddComponent<NetworkView>();
			SeventhSwell script = go.AddComponent<SeventhSwell>();
			script.rings = Child("rings", go.transform).transform;
			script.rings.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("rings", 3f), "rings");
			Child("ring", script.rings).AddComponent<MeshRenderer>().sharedMaterial = Blank();
			script.pillar = Child("pillar", go.transform).transform;
			script.pillar.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("pillar", 3f), "pillar");
			script.lightObj = go.AddComponent<Light>();
			script.pillarObject = Part("pillar mesh", script.pillar);
			script.pillarGlow = Part("pillar glow", script.pillar);
			script.sphereObject = Part("sphere", go.transform);
			script.flares = go.AddComponent<ParticleEmitter>();
			script.iSpeed = 1f;
			script.pillarSpeed = 1f;
			colliderDamage damage = go.AddComponent<colliderDamage>();
			damage.maxDamage = 50;
			damage.explosionRadius = 150f;
			damage.explosionPower = 2000f;
		});
	}

	static Renderer Part(string name, Transform parent)
	{
		MeshRenderer part = Child(name, parent).AddComponent<MeshRenderer>();
		part.sharedMaterial = Blank();
		return part;
	}

	// The sound blast: a growing sphere whose copies on the other players' machines take away their
	// controls and HUD.
	internal static GameObject Soundblast()
	{
		return Once(ref soundblast, "sound blast", go =>
		{
			go.AddComponent<NetworkView>();
			go.AddComponent<AudioSource>().clip = Clip("sound blast", 20f);
			ProjectileSoundblast blast = go.AddComponent<ProjectileSoundblast>();
			blast.startScale = Vector3.one;
			blast.endScale = Vector3.one * 300f;
			blast.scaleTime = 5.6f;
			blast.renderers = new Renderer[] { Part("sphere", go.transform) };
		});
	}
}
