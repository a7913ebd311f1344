/*
 * Toggles a weapons store window with the "Use" button and, while it is open, lets the player pick
 * left shoulder, right shoulder and handheld weapons. Choices are stored in PlayerPrefs under
 * "Primary", "Primary2" and "Secondary", and the window reads them back on every GUI pass to show
 * the current value.
 */
using UnityEngine;

[System.Serializable]
public class testStore : MonoBehaviour 
{
	public GUISkin skin;
	private bool inUse;
	private float useTimer;
	private Rect windowRect1;
	private Rect windowRect2;
	private Rect windowRect3;
	
	public testStore()
	{
		inUse = false;
	}
	
	public virtual void Awake()
	{
		// Offsets are taken from integer screen halves; at 1024x768 the store window starts at
		// (202, 294) with size 380x280.
		windowRect1 = new Rect(Screen.width / 2 - 310, Screen.height / 2 - 90, 380, 280);
		windowRect2 = new Rect(Screen.width / 2 + 85, Screen.height / 2 - 90, 220, 100);
		windowRect3 = new Rect(Screen.width / 2 + 85, Screen.height / 2 + 55, 220, 100);
	}

	public virtual void OnGUI()
	{
		// GetButtonUp stays true for every OnGUI call in that frame, and Time.time does not change
		// within a frame. The 0.1 s gap therefore lets only the first call flip inUse, so a second
		// call in the same frame cannot undo the toggle.
		if ((Input.GetButtonUp("Use") && Time.time - useTimer > 0.1f))
		{
			inUse = !inUse;
			Debug.Log("changing use case to: " + inUse);
			// Lock state is the inverse of inUse: the cursor is free while the store is shown and
			// locked once it closes.
			Screen.lockCursor = !inUse;
			useTimer = Time.time;
		}
		if (inUse)
		{
			GUI.skin = skin;
			EGUI.DrawOutline(new Rect(5, Screen.height - 103, 70, 25), "Store in use", GUIStyle.none, Color.black, Color.white);
			// Reassigning the returned rect keeps the size that layout computes for the window; id
			// 0 identifies this window to Unity's GUI.
			windowRect1 = GUILayout.Window(0, windowRect1, new GUI.WindowFunction(listGUI), "Weapons Store", new GUILayoutOption[0]);
		}
	}

	public virtual void listGUI(int id)
	{
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.EndVertical();
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		// GetString returns an empty string for an unset key, so nothing appears after the colon
		// until a choice is saved. The label is drawn before the buttons, so a click shows up here
		// on the next GUI pass.
		GUILayout.Label("Current left shoulder weapon : " + PlayerPrefs.GetString("Primary"), new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.Label("Select the left shoulder weapon : ", new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.EndVertical();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(10);
		if (GUILayout.Button("Lasers", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary", "Laser");
		}
		if (GUILayout.Button("Following Lasers", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary", "Following Laser");
		}
		if (GUILayout.Button("Missiles", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary", "Missile");
		}
		if (GUILayout.Button("Empty", new GUILayoutOption[0]))
		{
			// Empty writes an empty string rather than deleting the key.
			PlayerPrefs.SetString("Primary", string.Empty);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Label("Current right shoulder weapon : " + PlayerPrefs.GetString("Primary2"), new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.Label("Select the right shoulder weapon : ", new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.EndVertical();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(10);
		if (GUILayout.Button("Lasers", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary2", "Laser");
		}
		if (GUILayout.Button("Following Lasers", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary2", "Following Laser");
		}
		if (GUILayout.Button("Missiles", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary2", "Missile");
		}
		if (GUILayout.Button("Empty", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Primary2", string.Empty);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Label("Current handheld weapon : " + PlayerPrefs.GetString("Secondary"), new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.Label("Select the handheld weapon : ", new GUILayoutOption[0]);
		GUILayout.Space(6);
		GUILayout.EndVertical();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(10);
		if (GUILayout.Button("Autocannon", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Secondary", "Autocannon");
		}
		if (GUILayout.Button("Laser", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Secondary", "Laser");
		}
		if (GUILayout.Button("Rocket", new GUILayoutOption[0]))
		{
			// The Rocket button writes "Missile", the same value the shoulder Missiles buttons
			// store.
			PlayerPrefs.SetString("Secondary", "Missile");
		}
		if (GUILayout.Button("Akimbo", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Secondary", "Akimbo");
		}
		if (GUILayout.Button("Empty", new GUILayoutOption[0]))
		{
			PlayerPrefs.SetString("Secondary", string.Empty);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	public virtual void SpecialsGUI(int id)
	{
	}

	public virtual void Main()
	{
	}
}
