// The game's boid, one member of the flock that the controller ab spawns: it steers its rigidbody
// toward the flock's centre, its mean velocity and the player the flock chases.
using System;
using UnityEngine;

[Serializable]
public class BoidFlocking : MonoBehaviour
{
	private ab controller;

	// Called by the controller after spawning the boid and whenever it picks a new chasee.
	public virtual void setController(GameObject theController)
	{
		controller = (ab)theController.GetComponent(typeof(ab));
	}

	public virtual void Update()
	{
		if (controller == null || rigidbody == null)
		{
			return;
		}
		Vector3 velocity = rigidbody.velocity + Steer() * Time.deltaTime;
		// Keeps the speed between the controller's limits.
		float speed = velocity.magnitude;
		if (speed > controller.maxVelocity)
		{
			velocity = velocity.normalized * controller.maxVelocity;
		}
		else if (speed < controller.minVelocity)
		{
			velocity = (speed > 0 ? velocity.normalized : transform.forward) * controller.minVelocity;
		}
		rigidbody.velocity = velocity;
	}

	// Toward the flock centre, toward the flock's velocity, twice toward the chasee, plus a random
	// push of the controller's randomness.
	private Vector3 Steer()
	{
		Transform flock = controller.transform;
		// The controller keeps the centre in its own space (the mean of the boids' local positions).
		Vector3 toCenter = flock.TransformPoint(controller.flockCenter) - transform.position;
		Vector3 toVelocity = controller.flockVelocity - rigidbody.velocity;
		Vector3 toChasee = controller.chasee != null ? controller.chasee.position - transform.position : Vector3.zero;
		Vector3 random = new Vector3(UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1).normalized;
		return toCenter + toVelocity + toChasee * 2 + random * controller.randomness;
	}
}
