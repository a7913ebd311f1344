/*
 * Melee weapon whose blade models are attached to the model's hand bones. Each call to
 * Fire(target) drains clip at 7 per second and turns the body toward the target's predicted
 * position; Fire() then strikes, damaging everything near a point ahead of the body, and against a
 * held target also empties the clip. Weapons.Update calls Cooldown, which refills at 10 per
 * second, once coolTime has passed since startCool.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSpearheadMelee : Weapons
{
	public float meleeDistance = 3;
	public Transform rModel;
	public Transform lModel;
	float attackCool;
	Transform rightHand;
	Transform attackTarget;

	public override void Fire ()
	{
		if (clip <= minClip) 
		{
			lfoTransform.SendMessage ("StopMelee");
			return;
		}

		if (!attackTarget) 
		{
			Attack();
			return; 
		}

		Attack ();
		// A strike on a locked target spends the whole clip and restarts the cooldown clock.
		clip = minClip;
		startCool = Time.time;
	}

	public void Attack ()
	{
		//Debug Rays
		Vector3 center = transform.position + transform.forward * 15 + transform.up * 5;
		Debug.DrawLine (center, center + Vector3.forward * meleeDistance);
		Debug.DrawLine (center, center + Vector3.one/1.7f*meleeDistance);
		Debug.DrawLine (center, center + -Vector3.one/1.7f*meleeDistance);
		Debug.DrawLine (center, center + -Vector3.forward*meleeDistance);
		Debug.DrawLine (center, center + Vector3.up*meleeDistance);
		Debug.DrawLine (center, center + Vector3.right*meleeDistance);
		Debug.DrawLine (center, center + -Vector3.right*meleeDistance);
		Debug.DrawLine (center, center + -Vector3.up*meleeDistance);

		// Each collider in the sphere is sent its own damage message, so a body with several
		// colliders is hit once per collider.
		Collider[] nearby = Physics.OverlapSphere (center, meleeDistance);

		foreach (Collider foe in nearby) 
		{
			if(!foe) continue;
			Damage dmg = new Damage(damage, PlayerInfos.playerIdentity, PlayerInfos.playerTeam);
			foe.SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);

			Debug.DrawLine(foe.transform.position, center, Color.red);
		}


		lfoTransform.SendMessage ("MeleeAttack", attackTarget);
		clip -= 10;
	}

	public override void Fire(Transform target)
	{
		attackTarget = target;

		if (clip <= minClip) return;
		lfoTransform.SendMessage ("MeleeReady");

		if (target) 
		{
			Vector3 intercept = target.root.position;

			if(target.root.rigidbody)
				intercept = InterceptCalc.FirstOrderIntercept(lfoTransform.position, lfoTransform.rigidbody.velocity, PlayerInfos.myVeloc, target.position, target.root.rigidbody.velocity);
			Vector3 relativePos = intercept - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation(relativePos);

			lfoTransform.rotation = Quaternion.Lerp(lfoTransform.rotation, targetRotation, Time.deltaTime*10);
		}

		clip -= Time.deltaTime * 7;
		startCool = Time.time;

		// Running dry pushes startCool 3 coolTimes ahead, so refilling begins 4 coolTimes later: 2
		// s with the default 0.5.
		if (clip <= minClip)
			startCool = Time.time+coolTime*3;
	}

	public override void Cooldown ()
	{
		Reload();
	}

	public override void Reload ()
	{
		if (clip >= maxClip) return;
		clip += Time.deltaTime * 10;
	}

	public override void ExtendedUpdate ()
	{
		// Once the right blade bone is found the attachment is done; until then the search repeats
		// each frame.
		if (rightHand)
		{
			return;
		}

		if (modelTransform) 
		{
			rightHand = deepSearch.Find(modelTransform, "R_bladef");

			Transform leftHand = deepSearch.Find(modelTransform, "L_bladef");
			
			rModel.parent = rightHand;
			lModel.parent = leftHand;
			
			X3d.ResetLocalTransform(lModel);
			X3d.ResetLocalTransform(rModel);
		}
	}

	public override void Main ()
	{
	}
}
