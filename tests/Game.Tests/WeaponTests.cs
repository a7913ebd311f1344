/*
 * Hosts a game, fits an LFO in the hangar, launches it and fires each weapon at the target LFO,
 * then counts the hits that were sent. Launch freezes the LFO and places the target on the
 * camera's line of sight. The fields lfo, target and weapons hold the current run's objects, and
 * Hits reads damage amounts back from Host.log. Each test takes its mark after setup and just
 * before firing, so only its own shots are counted.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Play;

// Weapons fitted in the hangar and fired at the target, another player's LFO: this peer sends each
// hit to the target's owner (ApplyNetworkDamage / ApplyNetworkPosDamage), which takes it off the
// target's integrity there.
public class WeaponTests
{
	GameObject lfo, target;
	LFOWeapons weapons;

	// Hosts, fits the LFO in the hangar (clicks in one step land in one frame) and launches it;
	// once it flies it holds still, with the target `distance` ahead on the camera's line of sight
	// (the aim ray starts 60 ahead of the camera).
	void Launch(float distance, params string[] steps)
	{
		lfo = Play.Launch(steps);
		target = GameObject.Find("Target LFO");
		weapons = lfo.GetComponent<LFOWeapons>();
		// The LFO is made kinematic with zero velocity so that flight physics cannot move it off
		// the line the target is placed on.
		lfo.rigidbody.isKinematic = true;
		lfo.rigidbody.velocity = Vector3.zero;
		Host.Run(0.1f);
		Transform cam = GameSetup.currentPlayerCam;
		target.transform.position = cam.position + cam.forward * distance;
		Host.Run(0.1f);
	}

	// The amounts of the hits this peer sent to the target's owner from log line `from` on.
	static List<float> Hits(int from)
	{
		List<float> hits = new List<float>();
		for (int i = from; i < Host.log.Count; i++)
			if (Host.log[i].StartsWith("RPC ApplyNetwork") && Host.log[i].EndsWith("-> player 2"))
			{
				// The amount is the first argument: the text after the double parenthesis up to
				// the first comma. It is parsed with the invariant culture so the decimal point
				// reads the same on every locale; for example, arguments starting ((0.4, give a
				// hit of 0.4.
				string rest = Host.log[i].Substring(Host.log[i].IndexOf("((") + 2);
				hits.Add(float.Parse(rest.Substring(0, rest.IndexOf(',')), CultureInfo.InvariantCulture));
			}
		return hits;
	}

	[Fact]
	public void Fire2FiresTheCurrentShoulderKey3SwitchesItAndAnEmptyClipDoesNotFire()
	{
		Launch(100f, "Terminus typeR808", "Weapons", "Laser|Laser", "Following Laser");
		Weapons left = weapons.leftScript, right = weapons.rightScript;
		// With minClip at 20, each shot takes 20 from a clip of 100. The checks fit NormClip being
		// (clip − 20) / (100 − 20): 80 gives 0.75, and 20 gives 0.
		left.minClip = 20;
		Tap("Fire2", 0.15f);
		Assert.Equal(80f, left.clip, 0);
		Assert.Equal(0.75f, left.NormClip(), 2);
		Assert.Equal(100f, right.clip, 0);
		for (int i = 0; i < 4; i++) Tap("Fire2", 0.15f);
		Assert.Equal(20f, left.clip, 0);
		Assert.Equal(4, Object.FindObjectsOfType(typeof(ProjectileFollowLaser)).Length);
		Assert.Equal(0f, left.NormClip());
		Tap("3", 0.02f);
		Tap("Fire2", 0.15f);
		Assert.Equal(80f, right.clip, 0);
		Host.Press("Lock");
		Host.Run(0.1f);
		Assert.Same(target.transform, weapons.lockTarget);
	}

	[Fact]
	public void HitscanGunsRaycastTheirDamageAndTheShotgunFiresOneVolleyAPress()
	{
		Launch(70f, "Terminus typeR808", "Weapons", "Shotgun");
		Tap("2", 0.1f);
		Host.Run(1f);
		int mark = Host.log.Count;
		Tap("Fire1", 0.3f);
		// One press of Fire1 with the shotgun in hand sends eight hits of 4 and leaves 80 in the
		// clip.
		Assert.Equal(new float[] { 4, 4, 4, 4, 4, 4, 4, 4 }, Hits(mark));
		Assert.Equal(80f, weapons.handScript.clip, 0);
	}

	[Fact]
	public void ABeamLaserDamagesWhatItsBoxOverlapsEachStepUntilItFades()
	{
		Launch(100f, "Terminus typeR808", "Weapons", "Laser");
		int mark = Host.log.Count;
		Tap("Fire2", 0.02f);
		Host.Run(0.5f);
		List<float> hits = Hits(mark);
		Assert.True(hits.Count > 10);
		// The beam hits on every step while it lasts, each time for 0.4, so more than ten hits
		// arrive within half a second.
		Assert.All(hits, hit => Assert.Equal(0.4f, hit));
		Assert.Single(Object.FindObjectsOfType(typeof(ProjectileBeamLaser)));
		Host.Run(4f);
		Assert.Empty(Object.FindObjectsOfType(typeof(ProjectileBeamLaser)));
	}

	[Fact]
	public void TheZL96ChargesAFullClipDarkeningTheSceneThenFiresOnReleaseAndHoldsTheLFO()
	{
		Launch(100f, "Terminus typeR808", "Weapons", "ZL-96");
		Tap("2", 0.1f);
		Host.Run(1f);
		float sun = GameSetup.sunInt;
		// Holding Fire1 drains the ZL-96 clip to 0 within 1.5 seconds while the sun dims to about
		// half, and the sun is fully dark by 3.1 seconds.
		Host.Press("Fire1");
		Host.Run(1.5f);
		Assert.Equal(0f, weapons.handScript.clip);
		Assert.InRange(GameSetup.sunObject.intensity, sun * 0.4f, sun * 0.6f);
		Host.Run(1.6f);
		Assert.Equal(0f, GameSetup.sunObject.intensity);
		int mark = Host.log.Count;
		Host.Release("Fire1");
		Host.Run(0.5f);
		// After release the shot sends a hit of 2 and the weapons stay disabled. Three seconds
		// later the weapons are enabled and the sun is back at its former intensity.
		Assert.False(weapons.enabled);
		Assert.Contains(2f, Hits(mark));
		Host.Run(3f);
		Assert.True(weapons.enabled);
		Assert.Equal(sun, GameSetup.sunObject.intensity, 2);
	}

	[Fact]
	public void TheFollowingLaserHomesOnTheLockAndMissileDefenceShootsDownAMissileLockedOnUs()
	{
		Launch(200f, "Terminus typeR808", "Weapons", "Following Laser", "Missile Defense");
		Host.Press("Lock");
		Host.Run(0.1f);
		int mark = Host.log.Count;
		Tap("Fire2", 0.02f);
		Host.Run(2f);
		Assert.Contains(2f, Hits(mark));
		GameObject missile = IncomingMissile(120f);
		Tap("3", 0.02f);
		Tap("Fire2", 0.02f);
		Assert.Same(missile.transform, ((ProjectileFollowLaser)Object.FindObjectsOfType(typeof(ProjectileFollowLaser))[1]).targetTransform);
		Host.Run(1f);
		Assert.True(missile == null);
	}

	[Fact]
	public void HomingMissilesExplodeOnceNearTheLockAndARemoteCopyLeavesTheOwnersMissileAlone()
	{
		Launch(100f, "Terminus typeR808", "Weapons", "Missile");
		Host.Press("Lock");
		Host.Run(0.1f);
		int mark = Host.log.Count;
		Tap("Fire2", 0.02f);
		// Steps at most 500 frames until the first InstantiateExplode RPC since the mark appears,
		// so the next check sees the explosion in the frame it was made.
		for (int i = 0; i < 500 && !Host.log.GetRange(mark, Host.log.Count - mark).Exists(line => line.StartsWith("RPC InstantiateExplode")); i++) Host.Step();
		Assert.Single(Object.FindObjectsOfType(typeof(ExplosionDamage)));
		Host.Run(3f);
		// Over the next three seconds there are five explosion RPCs, and each hit stays between
		// 0.1 and 40.
		Assert.Equal(5, Host.log.GetRange(mark, Host.log.Count - mark).FindAll(line => line.StartsWith("RPC InstantiateExplode")).Count);
		Assert.NotEmpty(Hits(mark));
		Assert.All(Hits(mark), hit => Assert.InRange(hit, 0.1f, 40f));
		Assert.Empty(Object.FindObjectsOfType(typeof(ProjectileMissile)));

		GameObject copy = null;
		Host.Scene(() =>
		{
			copy = (GameObject)Object.Instantiate(weapons.leftScript.projectile, target.transform.position + Vector3.up * 30f, Quaternion.identity);
			// The copy is made inside Host.Scene and assigned to peer 2, so on this peer it
			// belongs to another owner.
			Host.Peer(copy, 2);
		});
		copy.GetComponent<ProjectileMissile>().targetTransform = target.transform;
		Host.Run(1f);
		Assert.True(copy != null);

		// A blast hits a body of two colliders once.
		target.AddComponent<BoxCollider>();
		mark = Host.log.Count;
		Transform blast = (Transform)Object.Instantiate(weapons.leftScript.projectile.GetComponent<ProjectileMissile>().missileExplode, target.transform.position + Vector3.up * 10f, Quaternion.identity);
		// isMine is set so that this blast sends hits from this peer. The added BoxCollider gives
		// the target two colliders, and they must yield a single hit.
		blast.GetComponent<ExplosionDamage>().isMine = true;
		Host.Step();
		Assert.Single(Hits(mark));
	}

	[Fact]
	public void TheClusterMissileBurstsNearItsLockAndACloudClearsTheLock()
	{
		Launch(150f, "Terminus typeR808", "Weapons", "Burst Missile");
		Host.Press("Lock");
		Host.Run(0.1f);
		int mark = Host.log.Count;
		Tap("Fire2", 0.02f);
		Host.Run(4f);
		Assert.Equal(7, Host.log.GetRange(mark, Host.log.Count - mark).FindAll(line => line.StartsWith("RPC NetSpawn(\"NetworkProjectiles/missile_explode3\"")).Count);
		Assert.NotEmpty(Hits(mark));
		Tap("Fire2", 0.02f);
		ProjectileBurstMissile missile = (ProjectileBurstMissile)Object.FindObjectOfType(typeof(ProjectileBurstMissile));
		Assert.Same(target.transform, missile.targetTransform);
		GameObject cloud = new GameObject("cloud");
		cloud.transform.position = missile.transform.position;
		// A trigger box named cloud is placed at the missile's position, and the missile must drop
		// its lock within one frame.
		cloud.AddComponent<BoxCollider>().isTrigger = true;
		Host.Step();
		Assert.Null(missile.targetTransform);
	}

	[Fact]
	public void AMeleeStrikeOnTheLockDamagesItEmptiesTheClipAndRefillsAfterTheCoolTime()
	{
		Launch(100f, "Terminus typeR808");
		target.transform.position = lfo.transform.position + (weapons.fireTarget.position - lfo.transform.position).normalized * 16f;
		Host.Press("Lock");
		Host.Run(0.1f);
		Assert.Same(target.transform, weapons.lockTarget);
		int mark = Host.log.Count;
		Host.Press("Fire1");
		Host.Run(0.2f);
		Host.Release("Fire1");
		Host.Step();
		// The strike sends 25 and empties the melee clip. The clip stays empty through 0.4 seconds
		// of cool time, then half a second later it is partly refilled, to between 1 and 6.
		Assert.Contains(25f, Hits(mark));
		Assert.Equal(0f, weapons.meleeScript.clip);
		Host.Run(0.4f);
		Assert.Equal(0f, weapons.meleeScript.clip);
		Host.Run(0.5f);
		Assert.InRange(weapons.meleeScript.clip, 1f, 6f);
	}

	[Fact]
	public void TheSpearheadLaserDropsItsChargeWhenReleasedOutOfAngle()
	{
		Launch(100f, "Spearhead", "Weapons", "Spearhead Laser");
		Host.Press("Fire2");
		Host.Run(1f);
		Host.axisValues["Mouse X"] = 1f;
		// Turning with Mouse X takes the aim out of angle, so releasing the charged laser sends
		// nothing. After turning back, a fresh tap sends hits of 0.2 each.
		Host.Run(0.5f);
		Host.axisValues["Mouse X"] = 0f;
		int mark = Host.log.Count;
		Host.Release("Fire2");
		Host.Run(1f);
		Assert.Empty(Hits(mark));
		Host.axisValues["Mouse X"] = -1f;
		Host.Run(0.5f);
		Host.axisValues["Mouse X"] = 0f;
		Host.Run(1f);
		Tap("Fire2", 0.02f);
		Host.Run(0.2f);
		Assert.NotEmpty(Hits(mark));
		Assert.All(Hits(mark), hit => Assert.Equal(0.2f, hit));
	}

	[Fact]
	public void TheSpearheadBladesStrikeTheLockAndRefillOnlyAfterTheCoolTime()
	{
		Launch(100f, "Spearhead");
		target.transform.position = lfo.transform.position + (weapons.fireTarget.position - lfo.transform.position).normalized * 16f;
		Host.Press("Lock");
		Host.Run(0.1f);
		int mark = Host.log.Count;
		Tap("Fire1", 0.2f);
		Assert.Contains(25f, Hits(mark));
		Assert.Equal(0f, weapons.meleeScript.clip);
		Host.Run(0.3f);
		Assert.Equal(0f, weapons.meleeScript.clip);
		Host.Run(0.5f);
		Assert.True(weapons.meleeScript.clip > 0f);
	}

	[Fact]
	public void ASwellOverTwoPiecesOfTerrainFiresOnceAndItsBlastHitsABodyOfTwoCollidersOnceASecond()
	{
		Launch(100f, "Spearhead");
		// Two small Terrain boxes a unit apart sit under the LFO, so the swell finds terrain
		// twice, and Assert.Single checks that it still spawns only once.
		foreach (float x in new float[] { -0.5f, 0.5f })
		{
			GameObject ground = new GameObject("ground");
			ground.tag = "Terrain";
			ground.transform.position = lfo.transform.position + new Vector3(x, -4.6f, 0f);
			ground.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
		}
		target.AddComponent<BoxCollider>();
		GiveSpecialCharge();
		Tap("4", 0.02f);
		int mark = Host.log.Count;
		Tap("Fire2", 0.02f);
		Object[] swells = Object.FindObjectsOfType(typeof(SeventhSwell));
		Assert.Single(swells);
		// The LFO it rises from enters the blast's trigger.
		((SeventhSwell)swells[0]).gameObject.AddComponent<SphereCollider>().isTrigger = true;
		Host.Run(4.5f);
		// 4.5 seconds of the blast give four hits, once a second, even though the target has two
		// colliders and the swell's own object carries a trigger.
		Assert.Equal(4, Hits(mark).Count);
	}

	static void GiveSpecialCharge()
	{
		PlayerInfos.specialCharge = 500;
	}

	[Fact]
	public void CFSSpendsAFullSpecialChargeToSlowTimeForFiveSeconds()
	{
		Launch(100f, "Terminus typeR808");
		GiveSpecialCharge();
		Tap("4", 0.02f);
		Tap("Fire2", 0.02f);
		// CFS takes 100 of the 500 charge and sets timeScale to 0.2. A second press while it runs
		// takes nothing, and timeScale is back at 1 after five seconds.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(400, PlayerInfos.specialCharge);
		Tap("Fire2", 0.02f);
		Assert.Equal(400, PlayerInfos.specialCharge);
		Host.Run(5f);
		Assert.Equal(1f, Time.timeScale);
	}

	// A missile another weapon locked on this LFO, as WeaponMissile spawns it.
	GameObject IncomingMissile(float distance)
	{
		GameObject missile = (GameObject)Network.Instantiate(((GameObject)Resources.Load("Weapons/Missile")).GetComponent<Weapons>().projectile, lfo.transform.position + lfo.transform.forward * distance, Quaternion.identity, NetX.projGroup);
		ProjectileMissile script = missile.GetComponent<ProjectileMissile>();
		script.targetTransform = lfo.transform;
		script.SetVals();
		return missile;
	}

	[Fact]
	public void ChaffTurnsAnIncomingMissileOntoADecoyAndHudInvisibilityRemovesTheNameTag()
	{
		Launch(100f, "Terminus typeR808", "Tech", "Chaff");
		ProjectileMissile missile = IncomingMissile(200f).GetComponent<ProjectileMissile>();
		Tap("Chaff", 0.02f);
		Assert.NotSame(lfo.transform, missile.targetTransform);
		Assert.StartsWith("chaff", missile.targetTransform.name);
		Host.Run(0.5f);
		Assert.Equal(5, System.Array.FindAll(Object.FindObjectsOfType(typeof(GameObject)), o => o.name.StartsWith("chaff")).Length);

		// A second Launch replaces lfo, target and weapons. The new LFO fitted with Invisible to
		// Hud has neither HUDLFOName nor TechNoHud.
		Launch(100f, "Terminus typeR808", "Tech", "Invisible to Hud");
		Assert.Null(lfo.GetComponent<HUDLFOName>());
		Assert.Null(lfo.GetComponentInChildren<TechNoHud>());
	}

	[Fact]
	public void TheSeventhSwellMarksTheGameSwellingAndItsBlastHitsOnceASecond()
	{
		Launch(100f, "Spearhead");
		GiveSpecialCharge();
		Tap("4", 0.02f);
		Tap("Fire2", 0.02f);
		// isSwelling is set at the press and stays set through the 7.5 seconds of the swell's four
		// hits. It clears within the following second, when the weapons are enabled again.
		Assert.True(GameSetup.isSwelling);
		int mark = Host.log.Count;
		Host.Run(3f);
		Assert.NotNull(Object.FindObjectOfType(typeof(SeventhSwell)));
		Host.Run(4.5f);
		Assert.Equal(4, Hits(mark).Count);
		Assert.True(GameSetup.isSwelling);
		Host.Run(1f);
		Assert.False(GameSetup.isSwelling);
		Assert.True(weapons.enabled);
	}

	[Fact]
	public void ARemoteCopyFitsItsOwnersWeaponsWithHisIdAndShowsFirePressedAgainSoonAfterARelease()
	{
		Play.Start("Ann", false);
		Host.Run(1f);
		GameObject copy = GameObject.Find("Target LFO");
		// The owner's loadout reaches the server after the copy has its model.
		copy.networkView.RPC("SetModelString", Network.player, "Terminus typeR808");
		Host.Run(0.5f);
		copy.networkView.RPC("SetWeapons", Network.player, "Laser", "Laser", "Laser", "", "", "");
		Host.Run(1f);
		LFOWeapons copyWeapons = copy.GetComponent<LFOWeapons>();
		Weapons[] fitted = { copyWeapons.leftScript, copyWeapons.rightScript, copyWeapons.handScript };
		Assert.All(fitted, weapon => Assert.Equal(2f, weapon.playerId));
		Assert.Equal(2f, copyWeapons.meleeScript.playerId);

		// Each fire state (on, off, then on again) goes to all three weapons, 0.2 seconds apart. A
		// second after the last state, all three still report net firing.
		foreach (bool fire in new bool[] { true, false, true })
		{
			foreach (string rpc in new string[] { "NetLeft", "NetRight", "NetHand" })
				copy.networkView.RPC(rpc, Network.player, fire);
			Host.Run(0.2f);
		}
		Host.Run(1f);
		Assert.All(fitted, weapon => Assert.True(weapon.IsNetFiring()));
	}
}
