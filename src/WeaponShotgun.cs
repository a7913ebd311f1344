/*
 * Shotgun weapon that fires eight pellets on each press. Every pellet is both a physical
 * projectile launched with the shooter's velocity and an instant raycast that delivers damage;
 * each shot also spawns a shell casing and a muzzle flash. Fire is the local path and is gated by
 * aim angle, a 0.1 s refire timer, a press latch that StopFire clears, and the clip. NetworkFire
 * repeats only the visual spawns, with no raycasts, no clip cost and no timing checks, and
 * NetworkStopFire clears its latch. Each local shot spends 20 clip, Cooldown refills it through
 * Reload, and ExtendedUpdate attaches the weapon to the model's right-hand bone.
 */
using UnityEngine;
using System;

[Serializable]
public class WeaponShotgun : Weapons {

	public Transform muzzleFlash;
	public GameObject casingEject;

	/// <summary>
	/// Time.time of the last local shot, compared against bulletCooldown in Fire.
	/// </summary>
	private float bulletTimer;
	/// <summary>
	/// Cached hand bone; it stays null until ExtendedUpdate finds it under modelTransform, and
	/// after that the lookup is skipped.
	/// </summary>
	private Transform rightHand;
	public float bulletCooldown = 0.1f;
	public LayerMask bulletLayerMask;

	/// <summary>
	/// Passed to every X3d.SprayDir call, once per pellet.
	/// </summary>
	public float sprayAngle = 0.03f;
	/// <summary>
	/// Latch set by a shot and cleared only by StopFire or NetworkStopFire, so holding the trigger
	/// gives one shot per press.
	/// </summary>
	private bool hasFired = false;
	
	private float audioTimer;

	public override void Fire(Transform target){
		if(!inAngle)
			return;
		// Refire gate: with the last shot at 5.00 s, a call at 5.08 s gives 0.08 <= 0.1 and
		// returns, while a call at 5.11 s goes on.
		if(Time.time - bulletTimer <= bulletCooldown)
			return;
		if(hasFired)
			return;
		// With an empty clip the cooldown clock restarts and hasFired is left unset, so a later
		// call in the same press can still fire once the clip climbs above minClip.
		if(clip <= minClip){
			startCool = Time.time;
			return;
		}
		bulletTimer = Time.time;
		hasFired = true;
		// All eight directions are drawn once and reused for both the spawned pellet and its
		// damage raycast, so each visible pellet and its hit test follow the same line.
		Vector3 tDir0 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir1 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir2 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir3 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir4 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir5 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir6 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir7 = X3d.SprayDir(sprayAngle, ejectPoint);
		PlayBulletFire();
		FlashEffect();
		GameObject clone;
		bullet_cast clScript;
		// For each pellet, the clone faces its direction and ignores the shooter's collider so it
		// cannot strike the firing craft at spawn. Its velocity is the shooter's velocity plus 500
		// along the direction. For example, a shooter moving at 20 straight ahead gives a forward
		// pellet a speed of 520.
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir0,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir0 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir1,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir1 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir2,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir2 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir3,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir3 * 500;


		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir4,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir4 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir5,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir5 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir6,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir6 * 500;

		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir7,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir7 * 500;

		// Casing spawns half a unit behind the eject point, moves at the shooter's velocity plus 5
		// toward the eject point's left, and is destroyed after 2 seconds.
		clone = Instantiate(casingEject,ejectPoint.position - ejectPoint.forward / 2,ejectPoint.rotation) as GameObject;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint.right * -5;
		Destroy(clone, 2);
		RaycastHit rayHit = new RaycastHit();
		// One Damage object is built once and sent for every ray, so a target struck by three of
		// the eight rays receives ApplyDamage three times.
		Damage appliedDamage = new Damage(damage, playerId, PlayerInfos.playerTeam, ejectPoint.position);
		// DrawRay only shows the 3000-unit line in the editor's scene view and does not affect
		// hits.
		Debug.DrawRay(ejectPoint.position, tDir0 * 3000);
		// Only the first collider on bulletLayerMask within 3000 units counts for each ray.
		// SendMessageUpwards calls ApplyDamage on the hit object and its parents, and
		// DontRequireReceiver lets objects without that method be skipped without an error.
		if (Physics.Raycast (ejectPoint.position,tDir0, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage",  appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir1 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir1, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir2 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir2, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir3 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir3, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir4 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir4, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir5 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir5, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir6 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir6, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		Debug.DrawRay(ejectPoint.position, tDir7 * 3000);
		if (Physics.Raycast (ejectPoint.position,tDir7, out rayHit, 3000, bulletLayerMask)){
			if(DebugConsole.debugMode)DebugConsole.Message("I hit "+rayHit.transform.name);
			rayHit.transform.SendMessageUpwards ("ApplyDamage", appliedDamage, SendMessageOptions.DontRequireReceiver);
		}
		// The whole eight-pellet shot costs 20. Because Fire only checks clip <= minClip, a clip
		// at minClip + 5 still fires and ends at minClip - 15.
		clip -= 20;
		startCool = Time.time;
		// Emptying the clip pushes startCool coolTime * 3 seconds into the future, while an
		// ordinary shot sets it to now.
		if(clip <= minClip)
			startCool = Time.time + coolTime * 3;
		
	}

	public override void StopFire (Transform target)
	{
		// Clearing the latch lets the next Fire call shoot again, once the refire timer and the
		// clip allow it.
		hasFired = false;
	}

	public override void NetworkFire ()
	{
		// This uses the same latch as Fire; NetworkStopFire is what releases it here.
		if(hasFired)
			return;
		hasFired = true;
		
		// These directions come from fresh SprayDir calls, so the spread is drawn anew on this
		// side.
		Vector3 tDir0 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir1 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir2 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir3 = X3d.SprayDir(sprayAngle, ejectPoint);

		Vector3 tDir4 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir5 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir6 = X3d.SprayDir(sprayAngle, ejectPoint);
		Vector3 tDir7 = X3d.SprayDir(sprayAngle, ejectPoint);
		
		FlashEffect();
		PlayBulletFire();
		GameObject clone;
		bullet_cast clScript;
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir0,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir0 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir1,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir1 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir2,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir2 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir3,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir3 * 500;


		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir4,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir4 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir5,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir5 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir6,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir6 * 500;
		
		clone = Instantiate(projectile, ejectPoint.position, Quaternion.LookRotation(tDir7,Vector3.up)) as GameObject;
		clScript = clone.GetComponent(typeof(bullet_cast)) as bullet_cast;
		Physics.IgnoreCollision(clone.collider, lfoTransform.collider);
		clScript.playerSpawner = playerId;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + tDir7 * 500;
		
		clone = Instantiate(casingEject,ejectPoint.position - ejectPoint.forward / 2,ejectPoint.rotation) as GameObject;
		clone.rigidbody.velocity = lfoTransform.rigidbody.velocity + ejectPoint.right * -5;
		Destroy(clone, 2);
	}

	public override void NetworkStopFire ()
	{
		hasFired = false;
	}
	
	public void PlayBulletFire(){
		audioSrc.PlayOneShot(fireClip);
	}
	
	public void FlashEffect(){
		// The muzzle flash keeps the eject point's aim but gets a random roll; the int overload of
		// Random.Range gives a whole degree from 0 to 359.
		Quaternion newRot = ejectPoint.rotation;
		Vector3 angles = newRot.eulerAngles;
		angles.z = UnityEngine.Random.Range(0,360);
		newRot.eulerAngles = angles;
		
		Transform clone;
		clone = Instantiate(muzzleFlash,ejectPoint.position,newRot) as Transform;
		// Parenting to ejectPoint keeps the flash on the muzzle while the weapon moves during its
		// 0.05 to 0.07 s life.
		clone.parent = ejectPoint;
		Destroy(clone.gameObject,UnityEngine.Random.Range(0.05f,0.07f));
	}

	public override void Cooldown ()
	{
		Reload();
	}

	public override void Reload ()
	{
		// Each call adds Time.deltaTime * 10. Called every frame, this refills 10 per second, so
		// one 20-unit shot takes about 2 seconds to recover.
		if(clip >= maxClip)
			return;
		clip += (Time.deltaTime * 10);
	}

	public override void ExtendedUpdate()
	{
		// Once rightHand is set, the first branch does nothing. Until then, each update where
		// modelTransform exists searches it for "R_Hand", reparents the weapon there and resets
		// its local position, rotation and scale.
		if(rightHand){
		}else if(modelTransform){
			rightHand = deepSearch.Find(modelTransform,"R_Hand");
			transform.parent = rightHand;
			X3d.ResetLocalTransform(transform);
		}
	}

	public override void Main()
	{

	}

}
