/*
 * Runs a rideable board once a player stands on it. Update mounts or dismounts on the "Use"
 * button, copies input from static PlayerInfos fields and picks thrust mode or glide mode from the
 * crouch flag. FixedUpdate then applies forces, drag and rotation through TraparPhys.
 * ActivateBoard parents the rider's collider, which RefboardActivator found, to the board and
 * switches cameras, and DeactivateBoard undoes that. The trail and network components are told of
 * each change, and Start looks up PlayerInfos on a scene object named "Generalscripts".
 */
using UnityEngine;

[System.Serializable]
public class PlayerRefboard:MonoBehaviour
{
	public PlayerRefboardTrail trail;
	public RefboardCam orbitCam;
	/// <summary>
	/// True while mounted and not crouching; it selects thrust physics in TraparPhys, and a change
	/// in it sends trail state 3 or 2.
	/// </summary>
	bool onTrapar=false;
	float refForce=300f;
	float pitchSpeed=10,yawSpeed=10,rollSpeed=10;
	float pitch,yaw,roll,jump,sprint;
	bool crouch;
	/// <summary>
	/// Degrees turned per physics step for each unit of pitch, yaw and roll input; TraparPhys
	/// overwrites it every step.
	/// </summary>
	Vector3 rotSpeeds=new Vector3(1,1,1);
	
	float traparLift=50,traparSpeed=250;
	float upForce=50;
	
	bool canUpright=true;
	bool isAttached=false;
	public bool IsAttached(){return isAttached;}
	
	PlayerInfos inputScript;
	public PlayerMovement playerScript;
	Rigidbody body;

	RefboardActivator activateScript;
	NetworkRefboard networkScript;
	public void Awake()
	{
		activateScript=(RefboardActivator)GetComponent(typeof(RefboardActivator));
		networkScript=(NetworkRefboard)GetComponent(typeof(NetworkRefboard));
		// The camera stays inactive until ActivateBoard turns it on.
		orbitCam.SetActiveState(false);
	}
	
	
	public void Start()
	{
		inputScript=(PlayerInfos)GameObject.Find("Generalscripts").GetComponent(typeof(PlayerInfos));
		
		body=rigidbody;
	}
	

	public void Update()
	{
		if(PlayerInfos.OutOfBounds())
		{
			// Detaching first unparents the rider before the board object is network-destroyed.
			if(isAttached)DeactivateBoard();
			DestroyThis();
		}
		
        if(Input.GetButtonDown("Use"))
        {
	        // Dismounting needs PlayerInfos.@lock, but mounting does not; the return keeps the
	        // same press from mounting again below.
	        if(PlayerInfos.@lock && isAttached)
	        {
		       	isAttached=false;
		        activateScript.checkPlayerColl=true;
		        DeactivateBoard();
		        return;
	        }
	        if(!isAttached)
	        {
	        	isAttached=true;
		        activateScript.checkPlayerColl=false;
		        ActivateBoard();
		        trail.EmitState(3);
	        }
        }
        	
		if(!isAttached){return;}
		rigidbody.centerOfMass=new Vector3(0,0,0);
		
		pitch=PlayerInfos.pitch;
		yaw=PlayerInfos.yaw;
		roll=PlayerInfos.roll;
		jump=PlayerInfos.jump;
		sprint=PlayerInfos.sprint;
		crouch=PlayerInfos.crouchBool;
		
		// Crouching selects glide mode, and the trail only changes state on the frame the mode
		// flips.
		if(crouch)
		{
			if(onTrapar){trail.EmitState(2);}
			onTrapar=false;
			
			orbitCam.Strafe(0,0,true);
		}
		else
		{
			if(!onTrapar){trail.EmitState(3);}
			onTrapar=true;
			
			orbitCam.Strafe(yaw,pitch,false);
		}
	}
	
   public void FixedUpdate()
   {
		if(!isAttached){return;}
		
		TraparPhys();
   }
   
   
   
   
   public void TraparPhys()
   {

      if(onTrapar)
      {
         // Thrust mode, for example with sprint 1 and jump 0: forward force is 1500 + 250 = 1750
         // and upward force is 50, and the camera gets Zoom(1).
         OnDrag();
         rigidbody.AddRelativeForce(Vector3.up*traparLift);

         rigidbody.AddRelativeForce(Vector3.forward*(sprint*1500));
         rigidbody.AddRelativeForce(Vector3.forward*(jump*1000));
         rigidbody.AddRelativeForce(Vector3.up*(jump*400));
         
         // The sum is truncated, so sprint 0.6 plus jump 0.3 gives 0 and the camera eases back to
         // rest distance.
         orbitCam.Zoom((int)(PlayerInfos.sprint+PlayerInfos.jump));
         rigidbody.AddRelativeForce(Vector3.forward*traparSpeed);
         
         rotSpeeds=new Vector3(3,4,3);
      }
      else
      {
         rotSpeeds=new Vector3(6,8,6);
         OffDrag();
      }
      // Rotation is in local space in the order pitch, yaw, roll; in glide mode a full yaw input
      // turns 8 degrees per physics step.
      transform.Rotate(Vector3.right*pitch*rotSpeeds.x,Space.Self);
      transform.Rotate(Vector3.up*yaw*rotSpeeds.y,Space.Self);
      transform.Rotate(Vector3.forward*roll*rotSpeeds.z,Space.Self);
   }
   





   public void OnDrag()
   {
	   // Turns part of the falling speed into forward speed. Local y = -10 becomes -8; the 2
	   // removed is divided by 1.5, so z gains about 1.33.
	   Vector3 localVelocity=transform.InverseTransformDirection(body.velocity);
	   if(localVelocity.y<0)
	   {
		   float ySlowness=localVelocity.y;
		   localVelocity.y=localVelocity.y/1.25f;
		   ySlowness-=localVelocity.y;
		   ySlowness=ySlowness/1.5f;
		   
		   localVelocity.z=localVelocity.z+(ySlowness*-1);
	   }
	   body.velocity=transform.TransformDirection(localVelocity);
	   // World-space damping follows: x and z are divided by 1.05 each step, rising speed by 1.05,
	   // and vertical speed by a further 1.01 for each axis above 200 in size.
	   Vector3 velocity=body.velocity;
	   velocity.x=velocity.x/1.05f;
	   body.velocity=velocity;
	   if(body.velocity.x<-200 || body.velocity.x>200)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.01f;
		   body.velocity=velocity;
	   }
	   velocity=body.velocity;
	   velocity.z=velocity.z/1.05f;
	   body.velocity=velocity;
	   if(body.velocity.z<-200 || body.velocity.z>200)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.01f;
		   body.velocity=velocity;
	   }
	   
	   if(body.velocity.y>0)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.05f;
		   body.velocity=velocity;
	   }
	   if(body.velocity.y<-200 || body.velocity.y>200)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.01f;
		   body.velocity=velocity;
	   }
   }
	
	
	
	
	public void OffDrag()
	{
		// Glide mode damps much less than OnDrag: only 1.007 on x and z, and falling speed is only
		// slowed beyond -200.
		Vector3 velocity=body.velocity;
		velocity.x=velocity.x/1.007f;
		body.velocity=velocity;
		velocity=body.velocity;
		velocity.z=velocity.z/1.007f;
		body.velocity=velocity;
       
	   if(body.velocity.y>0)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.01f;
		   body.velocity=velocity;
	   }
	   if(body.velocity.y<-200)
	   {
		   velocity=body.velocity;
		   velocity.y=velocity.y/1.01f;
		   body.velocity=velocity;
	   }
	}

	public void VehiclePlayerHit()
	{
		DeactivateBoard();
	}

	/// <summary>
	/// Needs lastCollider set by RefboardActivator, and snaps the rider to the board's origin.
	/// </summary>
	public void ActivateBoard()
	{
		activateScript.lastCollider.transform.parent=transform;
		activateScript.lastCollider.transform.localPosition=Vector3.zero;
		activateScript.lastCollider.transform.localRotation=Quaternion.identity;
		
		rigidbody.mass=25;
		rigidbody.drag=1;
		rigidbody.angularDrag=10;
		
		playerScript=(PlayerMovement)activateScript.lastCollider.GetComponent(typeof(PlayerMovement));
		
		orbitCam.SetActiveState(true);
		GameSetup.ChangeCam(orbitCam.transform);
		
		playerScript.UseOpenVehicle();
		activateScript.canDeactivate=false;
		
		networkScript.OnBoard();
		
		// Clears the board's roll, then adds an upward velocity change of 4.
		var z=0;
		var angles=transform.rotation;
		Vector3 euler=angles.eulerAngles;
		euler.z=z;
		angles.eulerAngles=euler;
		transform.rotation=angles;
		rigidbody.AddRelativeForce(Vector3.up*4,ForceMode.VelocityChange);
	}



	/// <summary>
	/// Restores the lighter unmounted physics and clears playerScript, and re-enables activator
	/// detection.
	/// </summary>
	public void DeactivateBoard()
	{
		trail.EmitState(2);
		activateScript.lastCollider.transform.parent=null;
		rigidbody.mass=10;
		rigidbody.drag=0;
		rigidbody.angularDrag=0;
		
		orbitCam.SetActiveState(false);
	
		playerScript.StopVehicle();
		playerScript=null;
		activateScript.canDeactivate=true;
		isAttached=false;
        activateScript.checkPlayerColl=true;
	    networkScript.OffBoard();
	}



	public void DestroyThis()
	{
		// Removes this player's buffered RPCs in the board group before the network destroy.
		Network.RemoveRPCs(Network.player,NetX.prefboardGroup);
		Network.Destroy(gameObject);
	}

	public void OnDisable()
	{
		// Turns the trail off whenever the component is disabled.
		trail.EmitState(2);
	}
}
