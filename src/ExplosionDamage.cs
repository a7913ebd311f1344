/*
 * Pushes and damages every rigidbody inside explosionRadius, scaling damage by distance. Explode
 * runs from Start when isMine is set, or when the SetNetworkVars RPC arrives with the spawner
 * value. Each hit is sent upward as an "ApplyDamage" message carrying playerSpawner, the static
 * PlayerInfos team and the centre; objects without a receiver are skipped.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionDamage : MonoBehaviour {

	public int maxDamage = 100;
	public float explosionRadius = 5.0f;
	public float explosionPower = 20000.0f;
	public float playerSpawner = -5;
	private bool canDamage = false;
	public bool isMine = false;

	public void Start () {
		if (isMine) Explode();
	}

	public void Explode () {
	
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, explosionRadius);
		// A body with several colliders is pushed and damaged once.
		System.Collections.Generic.List<Rigidbody> hitBodies = new System.Collections.Generic.List<Rigidbody>();
		
		foreach (Collider hit in colliders) {
			if (hit.rigidbody && !hitBodies.Contains(hit.rigidbody))
			{
				hitBodies.Add(hit.rigidbody);
				// An upwards modifier of 3 makes the force appear to come from below, so bodies
				// are lifted.
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPos, explosionRadius, 3.0F);
				Vector3 closestPoint = hit.rigidbody.ClosestPointOnBounds(explosionPos);
				float distance = Vector3.Distance(closestPoint, explosionPos);
				
				// Damage falls off linearly from the closest bounds point. With radius 5 and
				// distance 2, 1 − 0.4 = 0.6, giving 60 of 100; at or beyond the radius the damage
				// is 0.
				float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
				hitPoints *= maxDamage;
				Damage recieveDamage = new Damage(hitPoints, playerSpawner, PlayerInfos.playerTeam, explosionPos);
				
				hit.rigidbody.SendMessageUpwards("ApplyDamage", recieveDamage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	[RPC]
	public void SetNetworkVars (float spawner) {
		playerSpawner = spawner;
		Explode();
	}
	
	/// <summary>
	/// Shows the blast radius in the editor when the object is selected.
	/// </summary>
	public void OnDrawGizmosSelected () {
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere (transform.position, explosionRadius);
	}
}
