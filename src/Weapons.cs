/*
 * Base class for weapons: holds the shared clip, cooldown, aim and rendering state and drives
 * subclasses from Update through virtual hooks. Each frame the eject point aims at fireTarget,
 * ExtendedUpdate runs, and NetworkFire or NetworkStopFire follows the flag NetFire sets; only the
 * local owner, once coolTime has passed since startCool, calls Cooldown each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapons : MonoBehaviour
{
	public Transform lfoTransform;
	public Transform modelTransform;

	public float damage = 1;
	public float weight = 10;
	
	bool netFiring = false;
	public bool isMine = false;
	
	public float startCool = 0.0f;
	public float coolTime = .5f;
	
	public int maxClip = 100;
	public int minClip = 0;
	public float clip;
	
	public int ammo;
	public string weaponName = "Bugged";
	
	public GameObject projectile;
	public Transform ejectPoint;
	public Transform fireTarget;
	public float playerId = -1;
	
	public AudioClip fireClip;
	public AudioSource audioSrc;

	public Renderer[] renderers;
	public Transform lockTarget;
	public bool inAngle = false;

	public Weapons()
	{
		// Field initializers run before this body, so the defaults give clip 100 and ammo 300.
		clip = maxClip;
		ammo = maxClip * 3;
	}

	[ContextMenu ("Fire")]
	public void EditorFire()
	{
		Fire (null);
	}

	public virtual void Fire(Transform target)
	{
		Debug.LogWarning("Non-coded weapon firing");
	}

	public virtual void StopFire(Transform target)
	{
	}

	public virtual void UpMouse(Transform target)
	{
	}

	public virtual void Fire ()
	{
		Debug.LogWarning("Non-coded weapon firing");
	}

	public void NetFire(bool startFire)
	{
		netFiring = startFire;
	}

	public bool IsNetFiring()
	{
		return netFiring;
	}

	public virtual void NetworkFire () {}
	public virtual void NetworkStopFire () {}

	public string Name()
	{
		return weaponName;
	}

	public void Update()
	{
		ejectPoint.LookAt (fireTarget, lfoTransform.up);
		ExtendedUpdate ();

		if (netFiring)
			NetworkFire ();
		else if (!isMine)
			NetworkStopFire();

		if (!isMine) return;

		if(Time.time-startCool>coolTime)
			Cooldown();
	}

	public virtual void ExtendedUpdate()
	{
	}

	public virtual float NormClip()
	{
		if (clip <= minClip) return 0;
		if (clip >= maxClip) return 1;

		// Maps clip onto 0..1 between minClip and maxClip: clip 25 with 0..100 gives 0.25.
		float fraction = clip-minClip;
		float range = maxClip-minClip;
		fraction/=range;
		return fraction;
	}

	public virtual void Cooldown(){}
	public virtual void Reload(){}

	public void Display(bool state)
	{
		foreach (Renderer rendr in renderers) 
		{
			rendr.enabled = state;
		}
	}

	public void SetCol(Color mainCol, Color tintCol)
	{
		foreach (Renderer rendr in renderers) 
		{
			// A renderer whose material access throws is skipped so the rest still get colored.
			try
			{
				rendr.material.color = mainCol;
				rendr.material.SetColor("_Tint", tintCol);
			}
			catch (Exception)
			{
			}
		}
	}

	public virtual void Main(){}
}
