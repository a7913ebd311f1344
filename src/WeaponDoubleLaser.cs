/*
 * Runs a two-beam weapon. Every 0.2 s while in angle and with clip left, Fire network-spawns one
 * beam projectile at each eject point. It gives each beam the weapon's damage, its own eject point
 * and the player id, and spends 20 clip per pair. ExtendedUpdate turns the second eject point to
 * fireTarget. LateUpdate eases baseTrans toward the target or back to the craft's forward.
 */
using UnityEngine;

[System.Serializable]
public class WeaponDoubleLaser : Weapons {	
	public Transform baseTrans;
	public Transform ejectPoint2;

	Transform clone;
	ProjectileBeamLaser cloneScript;
	
	float bulletTimer;
	float bulletCooldown = 0.20F;	
	public Vector3 lastAim;
	
	public WeaponDoubleLaser() {
		bulletCooldown = 0.2F;	
	}

	override public void Fire(Transform ignore) {
		if (inAngle)
		if (Time.time - bulletTimer > bulletCooldown) {
			// bulletTimer advances even when the clip is empty, and in that case startCool is not
			// touched.
			bulletTimer = Time.time;
			if (clip > minClip) {
				clone = (Network.Instantiate(projectile,
				               ejectPoint.position,
				               ejectPoint.rotation,
				               NetX.projGroup) as GameObject).transform;
				cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
				cloneScript.damage = damage;
				cloneScript.ejectPoint= ejectPoint;
				cloneScript.pId = playerId;

				clone = (Network.Instantiate(projectile,
				               ejectPoint2.position,
				               ejectPoint2.rotation,
				               NetX.projGroup) as GameObject).transform;
				cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
				cloneScript.damage = damage;
				cloneScript.ejectPoint= ejectPoint2;
				cloneScript.pId = playerId;
				
				audioSrc.PlayOneShot(fireClip, 1.5f);
				// 20 per pair against a 10-per-second refill: from 100, five volleys empty the
				// clip.
				clip-= 20; 
				startCool=Time.time;
				if (clip <= minClip) {
					startCool=Time.time + coolTime*3;
				}
				
			}
		}

	}
	
	override public void ExtendedUpdate() {
		// Only the second eject point is aimed here; the first follows whatever it is attached to.
		ejectPoint2.LookAt (fireTarget,Vector3.up);
	}
	
	override public void NetworkFire() {

	}	
	override public void Cooldown() {
		Reload();
	}

	override public void Reload() {
			if (clip < maxClip ) {	
				clip += Time.deltaTime * 10;
			}
	}
	
	public void LateUpdate () {
		Quaternion rotAim;
		// Lerp by deltaTime moves about 1/60 of the remaining turn per frame at 60 fps when idle,
		// five times that while aiming.
		if (!inAngle) {
			rotAim = Quaternion.LookRotation(lfoTransform.forward, lfoTransform.up);
			baseTrans.rotation = Quaternion.Lerp(baseTrans.rotation, rotAim, Time.deltaTime);
		} else {
			rotAim = Quaternion.LookRotation(fireTarget.position - baseTrans.position, lfoTransform.up);
			baseTrans.rotation = Quaternion.Lerp(baseTrans.rotation, rotAim, Time.deltaTime*5);
		}
	}
	

	
	override public void Main () {		
	}

}
