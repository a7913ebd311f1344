/*
 * Fires a salvo of five networked missiles, 0.1 s apart, at the locked target. The salvo is gated
 * by a coolTime timer, and NormClip reports how far that timer has run.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponMissile : Weapons
{
	public override void Fire(Transform target)
	{
		// Returns only when there is neither a target nor inAngle.
		if (!target && !inAngle)
			return;

		// The delayed spawns read lockTarget when they run, so a later Fire call changes the
		// target of missiles not yet spawned.
		lockTarget = target;

		if (Time.time - startCool >= coolTime)
		{
			startCool = Time.time;
			PlayAudio();
			SpawnMissileLocal();
			Invoke("SpawnMissileLocal", .1f);
			Invoke("SpawnMissileLocal", .2f);
			Invoke("SpawnMissileLocal", .3f);
			Invoke("SpawnMissileLocal", .4f);
		}
	}

	public void SpawnMissileLocal()
	{
		GameObject proj = (GameObject)Network.Instantiate(projectile, ejectPoint.position, ejectPoint.rotation, NetX.projGroup);
		ProjectileMissile script = proj.GetComponent<ProjectileMissile>();

		script.targetTransform = lockTarget;
		script.playerSpawner = playerId;
		// Each missile inherits the launcher's velocity. It then gets an upward push of 25–35 and
		// a sideways push between -40 and 60.
		proj.rigidbody.velocity = ejectPoint.root.rigidbody.velocity;
		proj.rigidbody.AddRelativeForce(Vector3.up * (Random.value * 10 + 25)); //some explosive up force
		proj.rigidbody.AddRelativeForce(Vector3.right * ((Random.value - 0.5f) * 100 + 10));

		// SetVals runs after the target and owner are assigned.
		script.SetVals();
	}

	public override float NormClip()
	{
		// Cooldown progress from 0 to 1. Halfway through coolTime it gives 0.5.
		return Mathf.Clamp01((Time.time - startCool) / coolTime);
	}

	public void PlayAudio()
	{
		if (audioSrc)
			audioSrc.PlayOneShot(fireClip);
	}

	public override void Main()
	{
	}
}
