/*
 * Records each cloud's baseline particle emission and size, then scales them from those baselines
 * when quality changes. Start fills a dynamic array and converts it to a typed one, and the static
 * methods reach it through self, so Start must run before they are called.
 */
using UnityEngine;

/// <summary>
/// Baseline values and references for one cloud, used so repeated scaling always starts from the
/// captured originals.
/// </summary>
[System.Serializable]
public class Volume
{
	public ParticleEmitter part;
	public float minEmission;
	public float maxEmission;
	public float minSize;
	public float maxSize;
	
	public VolumetriccloudScript volumeScript;
	
}

[System.Serializable]
public class VolumeSettings : MonoBehaviour {

	public GameObject[] clouds;
	
	private static VolumeSettings self;
	public UnityScript.Lang.Array volumes = new UnityScript.Lang.Array();
	public Volume[] fastVolumes;
	
	//so i can access it from other scripts
	public static int quality = 0;
	
	void Start()
	{
		self = this;
		volumes = (System.Array)new UnityScript.Lang.Array[clouds.Length];
		for(var i = 0; i < clouds.Length; i ++)
		{
			// Baselines are copied from the emitter once, so later edits to the emitter do not
			// feed back.
			volumes[i] = new Volume();
			((Volume)volumes[i]).part = clouds[i].GetComponent<ParticleEmitter>();
			((Volume)volumes[i]).minEmission = ((Volume)volumes[i]).part.minEmission;
			((Volume)volumes[i]).maxEmission = ((Volume)volumes[i]).part.maxEmission;
			((Volume)volumes[i]).minSize = ((Volume)volumes[i]).part.minSize;
			((Volume)volumes[i]).maxSize = ((Volume)volumes[i]).part.maxSize;
			((Volume)volumes[i]).volumeScript = clouds[i].GetComponent<VolumetriccloudScript>();
		}
		//change this array into something faster
		fastVolumes = (Volume[])volumes.ToBuiltin(typeof(Volume));
	}
	
	//QUALITY CONTROLS
	public static void SetQuality(float qual)
	{
		// Returns early while no volumes have been captured.
		if(self.fastVolumes.Length < 1) return; //checks to see if loaded or if lag is occuring
		
		foreach(Volume v in self.fastVolumes)
		{
			// Emission scales linearly: quality 0.5 halves it.
			v.part.minEmission = v.minEmission * qual;
			v.part.maxEmission = v.maxEmission * qual;
			// Size divisor runs from 0.625 at quality 0 to 1 at quality 1, so lower quality uses
			// fewer but larger particles; at 0.5 the divisor is 0.8125.
			v.part.minSize = v.minSize / (0.375f * qual + 0.625f);
			v.part.maxSize = v.maxSize / (0.375f * qual + 0.625f);
			v.volumeScript.Recalc();
		}
	}
	
	public static void VolumeMode(bool state)
	{
		foreach(Volume v in self.fastVolumes) v.volumeScript.VolumeMode(state);
	}
}
