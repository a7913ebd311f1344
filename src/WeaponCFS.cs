/*
 * Runs a time-slowing special: clip mirrors PlayerInfos.specialCharge each update. Fire requires a
 * full charge, spends maxClip, sets the game time scale to slowScale and clears ignoreTime again
 * after seven seconds via Invoke.
 */
using UnityEngine;

[System.Serializable]
public class WeaponCFS : Weapons {
	public float slowScale;

	public WeaponCFS() {
		slowScale = 0.2f;
	}
	
	[ContextMenu("Test CFS")]
	public void TestFire() {
		clip = maxClip;
		Fire(null);
	}
	
	override public void Fire(Transform target) {
		if (clip < maxClip) {
			return;
		}
		// Refuses to fire while time is already slowed, so slowdowns cannot stack.
		if (Time.timeScale < 1) {
			return;
		}
		PlayerInfos.ignoreTime = true;
		clip = minClip;
		PlayerInfos.specialCharge -= maxClip;
		GameSetup.SetTime(slowScale);
		Invoke("FinishFiring", 7);
	}
	
	override public void ExtendedUpdate() {
		clip = PlayerInfos.specialCharge;	
	}
	
	public void FinishFiring() {
		PlayerInfos.ignoreTime = false;
	}
	
	override public void Main () {
		
	}
}
