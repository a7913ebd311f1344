/*
 * Walks the hosted player into a store booth, presses Use and clicks through the menus, then
 * checks what each store saves and spawns. The stores covered are the hangar with its launch ramp,
 * per-model armour, boost and colours with clamping, the older stores' plain keys, and the
 * refboard model and colour. StartAt brings each test to its booth, and Buffered reads the
 * network's private list of buffered calls by reflection.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
	/// <summary>
	/// Hosts, waits for the player to spawn, moves him onto the booth and taps Use there. The store
	/// is chosen purely by position, so each test passes its own coordinates.
	/// </summary>
	static GameObject StartAt(Vector3 booth)
	{
		Play.Start("Ann", false);
		Host.Run(0.5f);
		GameObject player = GameObject.FindWithTag("MyPlayer");
		player.transform.position = booth;
		Host.Run(0.1f);
		Tap("Use", 0.1f);
		return player;
	}

	// What the network keeps for late joiners.
	static IList Buffered()
	{
		// Reads a private static field by reflection and casts it to a list; each entry is later
		// read through its public call field.
		return (IList)typeof(Network).GetField("buffered", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void TheHangarSpawnsTheChosenLFOAndTheRampLaunchesIt()
	{
		GameObject player = StartAt(new Vector3(0, 1f, 0));
		Click("Terminus typeR808", "Weapons", "Missile", "Autocannon", "Finished");
		GameObject lfo = GameSetup.myLFO;
		Assert.True(PlayerInfos.IsLFO());
		Assert.Same(lfo.transform, player.transform.parent);
		Host.Run(6f);
		Assert.Null(lfo.transform.parent);
		Assert.True(lfo.rigidbody.velocity.magnitude > 10f);
		Assert.Equal(3, lfo.GetComponent<LFOController>().ControlState());

		// Out, back to the hangar and a new LFO: the old one goes, the new one stays buffered.
		Host.Press("Escape");
		Host.Run(0.1f);
		Host.Release("Escape");
		Click("Exit LFO");
		player.transform.position = new Vector3(0, 1f, 0);
		Host.Run(0.2f);
		Tap("Use", 0.1f);
		Click("Finished");
		// A destroyed Unity object converts to false, so this checks that the first LFO is gone.
		Assert.False(lfo);
		Assert.Contains(Buffered().Cast<object>(), b => b.GetType().GetField("call").GetValue(b).Equals("Instantiate Terminus typeR808 LFO"));
	}

	[Fact]
	public void EachModelKeepsItsOwnArmourAndColoursAndSubtractStopsAtZero()
	{
		StartAt(new Vector3(0, 1f, 0));
		// The first Subtract leaves the R808 armour at zero, so its two Adds end at 2. The R606
		// gets 1 from its single Add.
		Click("Terminus typeR808", "Armor\nBoost Tank", "Subtract", "Add", "Add", "LFO Model", "Terminus typeR606", "Armor\nBoost Tank", "Add");
		Assert.Contains("Armor\nBoost Tank", Host.lastScreen);
		Assert.Equal(2, PlayerPrefs.GetInt("loadoutArmorValTerminus typeR808"));
		Click("LFO Model", "Terminus typeR808", "Armor\nBoost Tank");
		Assert.Equal(1, PlayerPrefs.GetInt("loadoutArmorValTerminus typeR606"));
		Assert.Equal(2, PlayerInfos.armorVal);
		Assert.Contains("This make the integrity of your lfo 120", Host.lastScreen);
		// Saved values past the model's limits come back clamped.
		PlayerPrefs.SetInt("loadoutArmorValTerminus typeR606", 99);
		PlayerPrefs.SetInt("loadoutBoostValTerminus typeR606", -4);
		Click("LFO Model", "Terminus typeR606", "Armor\nBoost Tank");
		// The saved 99 comes back as 8 and the saved -4 as 0.
		Assert.Equal(8, PlayerInfos.armorVal);
		Assert.Equal(0, PlayerInfos.boostTankVal);
		Click("LFO Model", "Terminus typeR808");

		// Colours too: saved with the model, loaded again when it is picked.
		Click("Colors");
		// 0.2 on the first slider shows as Red: 51 once saved, which matches 0.2 × 255 = 51.
		// Clearing the overrides lets the later screens show stored values instead of the test's
		// value.
		Host.sliders[0] = 0.2f;
		Click("Save Colors");
		Host.sliders.Clear();
		Click("LFO Model", "Terminus typeR606", "Colors");
		Assert.DoesNotContain("Red: 51", Host.lastScreen);
		Click("LFO Model", "Terminus typeR808", "Colors");
		Assert.Contains("Red: 51", Host.lastScreen);
	}

	[Fact]
	public void TheOlderStoresSaveTheirKeys()
	{
		GameObject player = StartAt(new Vector3(0, 1f, 20f));
		Click("Add", "Add#2");
		Assert.Contains("Store in use", Host.lastScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("ArmorWeight"));
		Assert.Equal(1, PlayerPrefs.GetInt("BoostTank"));
		player.transform.position = new Vector3(0, 1f, 30f);
		Host.Run(0.1f);
		Tap("Use", 0.1f);
		Click("Missiles", "Autocannon");
		Assert.Equal("Missile", PlayerPrefs.GetString("Primary"));
		Assert.Equal("Autocannon", PlayerPrefs.GetString("Secondary"));
		player.transform.position = new Vector3(0, 1f, 40f);
		Host.Run(0.1f);
		Tap("Use", 0.1f);
		Click("Super Boost");
		Assert.Equal("Super Boost", PlayerPrefs.GetString("techItem"));
	}

	[Fact]
	public void TheRefboardStoreSavesModelAndColourAndClosesWhenLeft()
	{
		GameObject player = StartAt(new Vector3(0, 1f, 50f));
		Host.sliders[0] = 0.5f;
		// X Board is saved as model 4. The colour string has red at 0.5 and the other channels at
		// 1, and the screen shows 0.5 as 128, matching 127.5 rounded.
		Click("X Board", "Save Colors");
		Assert.Contains("Red: 128", Host.lastScreen);
		Assert.Equal(4, PlayerPrefs.GetInt("playerRefMod"));
		Assert.Equal(X3d.ColorToString(new Color(0.5f, 1f, 1f, 1f)), PlayerPrefs.GetString("playerRefCol"));
		RefboardStore store = (RefboardStore)Object.FindObjectOfType(typeof(RefboardStore));
		Assert.Equal(0.5f, store.previewBoard.GetComponent<ColorMesh>().mesh.material.color.r);
		Assert.True(PlayerInfos.IsUsingStore());
		// Walking far from the booth closes the store without a click and locks the cursor.
		player.transform.position = new Vector3(0, 1f, 100f);
		Host.Run(0.1f);
		Assert.False(PlayerInfos.IsUsingStore());
		Assert.True(Screen.lockCursor);

		// The rider's board is built from that model, in that colour.
		Host.Press("Escape");
		Host.Run(0.1f);
		Host.Release("Escape");
		Click("Spawn\nrefboard");
		Host.Run(0.2f);
		Transform board = ((NetworkRefboard)Object.FindObjectOfType(typeof(NetworkRefboard))).boardModel;
		Assert.Equal("refboardX(Clone)", board.name);
		Assert.Equal(0.5f, board.GetComponent<ColorMesh>().mesh.material.color.r);
	}

	[Fact]
	public void TheSpawnedLFOCarriesTheChosenWeaponsAndColours()
	{
		GameObject player = StartAt(new Vector3(0, 1f, 0));
		Click("Terminus typeR606", "Weapons", "Missile", "Autocannon", "Colors");
		Host.sliders[0] = 0.2f;
		Click("Finished");
		Host.Run(1.5f);
		GameObject lfo = GameSetup.myLFO;
		LFOWeaponSetup setup = lfo.GetComponent<LFOWeaponSetup>();
		// Weapons hang from named bones of the model: the left weapon under uMount_L and the hand
		// weapon under L_Hand.
		Assert.Equal("uMount_L", setup.leftScript.transform.parent.name);
		Assert.Equal("L_Hand", setup.handScript.transform.parent.name);
		Assert.Equal("Terminus typeR606", lfo.GetComponent<NetworkLFOInfo>().modelString);
		Assert.Same(player.transform, lfo.GetComponent<NetworkLFO>().userTransform);
		Color main = lfo.GetComponent<CustomColor>().sendingColors[0];
		Assert.Equal(0.2f, main.r, 3);
		Assert.Equal(main, lfo.GetComponent<CustomColor>().colorMesh.material.color);
		Assert.Equal(main, lfo.GetComponentInChildren<ColorLFOBoard>().rend.material.color);
		Assert.Equal(main, setup.leftScript.renderers[0].material.color);
	}
}
