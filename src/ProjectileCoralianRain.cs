/*
 * Grows from startSize to maxSize over fireTime seconds, then fires five volleys of two sprayed
 * projectiles each, 0.2 s apart, and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileCoralianRain : MonoBehaviour
{

	public float maxSize = 2;
	public float startSize = 1;
	public float fireTime = 0.5f;
	public GameObject projectile;
	private Transform trans;
	private float born;
	public void Awake ()
	{
		trans = transform;
	}
	public void Start ()
	{
		Invoke ("Fire", fireTime);
		born = Time.time;
		// Lives until just after the last volley (fireTime + 0.8 s).
		Destroy (gameObject, fireTime + 1);
	}
	
	public void Fire ()
	{
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
		// The four later volleys follow the first at 0.2, 0.4, 0.6 and 0.8 s.
		Invoke ("EFire", 0.2f);
		Invoke ("EFire", 0.4f);
		Invoke ("EFire", 0.6f);
		Invoke ("EFire", 0.8f);
	}
	
	public void EFire ()
	{
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
	}
	/// <summary>
	/// Vector3.Lerp clamps t at 1, so the scale holds at maxSize after fireTime. With the defaults,
	/// 0.25 s in gives a scale of 1.5.
	/// </summary>
	public void Update ()
	{
		// Grows from startSize to maxSize by the first volley.
		trans.localScale = Vector3.Lerp (Vector3.one * startSize, Vector3.one * maxSize, (Time.time - born) / fireTime);
	}
}
