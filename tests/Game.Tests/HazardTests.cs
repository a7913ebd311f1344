using System.Linq;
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
		Host.Run(3f);
		BoidFlocking[] boids = flock.GetComponentsInChildren<BoidFlocking>();
		Assert.Equal(controller.flockSize, boids.Length);
		Vector3 centre = flock.transform.TransformPoint(controller.flockCenter);
		foreach (BoidFlocking boid in boids)
		{
			Assert.InRange(boid.rigidbody.velocity.magnitude, controller.minVelocity - 0.01f, controller.maxVelocity + 0.01f);
			System.Console.WriteLine(Vector3.Distance(boid.transform.position, centre) + " " + boid.rigidbody.velocity);
		}
		System.Console.WriteLine(centre + " " + controller.flockCenter + " " + controller.flockVelocity);
		Transform watcher = GameObject.Find("Flock Watcher").transform;
		Assert.True(Vector3.Angle(watcher.forward, controller.flockCenter + flock.transform.position - watcher.position) < 1f);
	}

	[Fact]
	public void AClickSetsOffAnExplosionWhoseTurtlesBurstAndClearAway()
	{
		Play.Start("Ann", false);
		Host.Press("Mouse0");
		Host.Step();
		Host.Step();
		ExplosionManager exp = (ExplosionManager)Object.FindObjectOfType(typeof(ExplosionManager));
		Assert.NotNull(exp);
		int most = 0, turtles = 0;
		for (int i = 0; i < 400; i++)
		{
			Host.Step();
			int n = Object.FindObjectsOfType(typeof(TurtleManager)).Length;
			System.Console.WriteLine(i + " " + n + " " + (exp ? exp.particleEmitter.particleCount : -1));
			turtles = System.Math.Max(turtles, n);
			if (exp) most = System.Math.Max(most, exp.particleEmitter.particleCount);
		}
		Assert.True(turtles > 5);
		Assert.True(most > 0);
		Assert.False(exp);
	}
}
