using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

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
		Play.Start("Ann", false);
		Random.seed = 7;
		Host.Run(0.5f);
		target = GameObject.Find("Target LFO");
		Tap("Use", 0.1f);
		foreach (string step in steps)
		{
			Host.clicks.AddRange(step.Split('|'));
			Host.Run(0.1f);
		}
		Host.clicks.Add("Finished");
		Host.Run(6f);
		lfo = GameSetup.myLFO;
		weapons = lfo.GetComponent<LFOWeapons>();
		lfo.rigidbody.isKinematic = true;
		Host.Run(0.1f);
		Transform cam = GameSetup.currentPlayerCam;
		target.transform.position = cam.position + cam.forward * distance;
		Host.Run(0.1f);
	}

	static void Tap(string button, float hold)
	{
		Host.Press(button);
		Host.Run(hold);
		Host.Release(button);
		Host.Run(0.1f);
	}

	// The amounts of the hits this peer sent to the target's owner from log line `from` on.
	static List<float> Hits(int from)
	{
		List<float> hits = new List<float>();
		for (int i = from; i < Host.log.Count; i++)
			if (Host.log[i].StartsWith("RPC ApplyNetwork") && Host.log[i].EndsWith("-> player 2"))
			{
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
		Assert.Equal(new float[] { 4, 4, 4, 4, 4, 4, 4, 4 }, Hits(mark));
		Assert.Equal(80f, weapons.handScript.clip, 0);
	}
}
