/*
 * Drives the local player through several kinds of movement: on foot, on a refboard, spectating
 * and in a launched LFO, plus the gekko and its ramp. Positions, parents, control states and
 * damage are checked frame by frame through Host. StartOnFoot hosts and returns the spawned
 * player. Launch, Hold, FlyBackAndLand, Moved and ScrollOutAFewUnits are shared steps built on
 * Play's Start, Tap, Click and Hangar, which come in through the static import.
 */
using UnityEngine;
using Xunit;
using static Play;

public class VehicleTests
{
	static GameObject StartOnFoot()
	{
		Play.Start("Ann", false);
		Host.Run(0.3f);
		return GameObject.FindWithTag("MyPlayer");
	}

	[Fact]
	public void OnFootThePlayerWalksJumpsLandsHardIgnoresItsOwnHitsAndRespawns()
	{
		GameObject player = StartOnFoot();
		Vector3 start = player.transform.position;
		Host.axisValues["Pitch"] = 1f;
		// On foot Pitch is the forward axis, so half a second at full input must carry the player
		// more than 4 units along z.
		Host.Run(0.5f);
		Host.axisValues["Pitch"] = 0f;
		Assert.True(player.transform.position.z > start.z + 4f);
		Tap("Jump");
		Host.Run(0.2f);
		Assert.True(player.transform.position.y > start.y + 0.3f);
		Host.Run(1f);
		Assert.Equal(start.y, player.transform.position.y, 1);
		Assert.DoesNotContain("hit the ground", Host.log);

		Host.Run(3f);
		// The player is lifted 8 units before jumping so the fall is long enough to log a hard
		// landing, which the ordinary jump above does not.
		player.transform.position += Vector3.up * 8f;
		Host.Step();
		Tap("Jump");
		Host.Run(2f);
		Assert.Contains("hit the ground", Host.log);

		Vector3 here = player.transform.position;
		// Damage carrying the player's own identity is ignored, so he stays put. The same 150 from
		// identity 0.5 sends him to a lobby spawn.
		player.SendMessage("ApplyDamage", new Damage(150f, PlayerInfos.playerIdentity, 2));
		Assert.Equal(here, player.transform.position);
		player.SendMessage("ApplyDamage", new Damage(150f, 0.5f, 2));
		Assert.Contains(GameObject.FindGameObjectsWithTag("Lobbyspawn"), s => s.transform.position == player.transform.position);
	}

	[Fact]
	public void ARefboardCarriesItsRiderUpAndLetsGoOnLockAndUse()
	{
		GameObject player = StartOnFoot();
		Host.axisValues["Pitch"] = -1f;
		Host.Run(0.6f);
		Host.axisValues["Pitch"] = 0f;
		Tap("Escape");
		Click("Spawn\nrefboard");
		Tap("Escape");
		Host.Run(0.4f);
		PlayerRefboard board = (PlayerRefboard)Object.FindObjectOfType(typeof(PlayerRefboard));
		Tap("Use");
		Assert.True(board.IsAttached());
		Assert.Equal(board.transform, player.transform.parent);
		// Looking up stops at the camera's pitch limit instead of turning over.
		Hold("Mouse Y", 2f);
		Assert.True(board.GetComponentInChildren<RefboardCam>().transform.up.y > 0.9f);
		Host.Press("Jump");
		Host.Run(2f);
		Host.Release("Jump");
		Assert.True(board.transform.position.y > 5f);
		Host.Press("Lock");
		Tap("Use");
		Host.Release("Lock");
		Assert.False(board.IsAttached());
		Assert.Null(player.transform.parent);
		Assert.NotNull(player.rigidbody);
	}

	[Fact]
	public void AnUnriddenRefboardTouchingAStillPlayerIsDestroyedOutOfBounds()
	{
		StartOnFoot();
		Tap("Escape");
		Click("Spawn\nrefboard");
		Host.Run(0.4f);
		PlayerRefboard board = (PlayerRefboard)Object.FindObjectOfType(typeof(PlayerRefboard));
		Click("Spectate");
		// Spectating leaves the unridden board enabled, so its out-of-bounds handling still runs.
		Assert.True(board.enabled);
		PlayerInfos.OutOfBounds(true);
		Host.Run(0.1f);
		// Uses == null because Unity's overloaded equality reports a destroyed object as null
		// while the reference itself remains.
		Assert.True(board == null);
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception") && l.Contains("Refboard"));
	}

	[Fact]
	public void SpectatingFollowsAnLFOMovesFreelyAndStops()
	{
		GameObject player = StartOnFoot();
		Tap("Escape");
		Click("Spectate");
		SpectatorControl spectator = PlayerInfos.mySpectate;
		Assert.Contains("Stop spectating", Host.lastScreen);
		Tap("Escape");
		Transform[] targets = GameSetup.LFOTransforms();
		Assert.Contains(spectator.transform.parent, targets);
		// Fire2 toggles free movement. Once detached, half a second of pitch takes the spectator
		// more than 20 units, and a second Fire2 reattaches it to an LFO.
		Tap("Fire2");
		Vector3 start = spectator.transform.position;
		Host.axisValues["Pitch"] = 1f;
		Host.Run(0.5f);
		Host.axisValues["Pitch"] = 0f;
		Assert.Null(spectator.transform.parent);
		Assert.True(Vector3.Distance(start, spectator.transform.position) > 20f);
		Tap("Fire2");
		Assert.Contains(spectator.transform.parent, targets);
		Tap("Escape");
		Click("Stop spectating");
		Assert.True(spectator == null);
		Assert.True(player.GetComponent<PlayerMovement>().enabled);
	}

	[Fact]
	public void TheGekkoTakesDamageFromADamageMessageAndDies()
	{
		StartOnFoot();
		GameObject gekko = GameObject.Find("gekko");
		Vector3 start = gekko.transform.position;
		Host.Run(3f);
		// The gekko's patrol is timed: three seconds take it 120 units out, and three more bring
		// it back within 2 of its start.
		Assert.Equal(120f, Vector3.Distance(start, gekko.transform.position), 0);
		Host.Run(3f);
		Assert.True(Vector3.Distance(start, gekko.transform.position) < 2f);
		Assert.Equal(6000f, GameObject.Find("Gekko Go").transform.position.magnitude, 0);
		// SendMessageUpwards with DontRequireReceiver reaches a health holder on this object or a
		// parent. 500 damage leaving 1500 means the gekko held 2000, so the next 1500 kill it by
		// the following frame.
		gekko.SendMessageUpwards("ApplyDamage", new Damage(500f, 0.5f, 2), SendMessageOptions.DontRequireReceiver);
		Assert.Contains("Gekko health: 1500", Host.log);
		gekko.SendMessageUpwards("ApplyDamage", new Damage(1500f, 0.5f, 2), SendMessageOptions.DontRequireReceiver);
		Host.Step();
		Assert.True(gekko == null);
	}

	[Fact]
	public void UseInTheRampSwitchClosesAndOpensTheGekkoRampButNotWhileItMoves()
	{
		StartOnFoot();
		GekkoRamp ramp = GameObject.Find("Gekko Ramp").GetComponent<GekkoRamp>();
		Host.axisValues["Pitch"] = -1f;
		// 1.6 seconds walking backwards puts the player at the ramp switch, where Use acts.
		Host.Run(1.6f);
		Host.axisValues["Pitch"] = 0f;
		Tap("Use");
		// The first Use starts the ramp closing. A second Use while it moves is ignored, since
		// isOpening stays false and the ramp still ends at the main body.
		Assert.False(ramp.isOpening);
		Tap("Use");
		Assert.False(ramp.isOpening);
		Host.Run(1f);
		Assert.Equal(ramp.mainBody.position, ramp.ramp.position);
		Tap("Use");
		Host.Run(1f);
		Assert.True(ramp.isOpening);
		Assert.Equal(ramp.openPos.position, ramp.ramp.position);
	}

	// Hosts, picks the model in the hangar and lets the ramp launch it.
	static LFOController Launch(string model)
	{
		Hangar(model, "Finished");
		return GameSetup.myLFO.GetComponent<LFOController>();
	}

	static void Hold(string button, float seconds)
	{
		Host.Press(button);
		Host.Run(seconds);
		Host.Release(button);
	}

	// Once input is back after the launch: fly, turn back over the ground, drop into car mode.
	static void FlyBackAndLand()
	{
		Tap("CarMode");
		Hold("Yaw", 1.95f);
		Host.Run(2.5f);
		Tap("CarMode");
		Host.Run(4f);
	}

	static float Moved(Transform t, float seconds)
	{
		Vector3 start = t.position;
		Host.Run(seconds);
		return Vector3.Distance(start, t.position);
	}

	[Fact]
	public void CarModeAndSprintSwitchTheLaunchedLFOBetweenFlightCarAndWalkAndEachMovesIt()
	{
		LFOController lfo = Launch("Terminus typeR808");
		// Right after launch CarMode gives state 2. Tapped again four seconds later it gives state
		// 3, the flight state in which 1.95 seconds of yaw then carry the LFO more than 50 units.
		Tap("CarMode");
		Assert.Equal(2, lfo.ControlState());
		Host.Run(4f);
		Tap("CarMode");
		Assert.Equal(3, lfo.ControlState());
		Hold("Yaw", 1.95f);
		Assert.True(Moved(lfo.transform, 2.5f) > 50f);
		Tap("CarMode");
		Assert.Equal(2, lfo.ControlState());
		Host.Run(4f);
		Host.axisValues["Pitch"] = 1f;
		Assert.True(Moved(lfo.transform, 1f) > 10f);
		Assert.InRange(lfo.transform.position.y, 0f, 1f);
		Host.axisValues["Pitch"] = 0f;
		Quaternion heading = lfo.transform.rotation;
		// CarMode with Sprint held switches to walking, state 1. The same chord while walking
		// returns the LFO to state 3.
		Host.Press("Sprint");
		Tap("CarMode");
		Host.Release("Sprint");
		Assert.Equal(1, lfo.ControlState());
		// Standing, the walker keeps the heading it came with.
		Host.Run(0.5f);
		Assert.True(Quaternion.Angle(heading, lfo.transform.rotation) < 1f);
		Host.axisValues["Pitch"] = 1f;
		Assert.True(Moved(lfo.transform, 1f) > 10f);
		Host.axisValues["Pitch"] = 0f;
		Host.Press("Sprint");
		Tap("CarMode");
		Host.Release("Sprint");
		Assert.Equal(3, lfo.ControlState());
		Assert.True(Moved(lfo.transform, 1f) > 10f);
	}

	[Fact]
	public void TheLFOCameraOrbitsWithTheMouseZoomsWithTheWheelAndPullsBackWithSpeed()
	{
		LFOController lfo = Launch("Terminus typeR808");
		Host.Run(6f);
		LFOCam cam = lfo.camScript;
		float x = cam.x;
		Hold("Mouse X", 0.5f);
		Assert.True(cam.x > x + 90f);
		float distance = cam.distance;
		Hold("Mouse ScrollWheel", 0.1f);
		Host.Run(0.5f);
		Assert.True(cam.distance < distance - 5);
		float pulled = cam.speedDist;
		Hold("Sprint", 0.5f);
		Assert.True(cam.speedDist > pulled + 1f);
		Host.Run(2f);
		ScrollOutAFewUnits(cam);
	}

	// One small turn of the wheel (3 units out); the camera gets there.
	static void ScrollOutAFewUnits(LFOCam cam)
	{
		float distance = cam.distance;
		// Negative wheel input zooms out. One frame at -0.3 adds 3 to the distance once three
		// seconds let it settle, and the check is to whole units.
		Host.axisValues["Mouse ScrollWheel"] = -0.3f;
		Host.Step();
		Host.axisValues["Mouse ScrollWheel"] = 0f;
		Host.Run(3f);
		Assert.Equal(distance + 3f, cam.distance, 0);
	}

	[Fact]
	public void TheLFOIgnoresHitsWhileLaunchingFromItselfAndFromTeamMatesAndBurnsAtZero()
	{
		LFOController lfo = Launch("Terminus typeR808");
		Damage enemy = new Damage(30f, 0.5f, 2, 0, lfo.transform.position + Vector3.forward);
		// This hit lands during the launch and is ignored. After launch, the own-identity hit and
		// the team-mate hit (sent with team damage off) are ignored too, so integrity is still
		// 100. The same enemy hit sent later then takes 30, leaving 70 both on the LFO and in the
		// player's health.
		lfo.SendMessage("ApplyDamage", enemy);
		Host.Run(6f);
		lfo.SendMessage("ApplyDamage", new Damage(30f, PlayerInfos.playerIdentity, 2));
		GameModeManager.teamDamage = false;
		lfo.SendMessage("ApplyDamage", new Damage(30f, 0.5f, PlayerInfos.playerTeam));
		GameModeManager.teamDamage = true;
		Assert.Equal(100f, lfo.integrity);
		lfo.SendMessage("ApplyDamage", enemy);
		Assert.Equal(70f, lfo.integrity);
		Assert.Equal(70, PlayerInfos.currentHealth);
		lfo.SendMessage("ApplyDamage", 5);
		Assert.Contains("recieved damage for 5", Host.log);

		Transform model = lfo.veh;
		// 80 more drops integrity below zero. A death camera appears, the model and controller are
		// gone 1.6 seconds later, and four seconds after that the camera is gone and walking is
		// re-enabled.
		lfo.SendMessage("ApplyDamage", new Damage(80f, 0.5f, 2, -7, lfo.transform.position));
		Assert.NotNull(Object.FindObjectOfType(typeof(DeathCam)));
		Host.Run(1.6f);
		Assert.True(model == null && lfo == null);
		Host.Run(4f);
		Assert.Null(Object.FindObjectOfType(typeof(DeathCam)));
		Assert.True(GameObject.FindWithTag("MyPlayer").GetComponent<PlayerMovement>().enabled);
	}

	[Fact]
	public void TheSpearheadStaysInFlightOnCarModeAndStrafesOnAPress()
	{
		LFOController lfo = Launch("Spearhead");
		Host.Run(6f);
		Tap("CarMode");
		Assert.Equal(3, lfo.ControlState());
		// For the Spearhead in flight, a tap of Yaw strafes: velocity along its right axis becomes
		// 50.
		Tap("Yaw");
		Assert.Equal(50f, Vector3.Dot(lfo.rigidbody.velocity, lfo.transform.right), 0);
		Assert.True(Moved(lfo.transform, 1f) > 30f);
		ScrollOutAFewUnits(lfo.camScript);

		// Off the trail pitch and yaw take the same gain (25 times the on-trail yaw and pitch).
		Host.Press("Crouch");
		Host.Run(1f);
		Host.Press("Pitch");
		Host.Run(0.04f);
		Host.Release("Pitch");
		// The angular velocity is read in the LFO's local frame, so x is the pitch rate and y the
		// yaw rate. Equal 0.04-second presses must give rates that match to one decimal.
		float pitched = lfo.transform.InverseTransformDirection(lfo.rigidbody.angularVelocity).x;
		Host.Run(1f);
		Host.Press("Yaw");
		Host.Run(0.04f);
		Host.Release("Yaw");
		float yawed = lfo.transform.InverseTransformDirection(lfo.rigidbody.angularVelocity).y;
		Host.Release("Crouch");
		Assert.True(yawed > 1f, "yawed " + yawed + " pitched " + pitched);
		Assert.Equal(yawed, pitched, 1);
	}

	[Fact]
	public void ThePilotExitsTheLFOAndReentersItWithUse()
	{
		Start("Ann", false);
		// Shadows on before the pilot's first frame (at 0, the default, he has none).
		PlayerPrefs.SetInt("shadowQuality", 3);
		OpenHangar("Terminus typeR808", "Finished");
		LFOController lfo = GameSetup.myLFO.GetComponent<LFOController>();
		Host.Run(4f);
		FlyBackAndLand();
		Host.Run(2f);
		Transform player = GameObject.FindWithTag("MyPlayer").transform;
		CharacterShadow shadow = null;
		foreach (CharacterShadow s in GameObject.Find("Sun").GetComponentsInChildren<CharacterShadow>())
			if (s.target.transform.IsChildOf(player)) shadow = s;
		Assert.False(shadow.enabled);
		Tap("Use");
		Assert.Equal(lfo.transform, player.parent);
		Tap("Escape");
		Click("Exit LFO");
		Assert.Null(player.parent);
		Assert.False(lfo.enabled);
		// The shadow is on only while the pilot is out of the LFO. Re-entering with Use switches
		// it off again and re-enables the LFO in state 2.
		Assert.True(shadow.enabled);
		Tap("Use");
		Assert.Equal(lfo.transform, player.parent);
		Assert.False(shadow.enabled);
		Assert.True(lfo.enabled);
		Assert.Equal(2, lfo.ControlState());
	}

	// Sprint held on an empty tank gives no thrust: the flight is that of no sprint at all.
	[Fact]
	public void SprintOnAnEmptyBoostTankNeitherPushesNorHolds()
	{
		float[] speeds = new float[2];
		for (int run = 0; run < 2; run++)
		{
			LFOController lfo = Launch("Terminus typeR808");
			Host.Run(6f);
			// Drained: a tank run dry stops just below zero.
			lfo.GetComponent<LFORefboard>().availableBoost = -1f;
			if (run == 1) Host.Press("Sprint");
			Host.Run(2f);
			Host.Release("Sprint");
			speeds[run] = Vector3.Dot(lfo.rigidbody.velocity, lfo.transform.forward);
		}
		Assert.Equal(speeds[0], speeds[1], 2);
	}

	// A remote rider's board pose follows his state, not the local player's sprint.
	[Fact]
	public void ARemoteRiderIdlesWhileTheLocalPlayerSprints()
	{
		Play.Start("Bob", true);
		Host.Run(0.2f);
		GameObject ann = ((Transform)Object.Instantiate(Level.playerPrefab, new Vector3(5, 1, 5), Quaternion.identity)).gameObject;
		Host.Step();
		// The local Sprint press must not reach the other player's model animation, which keeps
		// fly_idle and never starts fly_boost.
		ann.networkView.RPC("AnimationPlayerStates", Network.player, (int)vehicle.open, Vector3.zero);
		Host.Press("Sprint");
		Host.Run(0.5f);
		Animation anim = ann.transform.Find("model").animation;
		Assert.True(anim.IsPlaying("fly_idle"));
		Assert.False(anim.IsPlaying("fly_boost"));
	}

	// The tunnelling check of a fast player: a trigger on the way does not blind it to a wall
	// behind. It also starts on an object without a rigidbody.
	[Fact]
	public void TheTunnellingCheckSeesAWallBehindATriggerAndStartsWithoutARigidbody()
	{
		GameObject player = StartOnFoot();
		Vector3 start = player.transform.position;
		Box("Trigger", start + new Vector3(0, 0, 3), new Vector3(4, 4, 0.2f)).isTrigger = true;
		Box("Wall", start + new Vector3(0, 0, 8), new Vector3(4, 4, 0.1f));
		// At 600 per second along z the player would cross the 8 units to the wall within one
		// physics step, passing the trigger at 3 on the way. Stopping short of 8 shows that the
		// wall was still seen.
		player.rigidbody.velocity = new Vector3(0, 0, 600);
		Host.Run(0.2f);
		Assert.True(player.transform.position.z < start.z + 8f);

		GameObject crate = Box("Crate", start + new Vector3(0, 0, -6), Vector3.one).gameObject;
		crate.AddComponent<DontGoThroughThings>();
		Host.Step();
		Assert.DoesNotContain(Host.log, l => l.Contains("DontGoThroughThings"));
	}

	static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}
}
