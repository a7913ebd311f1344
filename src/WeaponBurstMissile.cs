/*
 * Launches a networked homing missile at most once per coolTime seconds, passing the locked target
 * to the missile's script. NormClip reports recharge progress between 0 and 1.
 */
using UnityEngine;

[System.Serializable]
public class WeaponBurstMissile : Weapons {	
	
	public WeaponBurstMissile() {
		
	}
	
	override public void Fire(Transform target) {
		// lockTarget is stored whenever a target exists or the weapon is in angle, even if the
		// cooldown then blocks the launch.
		if (target || inAngle) {
			lockTarget = target;
			if (Time.time - startCool >= coolTime) {

				startCool = Time.time;
				PlayAudio();
				SpawnMissileLocal();
			}
		}
	}

	public void SpawnMissileLocal() {
		GameObject proj;
		ProjectileBurstMissile missileScript;
		proj = Network.Instantiate(projectile, ejectPoint.position, ejectPoint.rotation, NetX.projGroup) as GameObject;
		missileScript = proj.GetComponent(typeof(ProjectileBurstMissile)) as ProjectileBurstMissile;
		missileScript.targetTransform = lockTarget;
		missileScript.playerSpawner = playerId;
		// Missile starts with the root body's velocity, then gets a random relative push: upward
		// 12 to 17 and sideways −20 to 30.
		proj.rigidbody.velocity = ejectPoint.root.rigidbody.velocity;
		proj.rigidbody.AddRelativeForce(Vector3.up * (Random.value * 5 + 12));
		proj.rigidbody.AddRelativeForce(Vector3.right * ((Random.value - 0.5F) * 50 + 5));
		missileScript.SetVals();					
	}

	override public float NormClip() {
		// coolTime 2 with 1 s elapsed gives 0.5; values clamp to 0..1.
		return Mathf.Clamp01((Time.time - startCool) / coolTime);
	}

	public void PlayAudio () {
		if (audioSrc) {
			audioSrc.PlayOneShot(fireClip);
		}
	}
	
	override public void Main () {
	}
}
