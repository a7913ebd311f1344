// The game's character shadow: a projector, parented to the sun, that casts the target's shadow.
// Drawing is the engine's; this keeps the settings.
using System;
using UnityEngine;

[Serializable]
public class CharacterShadow : MonoBehaviour
{
	public GameObject target;

	public Texture fadeoutTexture;

	public float castingDistance = 10f;

	public float lightness = 0.3f;

	public int textureSize = 128;

	public bool noRecalc = false;

	// The projector is this component: switching it switches the shadow.
	public virtual void EnableShadows()
	{
		enabled = true;
	}

	public virtual void DisableShadows()
	{
		enabled = false;
	}
}
