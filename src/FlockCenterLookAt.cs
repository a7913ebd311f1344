/*
 * After each frame's updates, turns this object toward the "ab" component's flockCenter, offset by
 * the controller's position. It does nothing without a controller.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FlockCenterLookAt : MonoBehaviour
{
	public Transform boidController;

	public virtual void LateUpdate()
	{
		if (boidController != null)
		{
			var flockCenter = RuntimeServices.GetProperty(boidController.GetComponent("ab"), "flockCenter");
			transform.LookAt((Vector3)flockCenter + boidController.transform.position);
		}
	}

	public virtual void Main() { }
}
