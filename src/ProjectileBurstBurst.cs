/*
 * Runs one fragment released by a burst missile. The fragment curls by rotSpeed for straightTime
 * seconds, then flies straight until its random fade time of 0.8–1.2 s stops it. On the owner it
 * explodes at that same moment or on its first valid trigger contact. LocalExplode runs at most
 * once and spawns both a networked explosion and a local one flagged as the player's own. The
 * object is destroyed after 2 s in every case.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileBurstBurst : MonoBehaviour
{
	public Transform trans;
	public TrailRenderer trail;
	public string netSpawnMissile = "NetworkProjectiles/missile_explode3";
	public bool isMine = false;
	public float transSpeed = 100;
	public Vector3 rotSpeed = new Vector3(0, -90, 0);
	private float straightTime = 0.5F;
	private bool isExploding = false;
	private bool startFade;
	private bool goStraight = false;
	public void Start ()
	{
		float fadeTime = Random.Range (0.8f, 1.2f);
		Invoke ("FadeTrail", fadeTime);
		// Uses the same fadeTime as FadeTrail, so the explosion happens where the fragment stops
		// moving.
		if (isMine)
			Invoke ("LocalExplode", fadeTime);
		Invoke ("GoStraight", straightTime);
		Destroy (gameObject, 2);
	}
	
	public void FadeTrail ()
	{
		startFade = true;
	}
	
	public void GoStraight ()
	{
		goStraight = true;
	}
	
	public void Update ()
	{
		trail.time = 1;
			
		// Movement stops once fading or exploding begins.
		if (!startFade && !isExploding) {
			if (!goStraight)
				trans.Rotate (rotSpeed * Time.deltaTime);
			trans.Translate (Vector3.forward * Time.deltaTime * transSpeed);
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		if (!isMine)
		return;
		
		if (X3d.CheckCol (other.gameObject))
			return;
			
		// Contacts tagged "missile" never set the fragment off.
		if (other.gameObject.tag == "missile")
			return;
			
		LocalExplode ();
	}
	public void LocalExplode ()
	{
		// Later calls do nothing after the first.
		if (isExploding)
			return;
		isExploding = true;
		GameSetup.NetSpawnObject (netSpawnMissile, trans.position, Quaternion.identity);
	
		// Loads a second, local instance from the same resource path and marks its ExplosionDamage
		// as this player's.
		Transform mExplode = (Transform)Instantiate (Resources.Load(netSpawnMissile, typeof(Transform)), transform.position, Quaternion.identity);
		((ExplosionDamage)mExplode.GetComponent (typeof(ExplosionDamage))).playerSpawner = PlayerInfos.playerIdentity;
		((ExplosionDamage)mExplode.GetComponent (typeof(ExplosionDamage))).isMine = true;
	}
}
