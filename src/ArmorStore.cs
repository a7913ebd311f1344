/*
 * Shows an in-game store window where the player sets two saved upgrades, armor weight and boost
 * tank. OnGUI toggles the store with the Use button, unlocking the cursor while it is open, and
 * draws the window through listGUI on each GUI pass. listGUI reads both values from PlayerPrefs,
 * applies any Add or Subtract click within fixed ranges, and writes them straight back, so
 * PlayerPrefs holds the state between passes.
 */
using System;
using UnityEngine;

[Serializable]
public class armorStore : MonoBehaviour
{
	public GUISkin skin;
	bool inUse = false;
	float useTimer;

	Rect windowRect1 ;
	Rect windowRect2 ;
	Rect windowRect3 ;

	int armor = 0;
	int boost = 0;

	public void Awake()
	{
		windowRect1 = new Rect(Screen.width/2-310, Screen.height/2-90, 380, 280);
		windowRect2 = new Rect(Screen.width/2+85, Screen.height/2-90, 220, 100);
		windowRect3 = new Rect(Screen.width/2+85, Screen.height/2+55, 220, 100);

		armor = PlayerPrefs.GetInt ("ArmorWeight");
	}
	
	public void OnGUI()
	{
		// OnGUI can run several times per frame; the 0.1 s gap since the last toggle keeps one
		// button release from flipping the store open and shut again.
		if (Input.GetButtonUp("Use") && Time.time-useTimer>.1f) 
		{
			inUse = !inUse;

			Debug.Log ("changing use case to: "+inUse);

			Screen.lockCursor = !inUse;

			useTimer = Time.time;
		}
		
		if (inUse) 
		{
			GUI.skin = skin;
			
			EGUI.DrawOutline(new Rect(5, Screen.height-103, 70, 25), "Store in use", GUIStyle.none, Color.black, Color.white);
			
			windowRect1 = GUILayout.Window (0, windowRect1, listGUI, "Armor Store");
		}
	}
	
	public void listGUI(int id)
	{
		GUILayout.BeginVertical ();
		GUILayout.Space (6);
		GUILayout.EndVertical ();

		// Reloading from PlayerPrefs on each pass means the fields only carry values from this
		// read to the SetInt calls below.
		armor = PlayerPrefs.GetInt ("ArmorWeight");
		boost = PlayerPrefs.GetInt ("BoostTank");
		
		GUILayout.BeginVertical ();
		GUILayout.Label ("Current Armor Amount");
		GUILayout.Space (6);
		GUILayout.Label (PlayerPrefs.GetInt ("ArmorWeight").ToString());
		GUILayout.Space (6);
		GUILayout.EndVertical ();

		GUILayout.BeginHorizontal ();
		GUILayout.Space (10);
		if (GUILayout.Button ("Add")) if(armor<10) armor++;
		if (GUILayout.Button ("Subtract")) if(armor>0) armor--;

		GUILayout.EndHorizontal ();
		
		PlayerPrefs.SetInt ("ArmorWeight", armor);
		
		GUILayout.BeginVertical ();
		GUILayout.Space (6);
		// Armor stays within 0 to 10 and boost within 0 to 5; armor 3 reads as 130 here, and boost
		// 2 gives a 340 liter tank below.
		GUILayout.Label ("This make the integrity of your lfo "+(armor*10+100));
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ();
		GUILayout.Space (6);
		GUILayout.Label ("Boost Tank Addition.");
		GUILayout.Space (6);
		GUILayout.Label (PlayerPrefs.GetInt ("BoostTank").ToString());
		GUILayout.Space (6);
		GUILayout.EndVertical ();

		GUILayout.BeginHorizontal ();
		GUILayout.Space (10);
		if (GUILayout.Button ("Add")) if (boost < 5) boost++;
		if (GUILayout.Button ("Subtract")) if (boost > 0) boost--;
		
		GUILayout.EndHorizontal ();
		
		PlayerPrefs.SetInt ("BoostTank", boost);
		
		GUILayout.BeginVertical ();
		GUILayout.Space (6);
		GUILayout.Label ("This will make your tank "+(boost*20+300)+" liters");
		GUILayout.EndVertical ();
	}

	public void Main(){}
}
