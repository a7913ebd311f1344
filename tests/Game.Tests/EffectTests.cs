/*
 * Drives the game end to end through the Play and Host helpers and checks what players see, hear
 * and send: scene props, a dedicated-server start, music fades, clouds, water, mesh cleaving,
 * screenshots, serialization and GUI helpers, player and LFO animation, shadows, remote copies,
 * and board trails and effects. Each test begins with Play.Start, or with SpawnLFO, which goes
 * through the hangar with Hangar. It then alternates Host.Run and Host.Step with input
 * (Host.Press, Release, Tap, clicks, sliders, axis values and console commands). It checks object
 * state and the RPC lines gathered in Host.log. The dedicated-server and line-drawing tests set
 * back by hand the statics and files they change.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class EffectTests
{
	/// <summary>
	/// Expects the object to exist: nothing guards the result of GameObject.Find before
	/// GetComponent is called on it.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// All checks share one session of 0.5, then 1.6, then 1 of run time, and most expected ranges
	/// depend on the time passed so far, so moving a Host.Run call shifts what they must allow.
	/// </summary>
	[Fact]
	public void ScenePropsMoveSpinAnimateFollowAndHide()
	{
		Play.Start("Ann", false);
		Transform blade = GameObject.Find("Blade").transform, drift = GameObject.Find("Drifting Lamp").transform;
		Vector3 driftStart = drift.position;
		Transform dome = GameObject.Find("Sky Dome").transform;
		// Set before any Host.Run, so every frame the test runs already sees the offset.
		dome.GetComponent<CopyPlayerPos>().offset = new Vector3(1, 2, 3);
		Host.Run(0.5f);
		Transform tree = GameObject.Find("Billboard Tree").transform;
		Assert.Equal(4, tree.childCount);
		// Assert.Equal on a Vector3 goes through Equals, which compares components exactly rather
		// than with the 1e-5 tolerance of ==, so this position must come out exactly (45, 0, -40).
		Assert.Equal(new Vector3(45, 0, -40), tree.GetChild(1).position);
		Assert.InRange(tree.GetChild(2).localScale.x, 2f, 4f);
		// The lamp must have moved, but by less than 1.8 within the first 0.5.
		Assert.InRange(Vector3.Distance(driftStart, drift.position), 0.001f, 1.8f);
		Host.Run(1.6f);
		// Assert.False on a GameObject uses Object's bool conversion, which is false for the null
		// GameObject.Find gives when nothing by that name is left.
		Assert.False(GameObject.Find("Far Rock"));
		Assert.False(GameObject.Find("Melee Sheen"));
		// Vector2 has no Equals override, so the struct's two floats are compared field by field
		// and must be exactly 0.25 and 0.75.
		Assert.Equal(new Vector2(0.25f, 0.75f), Find<AnimatedTextureExtendedUV>("Sign").offset);
		Assert.NotNull(Find<Renderer>("Poster").material.mainTexture);
		Assert.InRange(blade.position.y, -10.01f, -9.5f);
		// The offset shifts the axes copied from the camera; the one not copied stays put.
		Assert.Equal(GameSetup.currentPlayerCam.position.x + 1, dome.position.x);
		Assert.Equal(0f, dome.position.y);
		Assert.InRange(GameObject.Find("Flyby").transform.position.z, -146f, -145.5f);
		// Vector3 prints with one decimal, so a location such as (0.0, 60.0, -145.8) matches this
		// prefix, in line with the flyby's z range checked above.
		Assert.Contains(Host.log, l => l.StartsWith("RPC UpdateLocation((0.0, 60.0, -14"));
		// Transform.Find walks the slash path one level at a time, so hip/spine is the spine child
		// of the hip child of Body Rig.
		Assert.Equal(GameObject.Find("Body Rig").transform.Find("hip/spine"), GameObject.Find("Suit Rig").GetComponent<SkinChild>().bones[1].parent);
		Assert.InRange(GameObject.Find("Pushed Crate").transform.position.z, -41f, -31f);
		// The crate on the moving platform takes on its velocity once, and is not flung away.
		Assert.Equal(1f, GameObject.Find("Platform Crate").rigidbody.velocity.x);
		Transform buoy = GameObject.Find("Buoy").transform;
		// The tilt is measured before Upright is pressed; one second later the buoy must stand at
		// least 5 degrees straighter.
		float tilt = Vector3.Angle(buoy.up, Vector3.up);
		Host.Press("Upright");
		Host.Run(1f);
		Assert.True(Vector3.Angle(buoy.up, Vector3.up) < tilt - 5f);
	}

	[Fact]
	public void ADedicatedServerWithNoPlayerRunsItsSceneryAndSkyDomeWithoutErrors()
	{
		// dedicated.txt in the working folder makes the host a dedicated server: no player spawns.
		File.WriteAllText("dedicated.txt", "");
		try
		{
			Play.Start("Ann", false);
			// The file goes as soon as Play.Start returns, and again in finally in case Start
			// throws; File.Delete of a missing file does not throw.
			File.Delete("dedicated.txt");
			// No object tagged MyPlayer may exist on a dedicated start.
			Assert.False(GameObject.FindWithTag("MyPlayer"));
			Host.Run(2.5f);
			Assert.True(GameObject.Find("Far Rock"));
			// Any logged line containing Exception fails the test, including errors that are
			// caught and logged.
			Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
		}
		finally
		{
			File.Delete("dedicated.txt");
			// These statics outlive the test in the same process, so they are set back to their
			// normal values by hand.
			GameSetup.isDedicated = false;
			AudioListener.volume = 1f;
		}
	}

	/// <summary>
	/// Types a command into the scene's DebugConsole as if Enter were pressed; without a console
	/// FindObjectOfType gives null and the call fails with a null reference.
	/// </summary>
	static void Console(string command)
	{
		((DebugConsole)Object.FindObjectOfType(typeof(DebugConsole))).HitEnter(command);
	}

	[Fact]
	public void MusicFadesInToTheSliderVolumeAndFadesOutOnStop()
	{
		Play.Start("Ann", false);
		AudioSource source = ambience.thisScript.audio;
		// Escape, a step and a click on Volume reach the volume slider, whose value the first
		// entry of Host.sliders then supplies.
		Host.Press("Escape");
		Host.Step();
		Host.clicks.Add("Volume");
		Host.Run(0.1f);
		Host.sliders[0] = 1f;
		Console("music");
		Assert.True(source.isPlaying);
		Assert.Contains(Host.log, l => l.StartsWith("RPC NetLotsOfKills("));
		Host.Run(1f);
		// A fade-in: about a quarter of the way after 1, and exactly 0.5 after 2.5 in all, so the
		// slider at 1 leads to a music volume of 0.5.
		Assert.InRange(source.volume, 0.2f, 0.3f);
		Host.Run(1.5f);
		Assert.Equal(0.5f, source.volume);
		Console("stop music");
		Assert.Contains("RPC NetStopMusic() -> Others", Host.log);
		// Stop and PlayDramatic each send their RPC to Others; the source still plays 1 later but
		// must have stopped 2.2 after PlayDramatic.
		ambience.thisScript.PlayDramatic();
		Assert.Contains("RPC NetDramatic() -> Others", Host.log);
		Host.Run(1f);
		Assert.True(source.isPlaying);
		Host.Run(1.2f);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void CloudsTintByHeightAndFollowTheConsolesQualityAndVolumeMode()
	{
		Play.Start("Ann", false);
		Host.Step();
		ParticleEmitter bank = GameObject.Find("Cloud 0").particleEmitter;
		// One frame is enough for bank 0 to hold 40 to 60 particles, each with blue 0.72 to three
		// decimals.
		Assert.InRange(bank.particleCount, 40, 60);
		Assert.All(bank.particles, p => Assert.Equal(0.72f, p.color.b, 3));
		Assert.Equal(ParticleRenderMode.SortedBillboard, bank.GetComponent<ParticleRenderer>().particleRenderMode);
		// cloudQuality is written before the console command so that the command can read it; with
		// quality 0 and the factor 0.5, minEmission must be 20, minSize 24.615 and the render mode
		// plain Billboard.
		PlayerPrefs.SetInt("cloudQuality", 0);
		Console("cloud 0.5");
		Assert.Equal(20f, bank.minEmission);
		Assert.Equal(24.615f, bank.minSize, 3);
		Assert.InRange(bank.particleCount, 20, 30);
		Assert.Equal(ParticleRenderMode.Billboard, bank.GetComponent<ParticleRenderer>().particleRenderMode);
		Host.Step();
		Console("volume clouds false");
		// With volume clouds off, the first particle's energy must be 100000.
		Assert.Equal(100000f, bank.particles[0].energy);
	}

	[Fact]
	public void WaterAnimatesItsNormalMapOnlyWithTheAnimatedWaterSetting()
	{
		Play.Start("Ann", false);
		Host.Step();
		GameObject still = GameObject.Find("Water Surface 0");
		// At the default setting surface 0 keeps its waterAnimation disabled even after 12 more of
		// run time.
		Assert.False(still.GetComponent<waterAnimation>().enabled);
		Host.Run(12f);
		// The PlayerPrefs value is set before the water command, which swaps in surface 1 and
		// deactivates surface 0.
		PlayerPrefs.SetInt("animatedWater", 1);
		Console("water 1");
		Assert.False(still.activeSelf);
		GameObject water = GameObject.Find("Water Surface 1");
		Texture[] frames = water.GetComponent<waterAnimation>().bumpAnims;
		// Counted from the command, the bump map must be frame 1 after 1.5, frame 2 after 3.5,
		// frame 3 after 5.5 and frame 0 again after 6.5. Reading renderer.material copies the
		// material on first read, but the copy holds the same texture objects, so Assert.Same
		// still holds.
		Host.Run(1.5f);
		Assert.True(water.GetComponent<waterAnimation>().enabled);
		Assert.Same(frames[1], water.renderer.material.GetTexture("_BumpMap"));
		Host.Run(2f);
		Assert.Same(frames[2], water.renderer.material.GetTexture("_BumpMap"));
		Host.Run(2f);
		Assert.Same(frames[3], water.renderer.material.GetTexture("_BumpMap"));
		Host.Run(1f);
		Assert.Same(frames[0], water.renderer.material.GetTexture("_BumpMap"));
	}

	[Fact]
	public void ToolsCleaveMeshesRecordFramesSerializeAndDraw()
	{
		Play.Start("Ann", false);
		GameObject crate = new GameObject("Crate");
		Mesh mesh = crate.AddComponent<MeshFilter>().mesh;
		// Four rows of two vertices at y -2, -1, 1 and 2, joined by six triangles (18 indices),
		// two per band between rows.
		mesh.vertices = new Vector3[] { new Vector3(-1, -2, 0), new Vector3(1, -2, 0), new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(-1, 2, 0), new Vector3(1, 2, 0) };
		mesh.uv = new Vector2[8];
		mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3, 2, 4, 3, 3, 4, 5, 4, 6, 5, 5, 6, 7 };
		// Turned on its side: the cuts still run across the crate's own up axis.
		crate.transform.rotation = Quaternion.Euler(0, 0, 90);
		CleaveMesh cleaver = crate.AddComponent<CleaveMesh>();
		// A hole in this plain mesh (no bone weights) keeps the vertices outside it.
		cleaver.CleaveHole();
		// The hole drops the two inner rows (y -1 and 1) and keeps the four corners in their
		// order; the result is read from the clone named Crate(Clone).
		Assert.Equal(new Vector3[] { new Vector3(-1, -2, 0), new Vector3(1, -2, 0), new Vector3(-1, 2, 0), new Vector3(1, 2, 0) }, GameObject.Find("Crate(Clone)").GetComponent<MeshFilter>().sharedMesh.vertices);
		cleaver.makeRigidbody = true;
		cleaver.Split();
		// After Split, halfA must hold 2 triangles (6 indices) and halfB 7 vertices.
		Assert.Equal(6, cleaver.halfA.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
		Assert.Equal(7, cleaver.halfB.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		// Cleave and 0.06 of run time must destroy the original crate, so Assert.False sees it as
		// false.
		cleaver.Cleave();
		Host.Run(0.06f);
		Assert.False(crate);
		Assert.All(cleaver.halfA.GetComponent<MeshFilter>().sharedMesh.vertices, v => Assert.True(v.y > 0));
		// Each half must have 4 vertices, a convex MeshCollider and a Rigidbody, with
		// makeRigidbody set before the cuts.
		foreach (GameObject half in new GameObject[] { cleaver.halfA, cleaver.halfB })
		{
			Assert.Equal(4, half.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
			Assert.True(half.GetComponent<MeshCollider>().convex);
			Assert.NotNull(half.rigidbody);
		}
		// The source mesh object must still hold all 8 vertices after the hole, the split and the
		// cleave.
		Assert.Equal(8, mesh.vertices.Length);

		// A skinned mesh baked after its bone moved up 5 from its bind pose lies 5 higher.
		Transform bone = new GameObject("Bone").transform;
		SkinnedMeshRenderer skin = new GameObject("Skin").AddComponent<SkinnedMeshRenderer>();
		skin.bones = new Transform[] { bone };
		skin.sharedMesh = new Mesh();
		skin.sharedMesh.vertices = new Vector3[] { new Vector3(1, 0, 0), new Vector3(0, 0, 1) };
		skin.sharedMesh.boneWeights = new BoneWeight[2];
		// The bind pose is taken while the bone is still at the origin, so its later move to (0,
		// 5, 0) is the whole offset: (1, 0, 0) is expected baked at (1, 5, 0).
		skin.sharedMesh.bindposes = new Matrix4x4[] { bone.worldToLocalMatrix };
		bone.position = new Vector3(0, 5, 0);
		Mesh baked = new Mesh();
		baked.vertices = new Vector3[2];
		Assert.Equal(new Vector3[] { new Vector3(1, 5, 0), new Vector3(0, 5, 1) }, CleaveMesh.SkinnedCopy(baked, skin).vertices);

		screenVideo recorder = new GameObject("Recorder").AddComponent<screenVideo>();
		// A new temporary folder for each run, deleted at the end, so shots from an earlier run
		// cannot count.
		recorder.folder = Path.Combine(Path.GetTempPath(), "shots" + System.Guid.NewGuid());
		recorder.screenShotKey = KeyCode.F9;
		Host.Step();
		// The release and the step between the two presses make the second press a new key-down;
		// together the two must leave six files ending in " shot.png".
		Host.Press("F9");
		Host.Run(0.1f);
		Host.Release("F9");
		Host.Step();
		Host.Press("F9");
		Host.Run(0.1f);
		Assert.Equal(6, Directory.GetFiles(recorder.folder, "* shot.png").Length);
		Directory.Delete(recorder.folder, true);

		int[] values = { 65, 70000, 0 };
		// 70000 does not fit 16 bits and comes back as 65535; the next line shows Serialize also
		// writes the clamped value into the caller's array.
		Assert.Equal(new int[] { 65, 65535, 0 }, Bit16Serializer.UnSerialize(Bit16Serializer.Serialize(values)));
		Assert.Equal(65535, values[1]);
		// CollapseX with 0.25 takes a quarter off the width, 200 becoming 150, with x, y and
		// height unchanged; Rect has no Equals override, so the four fields are compared exactly.
		Assert.Equal(new Rect(0, 0, 150, 50), RectAnim.CollapseX(new Rect(0, 0, 200, 50), 0.25f));
		// Wrapping at 10 breaks at spaces because "the quick brown" (15 characters) is too long,
		// and every line, the last one too, ends with \n.
		Assert.Equal("the quick\nbrown fox\n", EGUI.Wrap("the quick brown fox", 10));
		// y is flipped against the 720-pixel screen height: 720 - 100 = 620.
		Assert.Equal(620f, EGUI.ScreenToGUI(new Vector3(5, 100, 0)).y);

		// A drawn line leaves the GUI's colour and matrix as they were.
		GUI.color = Color.green;
		DrawLine.Draw(new Vector2(10, 10), new Vector2(40, 50), Color.red, 2);
		Assert.Equal(Color.green, GUI.color);
		Assert.Equal(Matrix4x4.identity, GUI.matrix);
		Assert.Equal(1, DrawLine.lineTex.width);
		GUI.color = Color.white;
	}

	[Fact]
	public void PlayerAnimationFollowsInputAndItsStatesAndPositionAreSentOnce()
	{
		Play.Start("Ann", false);
		Host.Run(0.5f);
		Animation anim = GameObject.FindWithTag("MyPlayer").transform.Find("model").animation;
		Assert.True(anim.IsPlaying("idle"));
		// Clearing the log here makes the counts below cover only the pitch phase.
		Host.log.Clear();
		Host.Press("Pitch");
		Host.Run(1f);
		Assert.True(anim.IsPlaying("walk"));
		// One second of Pitch must bring state 2 with direction (0, 0, 1) and exactly four
		// RecieveUpdate lines.
		Assert.Contains("RPC AnimationPlayerStates(2, (0.0, 0.0, 1.0)) -> Others", Host.log);
		Assert.Equal(4, Host.log.FindAll(l => l.StartsWith("RPC RecieveUpdate(")).Count);
		Host.Release("Pitch");
		Host.Run(0.1f);
		Host.Press("Jump");
		// Jump is held for only 0.04; the jump clip and Jump(True) must follow, and Jump(False)
		// must arrive within the next 1.5.
		Host.Run(0.04f);
		Host.Release("Jump");
		Assert.True(anim.IsPlaying("jump"));
		Assert.Contains("RPC Jump(True) -> Others", Host.log);
		Host.Run(1.5f);
		Assert.Contains("RPC Jump(False) -> Others", Host.log);
	}

	/// <summary>
	/// Hangar comes from the static import of Play; the choices are the model, then Weapons,
	/// Autocannon and Finished, and the spawned LFO is read back from GameSetup.myLFO.
	/// </summary>
	static GameObject SpawnLFO(string model = "Terminus typeR808")
	{
		Hangar(model, "Weapons", "Autocannon", "Finished");
		return GameSetup.myLFO;
	}

	[Fact]
	public void LFOAnimationSwitchesStancesOnAModelWithoutAkimboClips()
	{
		GameObject lfo = SpawnLFO();
		Animation clips = new GameObject("Bare Model").AddComponent<Animation>();
		// Each clip is 1 long. The set has fly_idle and fly_handheld but no fly_akimbo or aa_
		// clips, which the remote LFO test plays on the full model.
		foreach (string clip in "carve_right carve_left pitch_forward pitch_backward ah_upLeft ah_up ah_upRight ah_left ah_right ah_downLeft ah_down ah_downRight car_idle on_trapar on_trapar_handheld on_trapar_akimbo melee_attack melee_ready fly_idle fly_handheld".Split(' '))
			clips.AddClip(new AnimationClip(clip, 1f), clip);
		AnimationLFO anim = lfo.GetComponent<AnimationLFO>();
		anim.SetVehicleModel(clips.transform);
		Assert.True(clips.IsPlaying("car_idle"));
		// After 6, isCar must be 3 with fly_idle playing; Tap 2 starts a stance switch that must
		// be over within 1.
		Host.Run(6f);
		Assert.Equal(3, anim.isCar);
		Assert.True(clips.IsPlaying("fly_idle"));
		Tap("2");
		Assert.True(anim.isSwitching);
		Host.log.Clear();
		Host.Run(1f);
		Assert.False(anim.isSwitching);
		Assert.True(anim.calcAims);
		Assert.True(clips["ah_up"].enabled);
		Assert.True(clips.IsPlaying("fly_handheld"));
		// The state line must carry stance 1, and no logged line may mention AnimationLFO. while
		// this bare model is in use.
		Assert.Contains(Host.log, l => l.StartsWith("RPC AnimationLFOStates(3, (0.0, 0.0, 0.0), 1, True)"));
		Tap("CarMode");
		Assert.True(clips.IsPlaying("car_idle"));
		Assert.False(clips["carve_left"].enabled);
		Assert.DoesNotContain(Host.log, l => l.Contains("AnimationLFO."));
	}

	[Fact]
	public void AVehiclesShadowHangsFromTheSunWhichDriftsToTheNearestLight()
	{
		GameObject lfo = SpawnLFO();
		Transform sun = GameObject.Find("Sun").transform;
		CharacterShadow shadow = sun.Find("shadowProjector").GetComponent<CharacterShadow>();
		Assert.True(shadow.target.transform.IsChildOf(lfo.transform));
		Assert.Same(shadow.target.transform, sun.GetComponent<ClosestLightFinder>().shadowObject);
		// After 4.5 the sun must be at least 20 closer to the current light than the fixed point
		// (0, 150, -100) is.
		Host.Run(4.5f);
		Transform light = sun.GetComponent<ClosestLightFinder>().currentLight;
		Assert.True(Vector3.Distance(sun.position, light.position) < Vector3.Distance(new Vector3(0, 150, -100), light.position) - 20f);
	}

	[Fact]
	public void RemoteCopiesOfAPlayerAndAnLFOFollowTheStatesTheyReceive()
	{
		Play.Start("Bob", true);
		Host.Run(0.2f);
		// Instantiated after the start as Bob, this player is not his own, so isMine is false and
		// the RPCs sent to Network.player reach it as received states.
		GameObject ann = ((Transform)Object.Instantiate(Level.playerPrefab, new Vector3(5, 1, 5), Quaternion.identity)).gameObject;
		Host.Step();
		Assert.False(ann.networkView.isMine);
		ann.networkView.RPC("RecieveUpdate", Network.player, new Vector3(20, 1, 5), Quaternion.identity, Vector3.zero);
		ann.networkView.RPC("AnimationPlayerStates", Network.player, 1, new Vector3(-1, 0.5f, 0));
		GameObject.Find("Flyby").networkView.RPC("UpdateLocation", Network.player, new Vector3(0, 10, 0));
		Host.Run(1f);
		// Between 15 and 20 after 1: on the way to, or at, the received x of 20 from the start x
		// of 5.
		Assert.InRange(ann.transform.position.x, 15f, 20f);
		Assert.InRange(GameObject.Find("Flyby").transform.position.y, 10f, 10.1f);
		Animation anim = ann.transform.Find("model").animation;
		// States (1, (-1, 0.5, 0)) must set pitch_up to normalizedTime 0.5 and carve_left to 1,
		// each to two decimals.
		Assert.Equal(0.5f, anim["pitch_up"].normalizedTime, 2);
		Assert.Equal(1f, anim["carve_left"].normalizedTime, 2);
		Transform board = (Transform)Object.Instantiate(Level.playerPrefab.GetComponent<PlayerMovement>().refboardPrefab, Vector3.zero, Quaternion.identity);
		board.networkView.RPC("NetworkOnBoard", Network.player, ann.networkView.viewID);
		// Boarding parents ann to the board and disables her Networkplayer; NetworkOffBoard below
		// must undo both.
		Assert.Same(board, ann.transform.parent);
		Assert.False(ann.GetComponent<Networkplayer>().enabled);
		board.networkView.RPC("RecieveUpdate", Network.player, new Vector3(0, 10, 0), Quaternion.identity, Vector3.zero);
		Host.Run(1f);
		// After 1 the board must have moved toward the received y of 10 but only to between 5 and
		// 10.
		Assert.InRange(board.position.y, 5f, 10f);
		board.networkView.RPC("NetworkOffBoard", Network.player);
		Assert.Null(ann.transform.parent);
		Assert.True(ann.GetComponent<Networkplayer>().enabled);

		// The LFO prefab is reached through the first entry of the scene's LFOStore list and its
		// LFOActivator.
		GameObject prefab = ((LFOStore)Object.FindObjectOfType(typeof(LFOStore))).lfoList[0].pref.GetComponent<LFOActivator>().lfoPrefab;
		GameObject lfo = (GameObject)Object.Instantiate(prefab, new Vector3(0, 5, 0), Quaternion.identity);
		NetworkLFO net = lfo.GetComponent<NetworkLFO>();
		lfo.networkView.RPC("SetModelString", Network.player, "Terminus typeR808");
		Host.Step();
		// The first step after the model is set must log a StateQuery RPC sent to the player.
		Assert.Contains(Host.log, l => l.StartsWith("RPC StateQuery() -> player"));
		for (int i = 0; i < 4; i++)
		{
			// Four updates 0.1 apart with z at 0, 10, 20 and 30; 0.5 later the LFO must lie
			// between 0.5 and 30.
			lfo.networkView.RPC("RecieveUpdate", Network.player, new Vector3(0, 5, i * 10), Quaternion.identity, Vector3.zero, Vector3.zero);
			Host.Run(0.1f);
		}
		Host.Run(0.5f);
		Assert.InRange(lfo.transform.position.z, 0.5f, 30f);
		PlayerState late = new PlayerState();
		// Stamped 0.01 before the state at index 1, so SortArray must insert it at index 1, just
		// before that state, and grow the array by one.
		late.timeStamp = ((PlayerState)net.playerStateArray[1]).timeStamp - 0.01f;
		int count = net.playerStateArray.Count;
		net.SortArray(late);
		Assert.Same(late, net.playerStateArray[1]);
		Assert.Equal(count + 1, net.playerStateArray.Count);
		// Stance 2 with true must play fly_akimbo and enable the aa_up aim clip on the full model.
		lfo.networkView.RPC("AnimationLFOStates", Network.player, 3, Vector3.zero, 2, true);
		Animation lfoAnim = net.playerModel.animation;
		Assert.True(lfoAnim.IsPlaying("fly_akimbo"));
		Assert.True(lfoAnim["aa_up"].enabled);
	}

	[Fact]
	public void BoardEffectsAndTheirSoundFollowTheTraparBoostSplashesAndTheSwell()
	{
		GameObject lfo = SpawnLFO();
		// Six seconds into flight the side particles, the centre trail and the trapar sound must
		// be on.
		Host.Run(6f);
		ParticleControl board = lfo.GetComponentInChildren<ParticleControl>();
		AudioSource sound = lfo.audio;
		Assert.True(board.particles2.emit);
		Assert.True(board.trailCenter.generateNewSection);
		// More than 12 indices means the trail mesh already has more than four triangles.
		Assert.True(board.trailCenter.GetComponent<MeshFilter>().sharedMesh.triangles.Length > 12);
		// The trail texture must be one of the textures in TexArrayLoader.traparSide.
		Assert.Contains(board.trailLeft.renderer.material.mainTexture, TexArrayLoader.traparSide);
		Assert.Equal("trapar", sound.clip.name);
		Assert.True(sound.isPlaying);
		// Sprint for 0.6 must light the left thruster's flame, switch the clip to boosting and
		// send PartBoost(True).
		Host.Press("Sprint");
		Host.Run(0.6f);
		ParticleEmitter flame = lfo.GetComponent<NetworkLFO>().playerModel.transform.Find("hips/thruster_L").GetComponentInChildren<ParticleEmitter>();
		Assert.True(flame.emit);
		Assert.Equal("boosting", sound.clip.name);
		Assert.Contains("RPC PartBoost(True) -> Others", Host.log);
		Host.Release("Sprint");
		// Axis values are set directly: Yaw at 1 must raise the left particles' maxSize to 5
		// within 0.1, and back at 0 it must fall to 2 within 0.6, by which time the flame is out
		// too.
		Host.axisValues["Yaw"] = 1;
		Host.Run(0.1f);
		Assert.Equal(5f, board.particlesLeft.maxSize);
		Host.axisValues["Yaw"] = 0;
		Host.Run(0.6f);
		Assert.Equal(2f, board.particlesLeft.maxSize);
		Assert.False(flame.emit);
		GameSetup.SendSwell(true);
		// Painted white once: the colour must stay white while swelling and change after the swell
		// ends.
		board.bowShock.material.color = Color.white;
		Host.Run(0.5f);
		Assert.True(board.isSwelling);
		Assert.Equal(Color.white, board.bowShock.material.color);
		GameSetup.SendSwell(false);
		Host.Run(0.5f);
		Assert.NotEqual(Color.white, board.bowShock.material.color);
		// Crouch must stop the particles, the trail sections and the sound, and send EmitState(2).
		Host.Press("Crouch");
		Host.Run(0.1f);
		Assert.False(board.particles2.emit);
		Assert.False(board.trailCenter.generateNewSection);
		Assert.False(sound.isPlaying);
		Assert.Contains("RPC EmitState(2) -> Others", Host.log);
	}

	[Fact]
	public void ARiddenRefboardShowsItsTrailAndSendsItsState()
	{
		Play.Start("Ann", false);
		Host.Run(0.3f);
		// Escape opens the menu, the click spawns a refboard, Escape closes the menu again, and
		// the log is cleared so only messages from riding count.
		Tap("Escape");
		Host.clicks.Add("Spawn\nrefboard");
		Host.Run(0.1f);
		Tap("Escape");
		Host.Run(0.4f);
		Host.log.Clear();
		// Use mounts the board: its trail and particles must start at once, with NetworkOnBoard
		// and EmitState(3) logged.
		Tap("Use");
		GameObject board = ((PlayerRefboard)Object.FindObjectOfType(typeof(PlayerRefboard))).gameObject;
		TronTrail trail = board.GetComponentInChildren<TronTrail>();
		Assert.True(trail.generateNewSection);
		Assert.True(trail.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.Contains(Host.log, l => l.StartsWith("RPC NetworkOnBoard("));
		Assert.Contains("RPC EmitState(3) -> Others", Host.log);
		Host.Run(0.5f);
		Assert.Contains(trail.renderer.material.mainTexture, TexArrayLoader.traparSide);
		// Riding for 0.5 must log exactly two RecieveUpdate lines.
		Assert.Equal(2, Host.log.FindAll(l => l.StartsWith("RPC RecieveUpdate(")).Count);
	}

	[Fact]
	public void TheSpearheadsTrailsRideItsModelAndItsBowShockFollowsItsFlight()
	{
		GameObject lfo = SpawnLFO("Spearhead");
		SpearheadTrapar trapar = lfo.GetComponent<SpearheadTrapar>();
		// t6 hangs from the attach point tAtch6 inside the LFO's player model.
		Assert.Equal("tAtch6", trapar.t6.parent.name);
		Assert.True(trapar.t6.IsChildOf(lfo.GetComponent<NetworkLFO>().playerModel.transform));
		Host.Run(6f);
		Assert.True(trapar.t1.GetComponent<TronTrail>().generateNewSection);
		trapar.bowShock.material.color = Color.white;
		Host.Run(0.5f);
		// After 0.5 the bow shock must face within 10 degrees of the reverse of the velocity, and
		// its alpha must have dropped below 0.5 from the white given above.
		Assert.True(Vector3.Angle(trapar.bowShock.transform.forward, -lfo.rigidbody.velocity) < 10f);
		Assert.True(trapar.bowShock.material.color.a < 0.5f);
	}
}
