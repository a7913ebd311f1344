/*
 * Each "Use" press closes the ramp while it is opening and opens it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class RampController:MonoBehaviour
{
	public GekkoRamp ramp;

	public void Update()
	{
        if(Input.GetButtonDown("Use"))
        {
	        if(ramp.isOpening){ramp.Close();}
	        else{ramp.Open();}
        }
	}
}
