/*
 * Tests in-game hazards by starting a fresh game through Play or its Launch helper, advancing
 * simulated time with Host.Run and Host.Step, and checking scene objects, Host.log and the text in
 * Host.lastScreen. The hazards covered are flocks, click explosions and burn holes, water and
 * out-of-bounds zones, Coralian rain, and the HUD, crash and void damage of a launched LFO. The
 * last test sets up an antibody that chases the LFO, then has the pilot lock on and shoot it down.
 * Input is driven by writing Host.axisValues and pressing or releasing named keys between steps.
 */
using UnityEngine;
using Xunit;

public class HazardTests
{
	[Fact]
	public void TheFlocksBoidsFollowTheirControllerAndTheWatcherFacesTheirCentre()
	{
		Play.Start("Ann", false);
		GameObject flock = GameObject.Find("Flock");
		ab controller = flock.GetComponent<ab>();
		// Three seconds let the flock spawn and settle before its boids are counted and measured.
		Host.Run(3f);
		BoidFlocking[] boids = flock.GetComponentsInChildren<BoidFlocking>();
		Assert.Equal(controller.flockSize, boids.Length);
		// flockCenter is local to the flock, so TransformPoint turns it into the world point that
		// must lie within 5 units of the flock's origin.
		Vector3 centre = flock.transform.TransformPoint(controller.flockCenter);
		Assert.True(Vector3.Distance(centre, flock.transform.position) < 5f);
		foreach (BoidFlocking boid in boids)
		{
			// Each boid's speed must sit between the controller's limits, with 0.01 of slack at
			// both ends for float rounding.
			Assert.InRange(boid.rigidbody.velocity.magnitude, controller.minVelocity - 0.01f, controller.maxVelocity + 0.01f);
			Assert.True(Vector3.Distance(boid.transform.position, centre) < 10f);
		}
		// Alone, with no other player to chase, the flock keeps flocking.
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
		Transform watcher = GameObject.Find("Flock Watcher").transform;
		// Here the centre is taken as flockCenter plus the flock's position, and the watcher's
		// forward must point at it to within 1 degree.
		Assert.True(Vector3.Angle(watcher.forward, controller.flockCenter + flock.transform.position - watcher.position) < 1f);
	}

	[Fact]
	public void AClickSetsOffAnExplosionWhoseTurtlesBurstAndClearAwayAndABurnHoleGrows()
	{
		Play.Start("Ann", false);
		Host.Run(1f);
		// The ray is read before the press, so it comes from the same mouse position the click
		// uses.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Host.Press("Mouse0");
		Host.Run(0.1f);
		ExplosionManager exp = (ExplosionManager)Object.FindObjectOfType(typeof(ExplosionManager));
		Assert.NotNull(exp);
		// It goes off 7 units out from the camera along the click's ray.
		Assert.True(Vector3.Distance(ray.origin + ray.direction * 7f, exp.transform.position) < 0.1f);
		int turtles = 0;
		// Turtles appear and vanish during these 150 frames, so the test keeps the largest count
		// seen rather than the final one, and that peak must be 10.
		for (int i = 0; i < 150; i++)
		{
			Host.Step();
			turtles = System.Math.Max(turtles, Object.FindObjectsOfType(typeof(TurtleManager)).Length);
		}
		Assert.Equal(10, turtles);
		Assert.True(exp.particleEmitter.particleCount > 500);
		Assert.False(exp.GetComponentInChildren<dc>());
		// Four seconds later the explosion object has been destroyed, so its Unity bool check is
		// false, and no TurtleManager remains.
		Host.Run(4f);
		Assert.False(exp);
		Assert.Empty(Object.FindObjectsOfType(typeof(TurtleManager)));

		// The burn hole prefab is reached through the store's first entry: that entry's
		// LFOActivator names the LFO prefab, whose LFOController holds burnHole.
		LFOActivator preview = ((LFOStore)Object.FindObjectOfType(typeof(LFOStore))).lfoList[0].pref.GetComponent<LFOActivator>();
		BurnHole burn = ((GameObject)Object.Instantiate(preview.lfoPrefab.GetComponent<LFOController>().burnHole)).GetComponent<BurnHole>();
		Host.Run(0.1f);
		Assert.NotNull(Object.FindObjectOfType(typeof(dc)));
		// At 1.6 s after spawning, the hole's scale must be exactly (0.75, 0.75, 1), and the dc
		// object found at 0.1 s must be gone.
		Host.Run(1.5f);
		Assert.Equal(new Vector3(0.75f, 0.75f, 1f), burn.transform.localScale);
		Assert.Null(Object.FindObjectOfType(typeof(dc)));
	}

	[Fact]
	public void WaterDrownsAWalkerAndLeavingTheZonesPutsHimOutOfBounds()
	{
		Play.Start("Ann", false);
		GameObject player = GameObject.FindWithTag("MyPlayer");
		// Both axes at -1 with sprint held drive the walker toward negative x, and Mathf.Min keeps
		// the furthest x he reaches, starting from 0.
		Host.axisValues["Pitch"] = -1f;
		Host.axisValues["Steer"] = -1f;
		Host.Press("Sprint");
		float furthest = 0f;
		for (int i = 0; i < 500; i++)
		{
			Host.Step();
			furthest = Mathf.Min(furthest, player.transform.position.x);
		}
		// He must get between -108 and -98, yet end the 500 frames beyond -90, with a Splash clone
		// present in the scene.
		Assert.InRange(furthest, -108f, -98f);
		Assert.True(player.transform.position.x > -90f);
		Assert.Contains(Object.FindObjectsOfType(typeof(ParticleEmitter)), e => ((ParticleEmitter)e).name == "Splash(Clone)");

		Host.axisValues.Clear();
		// With the axes cleared he stands still, and z 1530 lies outside the zones, so 1.2 s later
		// he is out of bounds and within 1 unit of a Lobbyspawn point.
		player.transform.position = new Vector3(0f, 1f, 1530f);
		Host.Run(1.2f);
		Assert.True(PlayerInfos.OutOfBounds());
		Assert.Contains(GameObject.FindGameObjectsWithTag("Lobbyspawn"), s => Vector3.Distance(s.transform.position, player.transform.position) < 1f);
	}

	[Fact]
	public void CoralianRainGrowsAndFiresAllItsVolleysBeforeItGoes()
	{
		Play.Start("Ann", false);
		GameObject rain = (GameObject)Object.Instantiate(Level.coralianRainPrefab, new Vector3(0f, 100f, 0f), Quaternion.identity);
		Host.Run(0.26f);
		// At 0.26 s the x scale must be between 1.4 and 1.6, by 1.46 s there must be ten
		// ProjectileRainBeam objects, and by 1.56 s the rain must be destroyed.
		Assert.InRange(rain.transform.localScale.x, 1.4f, 1.6f);
		Host.Run(1.2f);
		Assert.Equal(10, Object.FindObjectsOfType(typeof(ProjectileRainBeam)).Length);
		Host.Run(0.1f);
		Assert.False(rain);
	}

	// Launches an LFO fitted with a missile and an autocannon.
	static GameObject Launch()
	{
		return Play.Launch("Terminus typeR808", "Weapons", "Missile", "Autocannon");
	}

	[Fact]
	public void TheHudOfALaunchedLFOShowsItsGaugesAndWarnings()
	{
		GameObject lfo = Launch();
		// Gauges, weapon names, and the target LFOs' name tags and radar blips.
		foreach (string text in new[] { "Integrity", "100", "Missile", "Blade", "Bob", "pilot", "radar: LFO" })
			Assert.Contains(text, Host.lastScreen);
		// The placeholder name must not appear, which means every target LFO's tag shows a real
		// name.
		Assert.DoesNotContain("Bugged NetworkLFOInfo Name", Host.lastScreen);
		Assert.Contains(Host.lastScreen, t => t.StartsWith("Altitude: ") && t.EndsWith(" m"));
		Assert.Contains(Host.lastScreen, t => t.EndsWith(" m/s"));
		Assert.DoesNotContain("Missiles Incoming", Host.lastScreen);
		// Sending BeenLocked to the LFO must make the HUD show the incoming-missiles warning on
		// the very next frame.
		lfo.SendMessage("BeenLocked");
		Host.Step();
		Assert.Contains("Missiles Incoming", Host.lastScreen);
		// Moved to z 1100, the LFO must show the trapar warning within 1.2 s, whereas z 1600 in
		// the next test is fatal.
		lfo.transform.position = new Vector3(0f, 50f, 1100f);
		Host.Run(1.2f);
		Assert.Contains("Dangerous Trapar Levels", Host.lastScreen);
	}

	[Fact]
	public void AnLFOIsHurtByCrashesAndVoidsAndDiesOutOfBounds()
	{
		GameObject lfo = Launch();
		LFOController controller = lfo.GetComponent<LFOController>();
		Transform indicator = controller.dIndicator.transform;
		lfo.transform.position = new Vector3(0f, 10f, 0f);
		// Dropped from 10 m at 170 m/s, the LFO crashes. The loop steps until integrity leaves
		// 100, capped at 500 frames, and that single hit must leave integrity between 20 and 99.
		lfo.rigidbody.velocity = new Vector3(0f, -170f, 0f);
		for (int i = 0; i < 500 && controller.integrity == 100f; i++) Host.Step();
		// One hit: the indicator swings all the way toward the ground it hit.
		Quaternion towardHit = Quaternion.LookRotation(GameObject.Find("Ground").transform.position - indicator.position);
		Assert.InRange(controller.integrity, 20f, 99f);
		Host.Run(0.5f);
		Assert.True(Quaternion.Angle(indicator.rotation, towardHit) < 1f);
		float before = controller.integrity;
		// A void from the flower antibody's prefab is spawned on the LFO, and 0.2 s inside it must
		// lower integrity again.
		GameObject hole = (GameObject)Object.Instantiate(((GameObject)Resources.Load("AntiBodies/flower")).GetComponent<AntiBody>().voidObj, lfo.transform.position, Quaternion.identity);
		Host.Run(0.2f);
		Assert.True(controller.integrity < before);
		Object.Destroy(hole);
		// At z 1600 the LFO is out of bounds, so within 1.2 s the pilot's death is shown and he no
		// longer counts as in an LFO.
		lfo.transform.position = new Vector3(0f, 50f, 1600f);
		Host.Run(1.2f);
		Assert.Contains("Ann died", Host.lastScreen);
		Assert.False(PlayerInfos.IsLFO());
	}

	[Fact]
	public void AnAntibodyChasesTheLFOVoidsItAndDiesToItsMissilesWithTheKillInTheChat()
	{
		GameObject lfo = Launch();
		// Draws that send the antibody after our LFO, not one of the target LFOs.
		Random.seed = 5;
		// Kinematic and with zero velocity, the LFO holds still while the antibody closes in.
		lfo.rigidbody.isKinematic = true;
		lfo.rigidbody.velocity = Vector3.zero;
		LFOController controller = lfo.GetComponent<LFOController>();
		AntiBodyGod god = (AntiBodyGod)Object.FindObjectOfType(typeof(AntiBodyGod));
		god.SpawnRandom();
		AntiBody body = (AntiBody)Object.FindObjectOfType(typeof(AntiBody));
		// One spawn adds exactly one entry to the god's list and puts the body's transform in
		// CorTransforms.
		Assert.Equal(1, god.bodies.length);
		Assert.Contains(body.transform, GameSetup.CorTransforms());
		Host.Step();
		Assert.Same(lfo.transform, body.target);
		// The loop allows up to 1500 frames for the first damage; after it, the body must be
		// within 30 units and a ProjectileVoid must exist.
		for (int i = 0; i < 1500 && controller.integrity == 100f; i++) Host.Step();
		Assert.True(controller.integrity < 100f);
		Assert.True(Vector3.Distance(body.transform.position, lfo.transform.position) < 30f);
		Assert.NotNull(Object.FindObjectOfType(typeof(ProjectileVoid)));

		// Turned right, away from what else is on the line of sight, the pilot locks on its next run
		// at the LFO and fires missile salvos.
		Host.axisValues["Mouse X"] = 1f;
		Host.Run(0.36f);
		Host.axisValues["Mouse X"] = 0.0001f;
		Transform cam = GameSetup.currentPlayerCam;
		// The body is placed 400 units along the camera's view and faced at the LFO. Lock is then
		// pressed and Fire2 held for 5 s, after which the kill must show in chat and every body
		// record must be gone.
		body.transform.position = cam.position + cam.forward * 400f;
		body.transform.LookAt(lfo.transform);
		Host.Press("Lock");
		Host.Step();
		Host.Press("Fire2");
		Host.Run(5f);
		Assert.Contains("Ann destroyed Antibody Coralian", Host.lastScreen);
		Assert.Equal(0, god.bodies.length);
		Assert.Empty(GameSetup.CorTransforms());
		Assert.False(body);
	}
}
