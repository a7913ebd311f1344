using UnityEngine;
using Xunit;

public class StoreTests
{
	static void Use()
	{
		Host.Press("Use");
		Host.Run(0.1f);
		Host.Release("Use");
		Host.Run(0.1f);
	}

	static void Click(params string[] texts)
	{
		foreach (string text in texts)
		{
			Host.clicks.Add(text);
			Host.Run(0.1f);
		}
	}

	[Fact]
	public void TheHangarSpawnsTheChosenLFOAndTheRampLaunchesIt()
	{
		Play.Start("Ann", false);
		Host.Run(0.5f);
		Use();
		Click("Terminus typeR808", "Weapons", "Missile", "Autocannon", "Finished");
		GameObject lfo = GameSetup.myLFO;
		Assert.NotNull(lfo);
		Assert.True(PlayerInfos.IsLFO());
		Assert.Same(lfo.transform, GameObject.FindWithTag("MyPlayer").transform.parent);
		Host.Run(6f);
		LFOWeaponSetup setup = lfo.GetComponent<LFOWeaponSetup>();
		Assert.Equal("Missile", setup.leftScript.weaponName);
		Assert.Equal("Autocannon", setup.handScript.weaponName);
		Assert.Null(lfo.transform.parent);
		Assert.True(lfo.rigidbody.velocity.magnitude > 10f);
		Assert.Equal(3, lfo.GetComponent<LFOController>().ControlState());
	}
}
