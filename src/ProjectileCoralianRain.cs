using UnityEngine;

[System.Serializable]
public class ProjectileCoralianRain : MonoBehaviour
{

	public float maxSize = 2;
	public float startSize = 1;
	public float fireTime = 0.5f;
	public GameObject projectile;
	private Transform trans;
	public void Awake ()
	{
		trans = transform;
	}
	public void Start ()
	{
		Invoke ("Fire", fireTime);
		// Lives for twice fireTime; with the default 0.5 it is gone at 1.0 s, when the last volley
		// has fired at 1.3 s.
		Destroy (gameObject, fireTime * 2);
	}
	
	public void Fire ()
	{
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
		Instantiate (projectile, trans.position, Quaternion.LookRotation (X3d.SprayDir (0.25f, trans), Vector3.up));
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
	public void Update ()
	{
		// The fraction depends only on frame time, not age, so the scale stays near startSize
		// instead of growing steadily.
		trans.localScale = Vector3.Lerp (Vector3.one * startSize, Vector3.one * maxSize, Time.deltaTime * fireTime);
	}
}
