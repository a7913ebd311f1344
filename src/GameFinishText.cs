/*
 * Draws the text as a full-width box at mid-screen; depth -49 puts it above the scoreboard, which
 * is drawn at -45.
 */
using UnityEngine;

[System.Serializable]
public class GameFinishText : MonoBehaviour {

	public string text = "Bugged Game Winning Text";
		
	public GUISkin skin;
	
	public void OnGUI() {
		
		GUI.depth=-49;
		GUI.skin=skin;
		
		GUI.Box (new Rect(10,Screen.height/2,Screen.width-20,35),text);
	
	}
	
	public void Main() {}
}
