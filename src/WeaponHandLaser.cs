/*
 * Runs a hand-held beam weapon. Fire, gated by inAngle, a 0.1 s cooldown and clip, network-spawns
 * one beam, plays its sound and spends 20 clip. ExtendedUpdate moves this object onto the model's
 * right hand once it is found.
 */
using UnityEngine;

[System.Serializable]
public class WeaponHandLaser : Weapons {	
	
	Transform clone;
	ProjectileBeamLaser cloneScript;
	
	Transform rightHand;
	
	float bulletTimer;
	float bulletCooldown = 0.10F;	
	public Vector3 lastAim;
	
	public WeaponHandLaser() {
		bulletCooldown = 0.1F;
		
	}

	override public void Fire(Transform ignore) {
		if (inAngle)
		if (Time.time - bulletTimer > bulletCooldown) {
			// Set before the clip check, so empty attempts still consume the cooldown.
			bulletTimer = Time.time;
			if (clip > minClip) {
				clone = (Network.Instantiate(projectile,
				               ejectPoint.position,
				               ejectPoint.rotation,
				               NetX.projGroup) as GameObject).transform;
				cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
				audioSrc.PlayOneShot(fireClip);
				cloneScript.damage = damage;
				cloneScript.ejectPoint= ejectPoint;
				cloneScript.pId = playerId;
				// At 20 per shot and 10-per-second refill, sustained fire drains a clip of 100 in
				// five shots.
				clip-= 20; 
				startCool=Time.time;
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
	
	override public void ExtendedUpdate() {
		if (rightHand) {
		} else if (modelTransform) {			
			rightHand = deepSearch.Find(modelTransform, "R_Hand");
			// Reparents this weapon's own transform and zeroes its local offset; the search
			// repeats each frame until the hand is found.
			this.transform.parent = rightHand;
			transform.ResetLocalTransform();
		}
	}

	override public void Main () {		
	}

}
