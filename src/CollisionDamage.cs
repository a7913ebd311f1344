/*
 * On the owning peer only, and only with canCollide on, sends ApplyDamage for hits faster than 100
 * relative speed, skipping roots tagged LFO or Chaff and objects named Bounds.
 */
using UnityEngine;

[System.Serializable]
public class CollisionDamage : MonoBehaviour 
{
	public bool canCollide = false;
	bool isMine = false;

	public void Awake()
	{
	    if(networkView.isMine)
	    	isMine = true;
	}

	public void OnCollisionEnter(Collision collision)
	{
		if(collision.relativeVelocity.magnitude > 100 && canCollide && isMine && collision.transform.root.tag != "LFO" && collision.transform.root.tag != "Chaff" && collision.transform.name != "Bounds")
		{
			// Only the excess speed counts as damage, so a hit at 130 deals 30.
			float damage = (collision.relativeVelocity.magnitude)-100;

			SendMessage("ApplyDamage", new Damage(damage, -3, 0, collision.transform.position));
			DebugConsole.Message("Collision Damage: "+damage); 
		}
	}
	
	public void Main() 
	{
	}
}
