/*
 * Decides when the board script runs. The script starts disabled, is enabled when a collider owned
 * by the local player touches the board, and is disabled when that collider leaves. While it runs,
 * the rider's collider hitting anything else dismounts. lastCollider passes the rider to
 * PlayerRefboard, and PlayerRefboard clears checkPlayerColl and canDeactivate while mounted.
 */
using UnityEngine;

[System.Serializable]
public class RefboardActivator:MonoBehaviour
{
	PlayerRefboard boardScript;
	
	public bool checkPlayerColl=true;
	public Collider lastCollider;
	
	public bool canDeactivate=true;
	public void Start()
	{
		boardScript=(PlayerRefboard)GetComponent(typeof(PlayerRefboard));
		boardScript.enabled=false;
	}
	
	public void OnCollisionEnter(Collision other)
	{
		if(!enabled){return;}
		// All of these must hold: both roots are networked and owned locally, the board is not
		// already running, and detection is allowed.
		if(other.transform.root.networkView && networkView.isMine && !boardScript.enabled && checkPlayerColl && other.transform.root.networkView.isMine)
		{
			if(other.transform.root==this.transform){return;}
			lastCollider=other.collider;
			boardScript.enabled=true;
			DebugConsole.Message("Something of mine is on a refboard");
		}
		else
		{
			DebugConsole.Message("Board hit something");
		}
	}

 
   public void OnCollisionStay(Collision other)
   {
      if(networkView.isMine)
      {
         if(boardScript.enabled && lastCollider)
         {
            for(var i=0;i<other.contacts.Length;i++)
            {
               // Matches contacts where the rider's collider, not the board's own collider,
               // touched something.
               if(other.contacts[i].thisCollider==lastCollider && other.contacts[i].otherCollider!=collider)
               {
                  DebugConsole.Message("pretty sure the player on the board just hit something: "+other.contacts[i].otherCollider.gameObject.name);
                  boardScript.DeactivateBoard();
                  break;
               }
            }
         }
      }

   }



	public void OnCollisionExit(Collision other)
	{
		if(!enabled){return;}
		if(other.collider==lastCollider && canDeactivate)
		{
			DebugConsole.Message("I stopped touching a refboard");	
			lastCollider=null;
			boardScript.enabled=false;
			// Unparents the rider's whole root object.
			other.transform.root.parent=null;
		}
	}
}
