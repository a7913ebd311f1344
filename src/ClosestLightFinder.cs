/*
 * Moves a sun transform smoothly toward whichever light is nearest a shadow transform. Awake
 * copies lightManager's children once, then starts two self-rescheduling timers with random delays
 * between checkFrequencyMin and checkFrequencyMax: one scans the lights array, the other those
 * children. Both write currentLight, and Update lerps the sun toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClosestLightFinder : MonoBehaviour{
	public Transform sunObject;
	public Transform shadowObject;
	public Transform primaryShadowObject;
	public Transform[] lights;
	public Transform lightManager;
	public float checkFrequencyMin = 2f;
	public float checkFrequencyMax = 4f;

	Transform[] childLights;

	public Transform currentLight;

	public void Awake(){
		if (!sunObject) sunObject = transform;
		if (!shadowObject) shadowObject = transform;

		var tempLights = new List<Transform>();
		foreach(Transform light in lightManager){
			tempLights.Add(light);
		}
		childLights = tempLights.ToArray();

		Invoke("CheckDistances", Random.Range(checkFrequencyMin, checkFrequencyMax));
		Invoke("CheckManager", Random.Range(checkFrequencyMin, checkFrequencyMax));
	}

	public void CheckDistances(){
		if (!shadowObject) shadowObject = primaryShadowObject;

		// The sun's own distance is the bar to beat: with the sun 5 units from the shadow, a light
		// 3 away becomes currentLight, and one 6 away does not.
		float closest = Vector3.Distance(sunObject.position, shadowObject.position);
		float newone;

		foreach (Transform light in lights) {
			newone = Vector3.Distance(light.position, shadowObject.position);
			if(newone < closest){
				closest = newone;
				currentLight = light;
			}
		}
		Invoke("CheckDistances", Random.Range(checkFrequencyMin, checkFrequencyMax));
	}
	
	public void CheckManager(){

		float closest = Vector3.Distance(sunObject.position, shadowObject.position);
		float newone;
		
		foreach (Transform light in childLights) {
			newone = Vector3.Distance(light.position, shadowObject.position);
			if(newone < closest){
				closest = newone;
				currentLight = light;
			}
		}
		Invoke("CheckManager", Random.Range(checkFrequencyMin, checkFrequencyMax));
	}


	public void Update(){
		// Lerping by deltaTime closes about 1/60 of the remaining gap per frame at 60 fps, so the
		// sun eases in.
		if (currentLight && sunObject) sunObject.position = Vector3.Lerp(sunObject.position, currentLight.position, Time.deltaTime);

	}

	public void SetSunObject(Transform newSun){
		sunObject = newSun;
	}

	public void SetShadowObject(Transform newShadow){
		// The first shadow set is kept as the fallback that CheckDistances uses once shadowObject
		// is gone.
		if (!primaryShadowObject) primaryShadowObject = newShadow;
		shadowObject = newShadow;
	}
}
