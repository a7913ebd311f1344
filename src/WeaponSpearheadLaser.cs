/*
 * Charge-and-release beam laser. While the button is held, Fire grows chargeMultiplyer and drains
 * clip. UpMouse then spawns one networked beam whose damage, clip cost and cooldown depend on
 * whether the charge passed 0.3. NetworkFire and NetworkStopFire mirror only the charge value, and
 * ExtendedUpdate uses it to toggle the charge-ball particles.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSpearheadLaser : Weapons {
	public Transform chargeBall;
	private ParticleEmitter chargeEmit;
	
	private Transform clone;
	private ProjectileBeamLaser cloneScript;
	
	private float bulletTimer;
	private float bulletCooldown = 0.2f;
	
	public float chargeMultiplyer;
	
	private bool isChargine = false;

	public WeaponSpearheadLaser(){

	}

	public void Awake()
	{
		// chargeBall is reassigned to what X3d.PInstantiate returns for it and this transform, and
		// its emitter starts off.
		chargeBall = X3d.PInstantiate(chargeBall,transform);
		chargeEmit = chargeBall.particleEmitter;
		chargeEmit.emit = false;
	}

	public override void Fire(Transform ignore){
		if(clip <= minClip)
			return;
		isChargine = true;
		// Each call adds the frame time, so a full second of holding gives a charge of about 1 and
		// drains 15 clip.
		chargeMultiplyer += Time.deltaTime;
		clip -= (50 * 0.3f) * Time.deltaTime;
	}

	public override void UpMouse(Transform ignore)
	{
		if(!inAngle){
			// A release out of angle drops the charge.
			chargeMultiplyer = 0;
			isChargine = false;
			return;
		}
		// With an empty clip, a release still fires if charging had begun before the clip ran out.
		if(clip <= minClip && !isChargine)
			return;
		// Charged shot: a 1.0 charge gives damage * 2 for 20 clip and starts the cooldown 1 s
		// later. A release at 0.3 or below gives half damage for 7 clip.
		if(chargeMultiplyer > 0.3f){
			clone = (Network.Instantiate(projectile,ejectPoint.position, ejectPoint.rotation, NetX.projGroup) as GameObject).transform;
			audioSrc.PlayOneShot(fireClip);
			cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
			cloneScript.damage = damage * (1 + chargeMultiplyer);
			cloneScript.ejectPoint = ejectPoint;
			cloneScript.pId = playerId;
			clip -= 20;
			startCool = Time.time + 1;
			isChargine = false;
		}else{
			clone = (Network.Instantiate(projectile,ejectPoint.position, ejectPoint.rotation, NetX.projGroup) as GameObject).transform;
			audioSrc.PlayOneShot(fireClip);
			cloneScript = clone.GetComponent(typeof(ProjectileBeamLaser)) as ProjectileBeamLaser;
			cloneScript.damage = damage * .5f;
			cloneScript.ejectPoint = ejectPoint;
			cloneScript.pId = playerId;
			clip -= 7;
			startCool = Time.time;
			isChargine = false;
		}
		// The charge is reset on every release that gets past the guards, and isChargine is
		// cleared on both branches, which lets Reload resume.
		chargeMultiplyer = 0;
		if(clip <= minClip)
			startCool = Time.time + coolTime * 3;
	}

	public override void NetworkFire ()
	{
		// Remote copies grow the same charge value so that ExtendedUpdate shows the charge ball
		// there too.
		chargeMultiplyer += Time.deltaTime;
	}

	public override void NetworkStopFire ()
	{
		chargeMultiplyer = 0;
	}
	
	public override void Cooldown(){
		Reload();
	}
	public override void Reload(){
		if(clip >= maxClip)
			return;
		// No refill happens while charging, so the drain in Fire is not offset.
		if(isChargine)
			return;
		clip += (Time.deltaTime * 10);
	}

	public override void ExtendedUpdate ()
	{
		// The emitter threshold matches the charged-shot threshold in UpMouse.
		if(chargeMultiplyer > 0.3f)
			chargeEmit.emit = true;
		else
			chargeEmit.emit = false;
	}

	public override void Main()
	{
		
	}

	
}
