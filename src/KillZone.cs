using UnityEngine;

[System.Serializable]
public class KillZone : MonoBehaviour
{
	//this is the base script form which all killzone behaviours are drawn. May be able to spin this off into a base class for any sort of trigger volume style solution.
	
	// called periodically from the killzonegod. returns whether the player should be killed
	public virtual bool CheckArea()
	{
		//they shouldn't just be collided with, there should be a condition under which they're considered out by virtue of their position, ie the center inside a defined sphere
		Debug.Log("non-coded checkarea");
		// base returns false, so a zone that doesn't override this always keeps the player in
		// bounds
		return false;
	}
}
