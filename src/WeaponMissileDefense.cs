/*
 * Interceptor that fires only with a full clip and inAngle. It launches one laser projectile at
 * each missile whose follow target is this craft, or one at lockTarget if no missile is aimed
 * here. Firing then empties the clip, and Cooldown refills it at 10 per second.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponMissileDefense : Weapons
{
	public override void Fire(Transform lockTarget)
	{
		if (!inAngle)
			return;

		if (clip < maxClip)
			return;

		// Missiles are matched through the ProjectileFollow component's targetTransform.
		Transform[] missileList = GameSetup.MissileTransforms();
		bool foundLock = false;
		foreach (Transform missile in missileList)
		{
			ProjectileFollow projectileScript = missile.GetComponent<ProjectileFollow>();

			// One laser is launched for every missile that follows this craft.
			if (projectileScript.targetTransform == lfoTransform)
			{
				foundLock = true;
				Transform proj = ((GameObject)Network.Instantiate(projectile, ejectPoint.position, ejectPoint.rotation, NetX.projGroup)).transform;
				ProjectileFollowLaser projectileFollow = proj.GetComponent<ProjectileFollowLaser>();

				projectileFollow.damage = damage;
				projectileFollow.pId = playerId;
				projectileFollow.targetTransform = missile;

				projectileFollow.SetVals();
				//so it will shoot down missiles
			}
		}
		// With no incoming missile, the shot goes at the given lock target instead, which may be
		// null.
		if (!foundLock)
		{
			Transform proj = ((GameObject)Network.Instantiate(projectile, ejectPoint.position, ejectPoint.rotation, NetX.projGroup)).transform;
			ProjectileFollowLaser projectileFollow = proj.GetComponent<ProjectileFollowLaser>();

			projectileFollow.damage = damage;
			projectileFollow.pId = playerId;
			projectileFollow.targetTransform = lockTarget;
			projectileFollow.SetVals();      //so it will shoot down missiles
		}

		startCool = Time.time;
		// Emptying forces a full refill first. For example, a gap of 100 between minClip and
		// maxClip takes about 10 s.
		clip = minClip;
	}

	public override void Cooldown()
	{
		this.Reload();
	}

	public override void Reload()
	{
		if (clip >= maxClip) return;
		//don't do anything else
		clip = clip + Time.deltaTime * 10;
	}

	public override void Main()
	{
	}
}
