/*
 * Cycles a material's normal map through bumpAnims at scrollSpeed steps per second, running only
 * when the saved "animatedWater" setting is on.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class waterAnimation : MonoBehaviour 
{
	public float scrollSpeed;
	public Texture[] bumpAnims;
	private float scrollTimer;
	private bool waterAnimated;
	
	public waterAnimation()
	{
		scrollSpeed = 0.5f;
	}
	
	public virtual void Start()
	{
		scrollTimer = Time.time * scrollSpeed;
		Texture temp;
		for (int i = 0; i < bumpAnims.Length; i++)
		{
			temp = bumpAnims[i];
			temp.filterMode = FilterMode.Trilinear;
			temp.anisoLevel = 9;
		}
		waterAnimated = PlayerPrefsX.GetBool("animatedWater");
		// Update only runs when the "animatedWater" setting is on.
		enabled = waterAnimated;
	}

	public virtual void Update()
	{
		// The step count restarts once it passes the last index, and rounding keeps it in range.
		// With 4 textures at speed 0.5, the count reaches 3 six seconds after a reset, then wraps
		// to 0.
		if (((Time.time * scrollSpeed) - scrollTimer) > (bumpAnims.Length - 1))
		{
			scrollTimer = Time.time * scrollSpeed;
		}
		float scroll = Mathf.Round(((Time.time * scrollSpeed) - scrollTimer));
		Material temp = renderer.material;
		temp.SetTexture("_BumpMap", bumpAnims[RuntimeServices.NormalizeArrayIndex(bumpAnims, (int)scroll)]);
	}

	public virtual void Main()
	{
	}
}
