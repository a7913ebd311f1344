/*
 * Runs a single-barrel rapid-fire weapon. A local Fire call, gated by inAngle and a 0.1 s
 * cooldown, plays sound and flash and spawns one physics bullet and a casing. It casts one damage
 * ray and spends 1 clip per shot. NetworkFire spawns only the bullet, sound and flash. Cooldown
 * refills clip at 10 per second through Reload.
 */
using UnityEngine;

[System.Serializable]
public class WeaponAutocannon : Weapons  {	
	public Transform muzzleFlash;
	public GameObject casingEject;
	
	float bulletTimer;
	float bulletCooldown = 0.10F;
	
	public LayerMask bulletLayerMask;
	public float sprayAngle = 0.03F;
	
	float audioTimer;
	override public void Fire(Transform target) {
		if (inAngle && Time.time - bulletTimer > bulletCooldown) {
			if (clip > minClip) {
				bulletTimer=Time.time;
				// Sound and flash run before the bullet spawns; the order has no effect on the
				// bullet.
				PlayBulletFire();
				FlashEffect();
				Vector3 aim = X3d.SprayDir(sprayAngle, ejectPoint);
				GameObject proj;
				bullet_cast bulletScript;
				proj = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(aim, Vector3.up)) as GameObject;
				bulletScript = proj.GetComponent(typeof(bullet_cast)) as bullet_cast;
				Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
				bulletScript.playerSpawner = playerId;
				// Bullet velocity is the craft's velocity plus 500 along the sprayed aim.
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim * 500;
				
				proj = Instantiate(casingEject, 	ejectPoint.position - ejectPoint.forward/2, ejectPoint.rotation) as GameObject;
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint.right * -5;
				// Casings here live two seconds.
				Destroy(proj,2);
				
				RaycastHit hit = new RaycastHit();

				Damage dmg = new Damage(damage, playerId, PlayerInfos.playerTeam, ejectPoint.position);
				Debug.DrawRay(ejectPoint.position, aim * 3000);
				if (Physics.Raycast(ejectPoint.position, aim, out hit,3000,bulletLayerMask)) {			
					// Logs the hit object's name only while the debug console is in debug mode.
					if (DebugConsole.debugMode)
						DebugConsole.Message("I hit " + hit.transform.name);
					hit.transform.SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
				}	
				
				// One unit per shot, so a clip of 100 above minClip 0 allows 100 shots before the
				// coolTime*3 delay.
				clip-=1; 
				startCool=Time.time;
				if (clip <= minClip) {
					startCool=Time.time + coolTime*3;
				}
			} else {
				startCool = Time.time;	
			}
		}
	}
	
	override public void NetworkFire() {
		
		// Unlike the local path, no casing, raycast or clip change; it still tags the bullet with
		// playerId.
		if (Time.time - bulletTimer > bulletCooldown) {
			bulletTimer=Time.time;
			Vector3 aim = X3d.SprayDir(sprayAngle, ejectPoint);
			GameObject proj;
			bullet_cast bulletScript;
			proj = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(aim, Vector3.up)) as GameObject;
			bulletScript = proj.GetComponent(typeof(bullet_cast)) as bullet_cast;
			Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
			bulletScript.playerSpawner = playerId;
			proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim * 500;
			
			PlayBulletFire();
			FlashEffect();
		}
	}	
	public void PlayBulletFire () {
		if (Time.time - audioTimer > fireClip.length) {
			audioSrc.PlayOneShot(fireClip);			
			audioTimer = Time.time - 0.05F;
		}
	}
	
	public void FlashEffect () {
		Transform flashEffect;
		Quaternion flashEffectRotation = ejectPoint.rotation;
		flashEffectRotation.eulerAngles = new Vector3(flashEffectRotation.eulerAngles.x, 
		                                              flashEffectRotation.eulerAngles.y, 
		                                              Random.Range(0,360));
		flashEffect = Instantiate(muzzleFlash, ejectPoint.position, flashEffectRotation) as Transform;
		flashEffect.parent = ejectPoint;
		Destroy(flashEffect.gameObject, Random.Range(0.05F,0.07F));
	}
	
	override public void Cooldown() {
		Reload();
	}

	override public void Reload() {
			if (clip < maxClip ) {	
				clip += Time.deltaTime * 10;
			}
	}

	override public void Main () {		
	}
}
