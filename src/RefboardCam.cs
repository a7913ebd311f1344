/*
 * Orbit camera behind target. LateUpdate turns it with the mouse while the cursor is locked, and
 * eases it back to its starting local pose once there has been no horizontal mouse input for 2
 * seconds. It eases distance toward prevDist, which the scroll wheel sets, and adds offsets from
 * Strafe and Zoom. DeathCamera detaches it and keeps it aimed at an explosion point.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Refboard camera")]
public class RefboardCam:MonoBehaviour
{
    public Transform target;
    public float distance=2.5f;
    /// <summary>
    /// The distance wanted; distance moves 10% of the way to it each frame.
    /// </summary>
    private float prevDist=2.5f;

	public float horizontal=0.0f;
	public float vertical=0.0f;
	public float speedDist=0.0f;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
   
	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	
	public bool canSnap=true;
	
	private float x =0.0f;
	private float y =0.0f;
	private float timeOut=0.0f;
	
	private Quaternion origiRot;
	private Vector3 origiPos;

	private bool dead=false;
	private Vector3 explodeTarget;

	private float xVelocity = 0.0f;
	private float yVelocity = 0.0f;

    private Vector3 primaryTarget;
    private Transform secondaryTarget;

    private Vector3 deathLocation;
    private Vector3 lastLocal;
    private Transform transformParent;
   
    /// <summary>
    /// These initial values are replaced in Awake.
    /// </summary>
    private Vector2 slideView=new Vector2(3,5);
    private Vector2 minMaxDist=new Vector2(-10,50);
    
    private Vector3 personCamLocation=new Vector3(0.2282553f,0.7664795f,1.364258f*-1);
    
    public void Awake () 
	{
		var angles = transform.eulerAngles;
	    x = angles.y;
		y = angles.x;
			
		origiRot=transform.localRotation;
		origiPos=transform.localPosition;
		
		if(rigidbody){rigidbody.freezeRotation = true;}
		
		primaryTarget=target.position;
	    transformParent=transform.parent;

		slideView=new Vector2(0,0.5f);
		minMaxDist=new Vector2(0.5f,2.5f);
	}   
   
   
    
   public void LateUpdate() 
   {
   
		if(target && !dead)
		{
			if(Input.GetAxis("Mouse X")!=0)
			{
				timeOut=Time.time;
			}
			// Moves 1% toward the starting pose each frame, then reloads x and y from it so mouse
			// orbiting resumes from there.
			if(Time.time - timeOut >2 && canSnap)
			{
				transform.localRotation=Quaternion.Lerp(transform.localRotation,origiRot,0.01f);
				transform.localPosition=Vector3.Lerp(transform.localPosition,origiPos,0.01f);	
				var angles = transform.eulerAngles;
			    x = angles.y;
				y = angles.x;
			}
			if(Screen.lockCursor)
			{
				// A Mouse X of 1 adds 250 * 0.02 = 5 degrees.
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				// eulerAngles gives the resynced pitch as 0..360, so it is taken as -180..180 first.
				y = ClampAngle(Mathf.DeltaAngle(0, y), yMinLimit, yMaxLimit);
			}


            primaryTarget=target.position;

			distance=Mathf.Lerp(distance,prevDist,0.1f);
			
		    var rotation = Quaternion.Euler(y, x, 0);
	        // With no offsets, distance 2.5 and speedDist 0, the camera sits 2.5 behind the target
	        // along its rotation.
	        var position = rotation * new Vector3(horizontal, vertical, -distance-speedDist) + primaryTarget;
	        
		    transform.rotation = rotation; 
		    transform.position = position; 
		    transform.Translate(Vector3.right*slideView.x);
		    transform.Translate(Vector3.up*slideView.y);
		}
		else if(dead)
		{
			var fromQ=(explodeTarget-transform.position);

			var toQ=Quaternion.LookRotation(fromQ);
			transform.rotation=Quaternion.Lerp(transform.rotation,toQ,0.1f);
			transform.position=deathLocation;
		}
   
      // Scrolling works only strictly inside the range; touching a bound pushes prevDist 0.25 back
      // inside, so 2.5 becomes 2.25 and the 50 set by DeathCamera drops to 2.25 the next frame.
      if(prevDist>minMaxDist.x && prevDist < minMaxDist.y)
      {
         prevDist-=(Input.GetAxis("Mouse ScrollWheel")*2);
      }
      else if(prevDist <= minMaxDist.x)
      {
         prevDist=minMaxDist.x+0.25f;
      }
      else if(prevDist>=minMaxDist.y)
      {
         prevDist=minMaxDist.y-0.25f;
      }
	}

	public static float ClampAngle (float angle,float min,float max) 
	{
         return Mathf.Clamp (angle,min,max);
    }


    public void DeathCamera(bool state,Vector3 explosion)
    {
   		dead=state;
   		explodeTarget=explosion;
   		if(dead)
   		{
   			deathLocation=transform.position;	
   			lastLocal=transform.localPosition;
   			transform.parent=null;
   			prevDist=50;
   		}
   		else
   		{
   			transform.parent=transformParent;
   			transform.localPosition=lastLocal;
   		}
    }
    
    
    public void Strafe(float yaw,float pitch,bool center)
    {
		// Setting timeOut 2.5 seconds back makes the snap condition true at once.
		if(!Mathf.Approximately(yaw,0) || !Mathf.Approximately(pitch,0)){timeOut=Time.time-2.5f;}
			// For example, yaw 1 with prevDist 2 eases horizontal toward 1 over about 0.3 seconds.
			horizontal = Mathf.SmoothDamp(horizontal,yaw*(prevDist/2),ref xVelocity,0.3f);
			vertical = Mathf.SmoothDamp(vertical, pitch/1.3f*(prevDist/2),ref yVelocity,0.3f);
		if(center)
		{		
			// A second damping step in the same call; when both inputs are 0 it pulls both offsets
			// toward 0 faster.
			horizontal = Mathf.SmoothDamp(horizontal,yaw*(prevDist/2),ref xVelocity,0.3f);
			vertical = Mathf.SmoothDamp(vertical, pitch*(prevDist/2),ref yVelocity,0.3f);
		}
    }
   
   
    public void Zoom(int state)
    {
    	// State 1 with prevDist 2 moves speedDist 2.5% of the way toward 2 per call.
    	if(state>0){speedDist=Mathf.Lerp(speedDist,prevDist/2+state,0.025f);}
    	else{speedDist=Mathf.Lerp(speedDist,0,0.025f);}
    }
    
    public void SetActiveState(bool active)
    {
    	gameObject.SetActiveRecursively(active);
    }
}
