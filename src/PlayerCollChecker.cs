/*
 * Turns itself off in Awake and does nothing when a collision begins.
 */
using UnityEngine;

public class PlayerCollChecker : MonoBehaviour
{
	public void Awake () { enabled = false; }

	public void OnCollisionEnter (Collision collisionInfo)
	{
	}
}
