/*
 * Runs a two-gun weapon. Each local Fire call, when the weapon is aimed within its angle and off
 * cooldown, fires from ejectPoint and ejectPoint2: two physics bullets, two casings, two muzzle
 * flashes, one sound and two damage raycasts. It then spends clip and sets startCool. NetworkFire
 * replays the bullets, casings, flashes and sound, but casts no damage ray and leaves clip alone.
 * ExtendedUpdate keeps the second muzzle facing fireTarget and attaches model2 to a hand bone
 * under modelTransform. Cooldown refills clip through Reload.
 */
using UnityEngine;

[System.Serializable]
public class WeaponAkimbo : Weapons {

	public Transform ejectPoint2;
	public Transform model2;

	public Transform muzzleFlash;
	public GameObject casingEject;
	
	float bulletTimer;
	/// <summary>
	/// Minimum seconds between shots; because the test is strict, a shot at t=1.00 blocks further
	/// shots until after t=1.10.
	/// </summary>
	float bulletCooldown = 0.10F;
	private Transform rightHand;
	
	public LayerMask bulletLayerMask;
	public float sprayAngle = 0.03F;

	
	float audioTimer;
	override public void Fire(Transform target) {
		
		// With an empty clip the else branch restamps startCool on every blocked attempt, and
		// bulletTimer is not advanced.
		if (inAngle && Time.time - bulletTimer > bulletCooldown) {
			if (clip > minClip) {
				bulletTimer=Time.time;
				// Each muzzle gets its own spray direction, and the same vector drives both its
				// bullet and its raycast, so the visible shot and the hit line agree.
				Vector3 aim = X3d.SprayDir(sprayAngle, ejectPoint);
				GameObject proj;
				bullet_cast bulletScript;
				proj = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(aim, Vector3.up)) as GameObject;
				bulletScript = proj.GetComponent(typeof(bullet_cast)) as bullet_cast;
				// Keeps the new bullet from colliding with the firing craft's own collider.
				Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
				bulletScript.playerSpawner = playerId;
				// Bullet inherits the shooter's velocity plus 500 units per second along the aim.
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim * 500;

				Vector3 aim2 = X3d.SprayDir(sprayAngle, ejectPoint2);
				proj = Instantiate(projectile, ejectPoint2.position, Quaternion.LookRotation(aim2, Vector3.up)) as GameObject;
				bulletScript = proj.GetComponent(typeof(bullet_cast)) as bullet_cast;
				Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
				bulletScript.playerSpawner = playerId;
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim2 * 500;
				
				// Casing spawns half a unit behind the muzzle, is thrown leftward at 5, and is
				// destroyed after one second.
				proj = Instantiate(casingEject, 	ejectPoint.position - ejectPoint.forward/2, ejectPoint.rotation) as GameObject;
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint.right * -5;
				Destroy(proj,1);

				proj = Instantiate(casingEject, 	ejectPoint2.position - ejectPoint2.forward/2, ejectPoint2.rotation) as GameObject;
				proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint2.right * -5;
				Destroy(proj,1);
				
				PlayBulletFire();

				FlashEffect();
				FlashEffectRight();

				RaycastHit hit = new RaycastHit();

				// A single Damage value, with ejectPoint as its source position, is sent for both
				// rays.
				Damage dmg = new Damage(damage, playerId, PlayerInfos.playerTeam, ejectPoint.position);
				Debug.DrawRay(ejectPoint.position, aim * 3000);
				// Rays reach 3000 units and test only bulletLayerMask; DontRequireReceiver lets
				// hits on objects without ApplyDamage pass silently.
				if (Physics.Raycast(ejectPoint.position, aim, out hit, 3000, bulletLayerMask)) {
					hit.transform.SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
				}

				Debug.DrawRay(ejectPoint2.position, aim2 * 3000);
				if (Physics.Raycast(ejectPoint2.position, aim2, out hit, 3000, bulletLayerMask)) {
					hit.transform.SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
				}

				
				// Each paired shot costs 5, so a clip of 100 with minClip 0 gives 20 shots;
				// emptying it pushes startCool coolTime*3 into the future.
				clip-= 5; 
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
		
		// Only the cooldown is checked here; inAngle and clip are ignored.
		if (Time.time - bulletTimer > bulletCooldown) {
			bulletTimer=Time.time;
			Vector3 aim = X3d.SprayDir(sprayAngle, ejectPoint);
			GameObject proj;
			proj = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(aim, Vector3.up)) as GameObject;
			Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
			proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim * 500;

			aim = X3d.SprayDir(sprayAngle, ejectPoint2);
			proj = Instantiate(projectile, ejectPoint2.position, Quaternion.LookRotation(aim, Vector3.up)) as GameObject;
			Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
			proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + aim * 500;

			proj = Instantiate(casingEject, 	ejectPoint.position - ejectPoint.forward/2, ejectPoint.rotation) as GameObject;
			proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint.right * -5;
			Destroy(proj,1);

			proj = Instantiate(casingEject, 	ejectPoint2.position - ejectPoint2.forward/2, ejectPoint2.rotation) as GameObject;
			proj.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint2.right * -5;
			Destroy(proj,1);

			FlashEffect();
			PlayBulletFire();
			FlashEffectRight();

			Physics.IgnoreCollision(proj.collider, lfoTransform.collider);
		}
	
	}	
	public void PlayBulletFire () {
		// Sound restarts only after the previous clip has played; back-dating audioTimer by 0.05
		// lets the next play start 0.05 s early.
		if (Time.time - audioTimer > fireClip.length) {
			audioSrc.PlayOneShot(fireClip);			
			audioTimer = Time.time - 0.05F;
		}
	}
	
	public void FlashEffect () {
		Transform flashEffect;
		Quaternion flashEffectRotation = ejectPoint.rotation;
		// Keeps the muzzle's pitch and yaw but randomizes roll, so repeated flashes differ.
		flashEffectRotation.eulerAngles = new Vector3(flashEffectRotation.eulerAngles.x, 
		                                              flashEffectRotation.eulerAngles.y, 
		                                              Random.Range(0,360));
		flashEffect = Instantiate(muzzleFlash, ejectPoint.position, flashEffectRotation) as Transform;
		// Parenting makes the flash follow the moving muzzle for its 0.05–0.07 s life.
		flashEffect.parent = ejectPoint;
		Destroy(flashEffect.gameObject, Random.Range(0.05F,0.07F));
	}

	public void FlashEffectRight () {
		Transform flashEffect;
		Quaternion flashEffectRotation = ejectPoint2.rotation;
		flashEffectRotation.eulerAngles = new Vector3(flashEffectRotation.eulerAngles.x, 
		                                              flashEffectRotation.eulerAngles.y, 
		                                              Random.Range(0,360));
		flashEffect = Instantiate(muzzleFlash, ejectPoint2.position, flashEffectRotation) as Transform;
		flashEffect.parent = ejectPoint2;
		Destroy(flashEffect.gameObject, Random.Range(0.05F,0.07F));
	}
	
	override public void ExtendedUpdate() {
		// Uses the craft's down vector as the look-up axis.
		ejectPoint2.LookAt (fireTarget,-lfoTransform.up);
		
		// Empty branch: once rightHand is found, nothing more happens; until then the search
		// repeats every frame that modelTransform is set.
		if (rightHand) {
		} else if (modelTransform) {
			rightHand = deepSearch.Find(modelTransform, "R_Hand");
			model2.parent = rightHand;
			model2.ResetLocalTransform();

		}

	}
	
	override public void Cooldown() {
		Reload();
	}

	override public void Reload() {
			// Adds 10 per second while below maxClip and may overshoot by one frame's worth, e.g.
			// 99.9 plus 0.02 s gives 100.1.
			if (clip < maxClip ) {	
				clip += Time.deltaTime * 10;
			}
	}

	override public void Main () {		
	}

}
