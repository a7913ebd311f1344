/*
 * Each frame reads the rigidbody's speed and passes it to the optional particle and spearhead
 * effects and to the camera zoom. Only the owning instance publishes it to PlayerInfos.myVeloc.
 */
using UnityEngine;

[System.Serializable]
public class VelocMag : MonoBehaviour {

	public	float	velocityMagnitude;
	
	private	Rigidbody body;
	
	public LFOCam camScript;
	
	public ParticleControl particleController;
	
	public SpearheadTrapar spearheadTrap;

	
	public void Awake () 
	{
		body = rigidbody;
	}

	public void Update () 
	{
		velocityMagnitude = body.velocity.magnitude;
		
		if (particleController)
			particleController.SetYVelocity(velocityMagnitude);
		
		if (spearheadTrap)
			spearheadTrap.SetYVelocity(velocityMagnitude);
	
		// Speed is scaled down before zooming: 250 gives Zoom(0.5).
		camScript.Zoom(velocityMagnitude / 500);
		
	
		if (networkView.isMine)
		{
			PlayerInfos.myVeloc = velocityMagnitude;
		}
	
	}

}
