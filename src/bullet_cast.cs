/*
 * Short-lived bullet, destroyed after 2 seconds or on its first trigger contact that X3d.CheckCol
 * does not reject; SetNetworkValues sets its velocity from outside.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(DontGoThroughThings))]
[AddComponentMenu("Projectiles/Bullet")]
public class bullet_cast : MonoBehaviour
{
	public float damageAmount = 5;
	float timer;
	public float playerSpawner = -1;
	public string spawnName;	

	public void Start()
	{
		timer = Time.time;
		
		GetComponent<DontGoThroughThings>().CheckState(false);
		
		Destroy(gameObject, 2);
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if (X3d.CheckCol(other.gameObject)) return;

		Destroy (gameObject);
	}

	public void SetNetworkValues(Vector3 veloc)
	{
		rigidbody.velocity = veloc;
	}

	public void Main(){}
}
