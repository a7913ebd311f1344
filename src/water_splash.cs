/*
 * On collision with anything not named "Bounds", sends a Damage message up the hit object's
 * hierarchy and spawns a splash, at most once per half second.
 */
using UnityEngine;

[System.Serializable]
public class water_splash : MonoBehaviour 
{
	public ParticleEmitter splash;
	private float splashTimer;

	public virtual void Start()
	{
		splashTimer = Time.time;
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if ((collision.gameObject.name != "Bounds" && (Time.time - splashTimer) > 0.5f))
		{
			Damage splashDamage = new Damage(1000, -4, 0);
			collision.gameObject.SendMessageUpwards("ApplyDamage", splashDamage, SendMessageOptions.DontRequireReceiver);
			Instantiate(splash, collision.transform.position, transform.rotation);
			splashTimer = Time.time;
		}
	}

	public virtual void Main()
	{
	}
}
