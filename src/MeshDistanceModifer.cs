using UnityEngine;

[System.Serializable]
public class CollisionObject
{
	public Transform colliderObj;
	public int checkDistance = 8000;
}

[System.Serializable]
public class MeshDistanceModifer : MonoBehaviour
{
	private Transform myPlayer;
	
	public CollisionObject[] colliderObjects;
	
	private Mesh originalMesh;
	
	public void Start () 
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("MyPlayer");
		
		DebugConsole.Message("Found " + players.Length + " players for collide script");
		
		// The local player is the tagged MyPlayer whose networkView isMine. If several match, the
		// last one wins; if none match, myPlayer stays null and the distance check does nothing.
		foreach(GameObject _o in players) {
			if(_o.networkView && _o.networkView.isMine) 
			{
				myPlayer = _o.transform;
				Debug.Log("got object " + myPlayer.gameObject.name);
			}
		}
		
		// The distance check runs every 2 s, starting 2 s after Start, rather than every frame.
		InvokeRepeating("CheckDistance", 2.0f, 2.0f);
	}
	
	public void CheckDistance()
	{
		if(!myPlayer) return;
		foreach(CollisionObject _o in colliderObjects)
		{
			float currentDistance = Vector3.Distance(_o.colliderObj.position, myPlayer.position);
			
			// Objects beyond their checkDistance (default 8000 world units) are deactivated. At or
			// within it they are reactivated.
			if(currentDistance > _o.checkDistance)
			{
				_o.colliderObj.gameObject.active = false;
			}
			else
			{
				_o.colliderObj.gameObject.active = true;
			}
		}
	}
}
