/*
 * Runs a turret with a single beam. Fire, gated by inAngle, a 0.2 s cooldown and clip,
 * network-spawns one beam, plays the shot sound and spends 20 clip. LateUpdate rotates base about
 * its up axis and barrel about its forward axis by part of the remaining angle each frame.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLaser : Weapons {	
	public Transform baseTrans;
	public Transform barrelTrans;
	
	Transform clone;
	ProjectileBeamLaser cloneScript;
	
	float bulletTimer;
	float bulletCooldown = 0.20F;	
	public Vector3 lastAim;
	
	public WeaponLaser() {
		bulletCooldown = 0.2F;	
	}

	override public void Fire(Transform ignore) {
		if (inAngle)
		if (Time.time - bulletTimer > bulletCooldown) {
			// Advances on every in-angle attempt past cooldown, even with an empty clip.
			bulletTimer = Time.time;
			if (clip > minClip) {
				clone = (Network.Instantiate(projectile,
				               ejectPoint.position,
				               ejectPoint.rotation,
				               NetX.projGroup) as GameObject).transform;
				
				audioSrc.PlayOneShot(fireClip);
				cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
				cloneScript.damage = damage;
				// The beam gets this weapon's eject point.
				cloneScript.ejectPoint= ejectPoint;
				cloneScript.pId = playerId;
				clip-= 20; 
				startCool=Time.time;
				// Emptying the clip pushes startCool coolTime*3 ahead.
				if (clip <= minClip) {
					startCool=Time.time + coolTime*3;
				}
			}
		}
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
		// Idle turrets return toward the craft's forward at 1/20 of the angle per frame; when
		// aiming or without lfoTransform, they track fireTarget at 1/5.
		if (!inAngle && lfoTransform) {
			baseTrans.Rotate(new Vector3(0, X3d.AngleAroundAxis(-baseTrans.right, lfoTransform.forward, baseTrans.up)/20, 0));
			barrelTrans.Rotate(new Vector3(0, 0, X3d.AngleAroundAxis(-barrelTrans.right, lfoTransform.forward, barrelTrans.forward)/20));
		} else {
			baseTrans.Rotate(new Vector3(0, X3d.AngleAroundAxis(-baseTrans.right, fireTarget.position - baseTrans.position, baseTrans.up)/5, 0));
			barrelTrans.Rotate(new Vector3(0, 0, X3d.AngleAroundAxis(-barrelTrans.right, fireTarget.position - barrelTrans.position, barrelTrans.forward)/5));
		}
	}

	
	override public void Main () {		
	}

}
