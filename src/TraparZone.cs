/*
 * Base zone whose unoverridden test logs and fails, so it makes any AND of zones false.
 */
using UnityEngine;

[System.Serializable]
public class TraparZone : MonoBehaviour {
	
	public virtual bool CheckArea()
	{
		Debug.Log("non-coded checkarea");
		return false;
	}
}
