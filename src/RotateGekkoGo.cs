/*
 * Moves the gekkoObject rigidbody each physics step so it orbits the world origin on the Y axis,
 * carrying centerPos round by the same angle it turns. The angle comes only from NetX.time, so
 * equal times give equal poses.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RotateGekkoGo : MonoBehaviour
{
	public Transform rotateObject;
	public Transform gekkoObject;
	private Rigidbody body;
	
	//defaults for levels  including business
	public Vector3 eulerAngleVelocity = new Vector3(0, 100, 0);
	public Vector3 centerPos = new Vector3(6000, 0, 0);
	public float rotMulti = 1;
	
	  public void Start()
	  {
	    // Reads the rigidbody from gekkoObject, not from this object; Start must run before
	    // FixedUpdate uses body.
	    body = gekkoObject.rigidbody;
	    body.inertiaTensorRotation = Quaternion.identity;
	    body.inertiaTensor = new Vector3(1, 1, 1);
	  }

	  public void FixedUpdate()
	  {
	    // Angle in degrees is time modulo one full cycle, divided by rotMulti, so a turn takes 360
	    // times rotMulti units of NetX.time; with rotMulti 2 and time 370 the angle is 185.
	    Quaternion rot = Quaternion.Euler(new Vector3(0, NetX.time % (360f * rotMulti) / rotMulti, 0));
	    body.MoveRotation(rot);
	    // Rotating the offset about the origin keeps the body at a fixed radius, 6000 by default.
	    body.MovePosition(rot * centerPos);
	  }
}
