/*
 * While the "Upright" axis reads exactly 1, two opposite forces one unit above and below the
 * centre rotate the body toward rightingForce's direction without any net push.
 */
using UnityEngine;

[System.Serializable]
public class KeepUpright : MonoBehaviour {
	public Vector3 rightingForce = Vector3.up * 5;

	private bool keepUpright = false;

	public void FixedUpdate() {
		if(keepUpright) {
			rigidbody.AddForceAtPosition(rightingForce,transform.TransformPoint(Vector3.up));
			rigidbody.AddForceAtPosition(rightingForce * -1,transform.TransformPoint(-Vector3.up));
		}
		if(Input.GetAxis("Upright") == 1)
		{
			keepUpright = true;
		}
		else {
		keepUpright = false;
		}
	}
}
