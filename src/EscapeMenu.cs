/*
 * Draws an in-game menu whenever the player's screen is not locked and the store is not open. A
 * 130-pixel column on the left holds a selection grid for three panels (mode vote, map vote,
 * volume) plus team-switch and quit buttons. The grid's index, kept in currentMenu, chooses which
 * function fills the second window each OnGUI pass. Update pushes the slider value to ambience
 * every frame. Awake needs this object to also carry PlayerInfos and GameSetup, and needs skin to
 * define the "grayback" and "graybackbutton" styles.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EscapeMenu : MonoBehaviour
{
	private PlayerInfos playerInfo;
	private GameSetup gameSetupScript;
	public Texture sliderBackground;
	private GUIStyle grayBack;
	private GUIStyle grayBackButton;
	private Rect windowRectMenu;
	private Rect windowRect1;
	public int halfW = 480;
	private string[] menuString = new String[] {"Gamemode\nVote", "Map Vote", "Volume"};
	public GUISkin skin;
	private bool clearVoteMenu = true;
	public float volumeSlider = 0.5f;
	private bool displayVoteMenu = false;
	private int currentMenu;
	private bool hasVoteMap = false;
	
	
	public void Awake () 
	{
		// Both lookups search only this GameObject, so PlayerInfos and GameSetup must sit beside
		// this component.
		playerInfo = (PlayerInfos) GetComponent(typeof(PlayerInfos));
		gameSetupScript = (GameSetup) GetComponent(typeof(GameSetup));
		hasVoteMap = false;
		grayBack = skin.GetStyle("grayback");
		grayBackButton = skin.GetStyle("graybackbutton");
	}

	public void Update()
	{
		ambience.SetVolume(volumeSlider);
	}
	
	public void OnGUI ()
	{
		// GUI with a lower depth is drawn on top, so this menu sits above scripts that use a
		// higher depth.
		GUI.depth = -25;
	
		if (!playerInfo.ScreenLock() && !PlayerInfos.IsUsingStore()) DrawEscapeMenu ();
	}
	
	public void DrawEscapeMenu()
	{
		GUI.skin = skin;
		
		int height = Screen.height;
		int top = 0;
		
		// This runs every frame and replaces any value set in the inspector, so the panel always
		// spans half the screen width.
		halfW = Screen.width / 2;

		windowRectMenu = new Rect(0 , top , 130 , height ); 
		// The panel starts just right of the 130-wide column and covers the top half of the
		// screen; at 1920x1080 this is Rect(130, 0, 960, 540).
		windowRect1 = new Rect(130, top, halfW, height / 2); 
		
		Rect windowRectTopLeftText = GUILayout.Window(0, windowRectMenu, MenuGUI, "", grayBack); 
		
		switch (currentMenu)
		{ 
			case 0:
				// Id 1 keeps this window separate from the menu column, which uses id 0.
				windowRect1 = GUILayout.Window(1,windowRect1,ModeVote,"", new GUILayoutOption[0]);
				break;
			case 1:
				windowRect1 = GUILayout.Window(1,windowRect1,DrawMapSelection,"", new GUILayoutOption[0]);
				break;
			case 2:
				windowRect1 = GUILayout.Window(1,windowRect1,Volume,"", new GUILayoutOption[0]);
				break;
		}
	}
	
	public void MenuGUI(int id)
	{
		// With one column the three labels stack vertically, and the index 0–2 that comes back
		// drives the switch in DrawEscapeMenu.
		currentMenu = GUILayout.SelectionGrid(currentMenu, menuString, 1, grayBackButton, new GUILayoutOption[0]);
		
		if (GUILayout.Button("Switch Teams", grayBackButton)) {
			// Team 1 moves to 2, and any other team value moves to 1.
			if (PlayerInfos.playerTeam == 1){
				GameSetup.SwitchToTeam(2);
			}
			else {
				GameSetup.SwitchToTeam(1);
			}
		}
		if (GUILayout.Button("Quit", grayBackButton)) {
			Connect.Disconnect();
		}
	}
	
	public void PlayerEscape()
	{
		
	}

	public void LFOEscape()
	{
		
	}
	
	public void ModeVote(int id)
	{
		// Once GameModeManager reports a vote, the buttons are replaced by a label.
		if (!GameModeManager.haveVoted) {
			string[] modes = GameModeManager.ReturnModeNames();
			foreach (string mode in modes) {
				if (GUILayout.Button(mode)) {
					GameModeManager.SubmitVote(mode);
			   }
			}
		}
		else {
			GUILayout.Label("Already voted");
		}
	}
	
	public void Volume(int id)
	{
		// The top value is 1 and the bottom is 0, so dragging up raises the volume.
		volumeSlider = GUILayout.VerticalSlider(volumeSlider, 1.0f, 0.0f);
	}
	
	public void DrawMapSelection(int id)
	{
		
		// hasVoteMap is cleared only in Awake, so each component casts at most one map vote.
		if (!hasVoteMap) {
			if (GUILayout.Button("Pit")) { 
				// The buffered RPCs in group 0 are removed before the vote is sent.
				Network.RemoveRPCsInGroup(0);
				GameSetup.VoteForMap(1);
				hasVoteMap = true;
			}
			if (GUILayout.Button("Test Tunnels")) { 
				Network.RemoveRPCsInGroup(0);
				GameSetup.VoteForMap(2);
				hasVoteMap = true;
			}
			if (GUILayout.Button("Kute-Class Coralian")) { 
				Network.RemoveRPCsInGroup(0);
				GameSetup.VoteForMap(4);
				hasVoteMap = true;
			}
			if (GUILayout.Button("Hidden Valley")) { 
				Network.RemoveRPCsInGroup(0);
				GameSetup.VoteForMap(6);
				hasVoteMap = true;
			}
		}
		else {
			GUILayout.Label("Already voted");
		}
	}
}
