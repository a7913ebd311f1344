/*
 * A serializable loadout record for one vehicle type that keeps its prefab, its allowed weapon
 * lists and the player's current picks. Each Save/Load pair writes one group (colors, weapons,
 * armor and boost, tech) to PlayerPrefs under a fixed prefix plus lfoName, so loadouts that share
 * an lfoName share saved data.
 */
using UnityEngine;
using Xstream;
using Xstream.Core;

[System.Serializable]
public class LFOLoadOut {
	
	
	public string	lfoName;
	public TextAsset descriptionText;
	
	public	GameObject pref;

	
	[HideInInspector]
	public	Color[] lastColor;
	[HideInInspector]
	public	Color[] origiColor;
	
	public	string	meleeWeapon;
	public	string[]	leftWeapons;
	public	string[]	rightWeapons;
	public	string[]	handWeapons;
	public	string	special;
	
	[HideInInspector]
	public int	boostVal;
	[HideInInspector]
	public	int	armorVal;
	
	public	int maxBoost 	=	5;
	public	int maxArmor	=	10;
	
	public float baseSpeed = 50;
	public float weightMod = 1;
	public int baseInteg = 100;
	
	[HideInInspector]
	public	string leftShoulder;
	[HideInInspector]
	public	string rightShoulder;
	[HideInInspector]
	public	string handheld;
	
	[HideInInspector]
	public	string techObj;
	
	public void SaveColor()
	{
		XStream xs = new XStream();
		
		// The color array is serialized to an XML string because PlayerPrefs stores only strings,
		// ints and floats.
		var xml = xs.ToXml(lastColor);
		
		PlayerPrefs.SetString("loadoutColor" + lfoName, xml);	
			
		
	}
	public void LoadColor()
	{
		
		var  savedColor = PlayerPrefs.GetString("loadoutColor" + lfoName);
		
		// PlayerPrefs returns an empty string for a missing key, so with nothing saved lastColor
		// keeps its current value.
		if (savedColor != string.Empty)
		{
			
			XStream xs = new XStream();
	
			Color[] loadedColor = (Color[])xs.FromXml(savedColor);
			
			lastColor = loadedColor;
			
		}	
	}
	
	public void SaveWeapons()
	{
		
		PlayerPrefs.SetString("loadoutWeaponLeft"+ lfoName, leftShoulder);
		PlayerPrefs.SetString("loadoutWeaponRight" + lfoName, rightShoulder);
		PlayerPrefs.SetString("loadoutWeaponHand" + lfoName, handheld);
	}
	
	public void LoadWeapons()
	{
		// Missing keys yield empty strings, which then stand for an empty slot.
		leftShoulder = PlayerPrefs.GetString("loadoutWeaponLeft" + lfoName);
		rightShoulder = PlayerPrefs.GetString("loadoutWeaponRight" + lfoName);
		handheld  = PlayerPrefs.GetString("loadoutWeaponHand"+lfoName);
		
	}
	
	public void SaveArBoo()
	{
	
		PlayerPrefs.SetInt("loadoutArmorVal" + lfoName, armorVal);
		PlayerPrefs.SetInt("loadoutBoostVal" + lfoName, boostVal);
		
	}
	
	public void LoadArBoo()
	{
		// Missing keys read as 0.
		armorVal = PlayerPrefs.GetInt("loadoutArmorVal" + lfoName);
		boostVal = PlayerPrefs.GetInt("loadoutBoostVal" + lfoName);
		
		// Saved values are clamped to the current limits, so a stored boost of 8 with maxBoost 5
		// becomes 5, and -2 becomes 0.
		if (boostVal > maxBoost)
			boostVal = maxBoost;
		else if (boostVal < 0)
			boostVal = 0;
		
		
		if (armorVal > maxArmor)
			armorVal = maxArmor;
		else if (armorVal < 0)
			armorVal = 0;
		
	}
	
	public void SaveTech()
	{
		PlayerPrefs.SetString("loadoutTech" + lfoName,techObj);
	}
	
	public void LoadTech()
	{
		techObj = PlayerPrefs.GetString("loadoutTech" + lfoName);	
	}
	

}
