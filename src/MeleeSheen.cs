/*
 * Short-lived flare. It starts clear, eases toward its original colour, then after half a second
 * eases back to clear while drifting toward finalLocalPosition. The object is destroyed after one
 * second.
 */
using UnityEngine;

public class MeleeSheen : MonoBehaviour
{
	private Color originalColor;
	private LensFlare flareComp;

	private bool fadeOff = false;
	public Vector3 finalLocalPosition = Vector3.one;

	public void Awake () { flareComp = GetComponent<LensFlare>(); }

	public void Start ()
	{
		originalColor = flareComp.color;
		flareComp.color = Color.clear;
		Invoke("SwitchFade", 0.5f);
		Destroy(gameObject, 1);
	}

	public void Update ()
	{
		if (fadeOff) flareComp.color = Color.Lerp(flareComp.color, Color.clear, Time.deltaTime * 2);
		else flareComp.color = Color.Lerp(flareComp.color, originalColor, Time.deltaTime * 2);
		transform.localPosition = Vector3.Lerp(transform.localPosition, finalLocalPosition, Time.deltaTime);
	}

	public void SwitchFade () { fadeOff = true; }
}
