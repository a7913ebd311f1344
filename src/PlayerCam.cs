/*
 * Orbit camera around target, turned by the mouse only while the cursor is locked. Each LateUpdate
 * builds a rotation from yaw x and pitch y and places the camera behind the target at Distance
 * plus speedDist, offset by horizontal and vertical. It then shifts by slideView and pulls in
 * front of geometry between the target and the camera. It also lifts off any surface just below.
 * The scroll wheel sets prevDist, which Distance chases, and Strafe and Zoom adjust offsets from
 * outside.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Player Camera")]
public class PlayerCam : MonoBehaviour
{
	public Transform target;
	public float Distance = 10.0f;
	private float prevDist = 10.0f;
	public float horizontal = 0f;
	public float vertical = 0f;
	public float speedDist = 0;

	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public int yMinLimit = -20;
	public int yMaxLimit = 80;

	public bool canSnap = true;
	public float x = 0.0f;
	public float y = 0.0f;
	private float timeOut = 0.0f;

	private Quaternion origiRot;
	private Vector3 origiPos;
	private bool dead = false;
	private Vector3 explodeTarget;

	private float xVelocity = 0f;
	private float yVelocity = 0f;

	private Vector3 primaryTarget;
	private Transform secondaryTarget;
	private Vector3 lastLocal;
	private Transform transformParent;

	private Vector2 slideView = new Vector2(0.0f, 0.5f);

	public Vector2 minMaxDist = new Vector2(0.5f, 2.5f);
	public LayerMask layerMask = -524289;
	public float fDist;

	public void Awake ()
	{
	    Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
	    
	    origiRot = transform.localRotation;
	    origiPos = transform.localPosition;
	    
	    primaryTarget = target.position;
	    transformParent = transform.parent;
	}

	public void LateUpdate ()
	{
		if (target && !dead) {
			if (Screen.lockCursor)
			{
				// Dividing by timeScale keeps mouse turning speed the same in slow motion.
				x += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * (1 / Time.timeScale);
				y -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * (1 / Time.timeScale);
			}
		    
		    y = Mathf.Clamp (y, yMinLimit, yMaxLimit);
		    
		    primaryTarget = target.position;
		    
		    RaycastHit hit;
		    
		    // Distance closes 10% of its gap to prevDist each frame, so a scroll eases in instead
		    // of jumping.
		    Distance = Mathf.Lerp(Distance, prevDist, 0.1f);
		    
		    Quaternion rotation = Quaternion.Euler (y, x, 0);
		    
		    // For example, Distance 2, speedDist 0.5 and zero offsets put the camera 2.5 units
		    // behind the target along the rotated back axis.
		    Vector3 position = rotation * new Vector3(horizontal, vertical, Distance * -1 - speedDist) + primaryTarget;
		    
		    transform.rotation = rotation;
		    transform.position = position;
		   	
		   	transform.Translate(Vector3.right * slideView.x);
		   	transform.Translate(Vector3.up * slideView.y);
		   	
			// The line starts half a unit along the target's up axis, and the camera is then
			// placed 0.3 past the hit toward the target.
			if (Physics.Linecast(primaryTarget + target.up * 0.5f, transform.position, out hit, layerMask))
			{
				transform.position = hit.point + transform.forward * 0.3f;
			}
			
			if (Physics.Raycast(transform.position, -transform.up, out hit, 0.3f, layerMask))
			{
				transform.position = hit.point + hit.normal * 0.3f;
			}
		}
		
		// This runs even when there is no target. Each scroll unit moves prevDist by 2, clamped to
		// minMaxDist, which is 0.5 to 2.5 by default.
		prevDist -= Input.GetAxis("Mouse ScrollWheel") * 2;
		
		if (prevDist <= minMaxDist.x)
			prevDist = minMaxDist.x;
		else if (prevDist >= minMaxDist.y)
			prevDist = minMaxDist.y;
	}

	public static float ClampAngle (float Angle, float Min, float Max) { return Mathf.Clamp(Angle, Min, Max); }

	public void Strafe (float yaw, float pitch, bool center) {
		if (!Mathf.Approximately(yaw, 0) || !Mathf.Approximately(pitch, 0))
			timeOut = Time.time - 2.5f;
			
		// The targets scale with half of prevDist, so at prevDist 2 a yaw of 1 aims horizontal at
		// 1. With center set, a second step runs and pitch is no longer divided by 1.3.
		horizontal = Mathf.SmoothDamp(horizontal, yaw * (prevDist / 2), ref xVelocity, 0.3f);
		vertical = Mathf.SmoothDamp(vertical, pitch / 1.3f * (prevDist / 2), ref yVelocity, 0.3f);
		
		if (center)
		{
			horizontal = Mathf.SmoothDamp(horizontal, yaw * (prevDist / 2), ref xVelocity, 0.3f);
			vertical = Mathf.SmoothDamp(vertical, pitch * (prevDist / 2), ref yVelocity, 0.3f);
		}
	}

	public void Zoom (bool state)
	{
		// Each call moves speedDist 2.5% of the way, so it changes only while it is called every
		// frame.
		if (state) speedDist = Mathf.Lerp(speedDist, prevDist / 2, 0.025f);
		else speedDist = Mathf.Lerp(speedDist, 0, 0.025f);
	}
}
