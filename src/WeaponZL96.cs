/*
 * Charged beam weapon with two phases of 3 seconds each. Fire(target), with a full clip and the
 * target in angle, empties the clip, spawns a muzzle flash and starts HoldPos; FinishCharging then
 * marks it charged. StopFire triggers DoFire, which freezes input and movement, spawns the
 * networked beam and runs HoldPos again while the lighting returns, until FinishFiring restores
 * control. HoldPos reads absorb and fadeTime, set by the phase that started it, to choose which
 * way the lighting moves.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponZL96 : Weapons
{
	public Transform lazerMuzzleFlash;

	Vector3 holdPos;
	Quaternion emitDirection;
	Transform flashClone;

	bool isCharged;
	bool isCharging;
	bool absorb;
	float fadeTime;

	public WeaponZL96()
	{
		isCharged = false;
		isCharging = false;
		absorb = false;
	}
	
	public override void Fire (Transform target)
	{
		if (!inAngle) return;
		if (clip < maxClip) return;
		if (isCharged) return;
		if (isCharging) return;

		clip = minClip;
		holdPos = lfoTransform.position;
		emitDirection = ejectPoint.rotation;

		absorb = true;
		fadeTime = Time.time;

		audioSrc.PlayOneShot(fireClip);
		flashClone = (Transform) GameObject.Instantiate(lazerMuzzleFlash, ejectPoint.position, ejectPoint.rotation);
		// HoldPos darkens the scene over the 3 s charge and keeps the flash in its starting
		// direction while parented to the eject point.
		InvokeRepeating ("HoldPos", 0.01f, 0.01f);
		flashClone.parent = ejectPoint;

		isCharging = true;
		Invoke ("FinishCharging", 3);
	}

	public void HoldFlash()
	{
		if(flashClone)
			flashClone.rotation = emitDirection;
	}

	public void FinishCharging()
	{
		isCharged = true;
		isCharging = false;

		// Cancels every repeating call on this component, including HoldPos.
		CancelInvoke ();
	}

	public override void StopFire (Transform discard)
	{
		if (!inAngle) return;
		if (!isCharged) return;

		DoFire ();
	}

	public void DoFire()
	{
		if (!isCharged) return;

		holdPos = lfoTransform.position;
		emitDirection = ejectPoint.rotation;

		// Input and movement stay off until FinishFiring runs 3 s later, the place in this class
		// that turns them back on.
		PlayerInfos.DisableInput ();
		lfoTransform.SendMessage ("DisableMovement", true);
		InvokeRepeating ("HoldPos", 0.01f, 0.01f);
		Invoke ("FinishFiring", 3);

		GameObject projFlash = Network.Instantiate (projectile, ejectPoint.position, ejectPoint.rotation, NetX.projGroup) as GameObject;
		projFlash.transform.GetComponent<ProjectileBeamLaser>().damage = damage;
		projFlash.transform.GetComponent<ProjectileBeamLaser>().ejectPoint = ejectPoint;
		projFlash.transform.GetComponent<ProjectileBeamLaser>().pId = playerId;

		absorb = false;
		fadeTime = Time.time;
	}

	public void FinishFiring()
	{
		PlayerInfos.EnableInput ();
		lfoTransform.SendMessage ("DisableMovement", false);

		CancelInvoke ();
		isCharged = false;
	}

	public void HoldPos()
	{
		if(flashClone)
			flashClone.rotation = emitDirection;

		// Holds the body at a slow backward drift of one unit per second while charging and firing.
		lfoTransform.rigidbody.velocity = -lfoTransform.forward;

		// lerpVal runs from 0 to 1 over the 3 s after fadeTime, e.g. 0.5 at 1.5 s; Mathf.Lerp and
		// Color.Lerp clamp it, so later calls hold the end values.
		float lerpVal = (Time.time-fadeTime)/3;

		if (absorb) 
		{
			RenderSettings.fogDensity = Mathf.Lerp (GameSetup.fogDense, 0.0003f, lerpVal);
			RenderSettings.fogColor = Color.Lerp (GameSetup.fogColor, Color.black, lerpVal);
			RenderSettings.ambientLight = Color.Lerp (GameSetup.ambientColor, Color.gray, lerpVal);
			GameSetup.sunObject.intensity = Mathf.Lerp (GameSetup.sunInt, 0, lerpVal);
		} 
		else 
		{
			RenderSettings.fogDensity = Mathf.Lerp (0.0003f, GameSetup.fogDense, lerpVal);
			RenderSettings.fogColor = Color.Lerp (Color.black, GameSetup.fogColor, lerpVal);
			RenderSettings.ambientLight = Color.Lerp (Color.gray, GameSetup.ambientColor, lerpVal);
			GameSetup.sunObject.intensity = Mathf.Lerp (0, GameSetup.sunInt, lerpVal);
		}
	}

	public override void Cooldown ()
	{
		Reload ();
	}

	public override void Reload ()
	{
		if (clip >= maxClip) return;
		if (isCharging) return;
		if (isCharged) return;

		// Refills from empty in coolTime seconds: 100 / 0.5 adds 200 per second. No refill happens
		// while charging or while holding a charge.
		clip += Time.deltaTime * (maxClip / coolTime);
	}

	public void OnDisable()
	{
		// Puts the scene lighting back to the GameSetup values so a weapon disabled mid-effect
		// leaves the scene as it was.
		RenderSettings.fogDensity = GameSetup.fogDense;
		RenderSettings.fogColor = GameSetup.fogColor;
		RenderSettings.ambientLight = GameSetup.ambientColor;
		GameSetup.sunObject.intensity = GameSetup.sunInt;
	}

	public override void Main ()
	{
	}
}
