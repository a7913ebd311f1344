using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadOutTests
{
	[Fact]
	public void LoadoutReadsBackAfterAFreshLoadAndClampsArmourAndBoost()
	{
		Host.prefsPath = Path.GetTempFileName();
		Host.Reset();
		LFOLoadOut saved = new LFOLoadOut();
		saved.lfoName = "Kite";
		saved.lastColor = new Color[] { Color.red, new Color(0.1f, 0.2f, 0.3f, 0.4f) };
		saved.leftShoulder = "Weapons/Laser";
		saved.rightShoulder = "Weapons/Missile";
		saved.handheld = "Weapons/Shotgun";
		saved.armorVal = 7;
		saved.boostVal = 3;
		saved.techObj = "Tech/Chaff";
		saved.SaveColor();
		saved.SaveWeapons();
		saved.SaveArBoo();
		saved.SaveTech();

		Host.Reset();
		LFOLoadOut loaded = new LFOLoadOut();
		loaded.lfoName = "Kite";
		loaded.LoadColor();
		loaded.LoadWeapons();
		loaded.LoadArBoo();
		loaded.LoadTech();
		Assert.Equal(saved.lastColor, loaded.lastColor);
		Assert.Equal("Weapons/Laser", loaded.leftShoulder);
		Assert.Equal("Weapons/Missile", loaded.rightShoulder);
		Assert.Equal("Weapons/Shotgun", loaded.handheld);
		Assert.Equal("Tech/Chaff", loaded.techObj);
		Assert.Equal(7, loaded.armorVal);
		Assert.Equal(3, loaded.boostVal);

		PlayerPrefs.SetInt("loadoutArmorValKite", 99);
		PlayerPrefs.SetInt("loadoutBoostValKite", -4);
		loaded.LoadArBoo();
		Assert.Equal(loaded.maxArmor, loaded.armorVal);
		Assert.Equal(0, loaded.boostVal);
	}
}
