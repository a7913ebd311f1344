using UnityEngine;

[System.Serializable]
public class PlayerState
{
	public Vector3 statePos;
	public Quaternion stateRot;
	public Vector3 stateVeloc;
	public Vector3 firePos;
	
	public float timeStamp;

	/// <summary>
	/// Gives the time gap in seconds between two states. It is positive when a is the later one.
	/// </summary>
	public static float operator -(PlayerState a, PlayerState b)
	{
		return a.timeStamp - b.timeStamp;
	}
}
