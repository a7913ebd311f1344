// The game's HUD pop-up window (a plain object, unlike the AnimWindow component): a box or image
// that grows to its size on Expand and shrinks away on Collapse, optionally blinking.
using System;
using UnityEngine;

[Serializable]
public class XWindow
{
	public float inTime = 0.5f;

	public float outTime = 0.5f;

	public Vector2 position = Vector2.zero;

	public Vector2 size = new Vector2(10, 10);

	public GUISkin skin;

	public AudioSource audioEmitter;

	public AudioClip windowExpandClip;

	public bool makeNoise = false;

	public bool blink = false;

	public Color blinkColor = Color.red;

	private GUIContent content = new GUIContent(string.Empty);

	private bool isBox = false;

	private bool isExpanding = false;

	private bool hasExpanded = false;

	// A new window starts collapsed and clear.
	private Vector2 currentSize = Vector2.zero;

	private Color currentColor = Color.clear;

	public virtual void BoxText(string text)
	{
		isBox = true;
		content = new GUIContent(text);
	}

	public virtual void Image(Texture image)
	{
		isBox = false;
		content = new GUIContent(image);
	}

	public virtual void Expand()
	{
		isExpanding = true;
		// The sound plays on the first Expand after a collapse, not on every call.
		if (!hasExpanded && makeNoise && audioEmitter != null && windowExpandClip != null)
		{
			audioEmitter.PlayOneShot(windowExpandClip);
		}
		hasExpanded = true;
	}

	public virtual void Collapse()
	{
		isExpanding = false;
		hasExpanded = false;
	}

	// Called from OnGUI every frame, expanded or not: eases the size toward size (inTime) or
	// toward nothing (outTime) and draws.
	public virtual void Draw()
	{
		if (isExpanding)
		{
			currentSize = MathS.Vector2Lerp(currentSize, size, Time.deltaTime / inTime);
		}
		else
		{
			currentSize = MathS.Vector2Lerp(currentSize, Vector2.zero, Time.deltaTime / outTime);
		}

		// Below 12 pixels on either side the window fades out instead of showing a squashed skin.
		Color desiredColor = Color.white;
		if (blink && isExpanding && ((int)(Time.time * 4)) % 2 == 1)
		{
			// Switches between the normal colour and blinkColor every quarter second.
			desiredColor = blinkColor;
		}
		if (currentSize.x < 12 || currentSize.y < 12)
		{
			currentColor = MathS.ColorLerp(currentColor, Color.clear, 0.1f);
		}
		else
		{
			currentColor = MathS.ColorLerp(currentColor, desiredColor, 0.1f);
		}

		// Nothing is left to see once it has faded out.
		if (!isExpanding && currentColor.a < 0.01f)
		{
			return;
		}

		GUISkin initSkin = GUI.skin;
		Color initColor = GUI.backgroundColor;
		if (skin != null)
		{
			GUI.skin = skin;
		}
		GUI.backgroundColor = currentColor;
		Rect rect = new Rect(position.x, position.y, currentSize.x, currentSize.y);
		if (isBox)
		{
			GUI.Box(rect, content);
		}
		else
		{
			GUI.Label(rect, content);
		}
		GUI.skin = initSkin;
		GUI.backgroundColor = initColor;
	}
}
