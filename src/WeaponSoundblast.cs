/*
 * Fires one networked special projectile, only when the clip mirrored from
 * PlayerInfos.specialCharge is full, no swell is running and none already exists. Firing spends
 * maxClip of that shared charge.
 */
using UnityEngine;
using System;
[Serializable]
public class WeaponSoundblast : Weapons {


	public WeaponSoundblast(){

	}

	[ContextMenu("Test Swell")]
	public void TestFire(){
		clip = maxClip;
		Fire(null);
	}

	public override void Fire(Transform target){
		if(clip < maxClip)
			return;
		if(GameSetup.isSwelling)
			return;
		if(ProjectileSoundblast.doesExist)
			return;
		clip = minClip;
		PlayerInfos.specialCharge -= maxClip;
		Network.Instantiate(projectile,transform.position, Quaternion.identity, NetX.projGroup);
	}

	public override void ExtendedUpdate ()
	{
		// The clip is overwritten from the shared charge on every update, so the shared value
		// decides readiness.
		clip = PlayerInfos.specialCharge;
	}

	public override void Main ()
	{
		
	}
}
