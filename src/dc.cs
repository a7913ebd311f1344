/*
 * Flash effect that fades in, then out, and then destroys itself. Start hides the first child
 * renderer's _TintColor and schedules CancelFadeOn at fadeOnTime and destruction at fadeOnTime +
 * fadeOffTime. Update turns the time since startFade into progress through the current phase and
 * uses it for the tint, the optional light and the scale, which eases from startScale to midScale,
 * then from midScale to endScale.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Rendering/Additive On/Off Fader")]
public class dc : MonoBehaviour
{
    public float fadeOnTime = 1.0f;
    public float fadeOffTime = 1.0f;

    private Color initialColor;
    private bool fadeOn = true;
    Vector3 finalSize;

	public Vector3 startScale = Vector3.zero;
	public Vector3 midScale = Vector3.one;
	public Vector3 endScale = Vector3.zero;
	float startFade;

    public Renderer rendererObject;
	public Light lig;

	public Ease startEase = Ease.lerp;
	public Ease endEase = Ease.lerp;

    public void Start()
    {
    	rendererObject = (Renderer)GetComponentInChildren(typeof(Renderer));
        // The material's own tint is kept as the fade target before it is cleared to transparent.
        initialColor = rendererObject.material.GetColor("_TintColor");
        rendererObject.material.SetColor("_TintColor", Color.clear);

        Invoke("CancelFadeOn", fadeOnTime);
        Destroy(gameObject, fadeOnTime + fadeOffTime);

		finalSize = transform.localScale;
		transform.localScale = Vector3.one*.1f;
		startFade = Time.time;
    }

    public void CancelFadeOn()
    {
        fadeOn = false;
		// Resetting startFade restarts progress at 0 for the fade-out phase.
		startFade = Time.time;
    }

	public void Update()
	{
		if (fadeOn) 
		{
			// Progress is seconds since startFade over the phase length: with fadeOnTime 1, at
			// 0.25 s the tint is a quarter of the way in and the light is at 1.25.
			rendererObject.material.SetColor("_TintColor",
			                                 Color.Lerp(Color.clear, initialColor, (Time.time-startFade)/fadeOnTime));

			if(lig)
				lig.intensity = Mathf.Lerp(0, 5, (Time.time - startFade) / fadeOnTime);
		}
		else {
			rendererObject.material.SetColor("_TintColor",
			                                 Color.Lerp(initialColor, Color.clear, (Time.time-startFade)/fadeOffTime));
			
			if(lig)
				lig.intensity = Mathf.Lerp(5, 0, (Time.time - startFade) / fadeOffTime);
		}


		if (fadeOn)
		{
			switch (startEase)
			{
			case Ease.lerp:
				transform.localScale = Vector3.Lerp(startScale, midScale, (Time.time-startFade)/fadeOnTime);
				break;
			case Ease.sinerp:
				transform.localScale = Mathfx.Vec3Sinerp(startScale, midScale, (Time.time-startFade)/fadeOnTime);
				break;
			case Ease.berp:
				transform.localScale = Mathfx.Vec3Berp(startScale, midScale, (Time.time-startFade)/fadeOnTime);
				break;
			case Ease.cube:
				transform.localScale = Mathfx.Vec3Cube(startScale, midScale, (Time.time-startFade)/fadeOnTime);
				break;
			// Unlisted ease values fall back to linear.
			default: transform.localScale = Vector3.Lerp(startScale, midScale, (Time.time-startFade)/fadeOnTime);
				break;
			}
		}
		else 
		{
			switch (endEase)
			{
			case Ease.lerp:
				transform.localScale = Vector3.Lerp(midScale, endScale, (Time.time-startFade)/fadeOffTime);
				break;
			case Ease.sinerp:
				transform.localScale = Mathfx.Vec3Sinerp(midScale, endScale, (Time.time-startFade)/fadeOffTime);
				break;
			case Ease.berp:
				transform.localScale = Mathfx.Vec3Berp(midScale, endScale, (Time.time-startFade)/fadeOffTime);
				break;
			case Ease.cube:
				transform.localScale = Mathfx.Vec3Cube(midScale, endScale, (Time.time-startFade)/fadeOffTime);
				break;
			default: transform.localScale = Vector3.Lerp(midScale, endScale, (Time.time-startFade)/fadeOffTime);
				break;
			}
		}
	}

	public void Main(){}
}
