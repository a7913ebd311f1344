/*
 * Keeps a fast rigidbody from passing through colliders between physics steps. While
 * checkCollision is on, FixedUpdate casts a ray from the last position along this step's movement
 * against the layer mask. On a hit it moves the body back along that path and sends
 * WentThroughSomething upward with the old velocity, unless the hit is an ignored trigger.
 * previousPosition is updated every step, so use SetLastPosition after teleporting, otherwise the
 * jump counts as movement.
 */
using UnityEngine;

[AddComponentMenu("Physics/Dont Go Through Things")]
public class DontGoThroughThings : MonoBehaviour{
// The allowed extent to penetrate another surface before having to handle it as if it were a high speed impact.
	public LayerMask layerMask;
	
	public float skinWidth = 0.1f; 
	
	private float minimumExtent; 
	private float partialExtent; 
	private float sqrMinimumExtent; 
	private Vector3 previousPosition; 
	public Rigidbody myRigidbody;
	public bool checkCollision = false;
	public bool ignoreTriggers = false;

	public void Start () { 
		myRigidbody = rigidbody; 
		previousPosition = myRigidbody ? myRigidbody.position : transform.position; 
		minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
		// With a smallest half-extent of 0.5 and skinWidth 0.1, the body is placed 0.45 short of
		// the hit point.
		partialExtent = minimumExtent * (1.0f - skinWidth);
		sqrMinimumExtent = minimumExtent * minimumExtent; 
	}

	public void FixedUpdate () { 
		if(myRigidbody){
			
			if(checkCollision){
				var movementThisStep = myRigidbody.position - previousPosition;
			 	var movementSqrMagnitude = movementThisStep.sqrMagnitude; 
			

				// Steps shorter than the smallest half-extent are left to normal collision.
				if (movementSqrMagnitude > sqrMinimumExtent) { 
					var movementMagnitude = Mathf.Sqrt(movementSqrMagnitude); 
					RaycastHit hitInfo;
					if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value)) {
						if(hitInfo.collider.isTrigger && ignoreTriggers){ previousPosition = myRigidbody.position; return; }
						myRigidbody.position = hitInfo.point - (movementThisStep/movementMagnitude) * partialExtent;
		 				var newVelocity = myRigidbody.velocity;
						//prevent SetMessageUpwards collect issues
						if(!myRigidbody.isKinematic) myRigidbody.velocity = Vector3.up;
						
						// Receivers get the velocity from before it was replaced.
						SendMessageUpwards("WentThroughSomething", newVelocity, SendMessageOptions.DontRequireReceiver);
				 	} 
				} 
			}
			previousPosition = myRigidbody.position; 	
		}else{
			previousPosition = transform.position;
		}
	}
	public void CheckState(bool state){
		checkCollision = state;
		// Refreshes the cached rigidbody when one is attached.
		if(rigidbody) myRigidbody = rigidbody;
	}
	public bool CheckState(){
		return checkCollision;
	}
	public void SetLastPosition(Vector3 pos){
		previousPosition = pos;
	}
	
	
	public void OnEnable(){
		myRigidbody = rigidbody;
	}
	
	
}
