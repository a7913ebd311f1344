/*
 * An in-game console, toggled with the backquote key, that keeps the last twenty messages. Message
 * and the Log helpers append time-stamped lines and rebuild one display string. OnGUI draws that
 * string above a text field and passes entered text to HitEnter. HitEnter matches it against fixed
 * commands that toggle static flags, overlays, water, clouds and chat, and hands it to CheckCheats
 * once cheats are unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugConsole : MonoBehaviour{
	public TextAsset textHelp;
	public GameObject[] waterObj;

	private static DebugConsole self;
	public static bool infiniboost = false;

	public static bool noHud = false;

	public static string textField = "";
	private static List<string> messages = new List<string>();
	
	private static bool isOpen = false;
	public bool focusText = false;
	public static bool debugMode = false;
	public static bool tweakMode = false;
	private static GUIText gText;
	private static string formattedMessages = "";
	private static bool drawFPS = false;
	private static bool drawTime = false;
	private static bool allowCheats = false;


	public Vector2 scrollPos = new Vector2(0, 0);
	public string currentFps = "";


	//other things
	public int waterIndex=0;
	public float cloudQual = 0;


	//---------------
	//unity functions
	//---------------

	public void Awake(){
		self = this;
	}

	
	
	//----------------
	//custom functions
	//----------------
	
	public static void Message(object message){
		// The object is formatted with Time.time. The display is rebuilt before trimming, so it is
		// rebuilt a second time when a trim happens.
		messages.Add(message + " || Time: " + Time.time);
		UpdateDisplay();
		DeleteOldestMessage();
	}

	public static void LogMessage(object message){
		Message(message);
		Debug.Log(message + " || Time: " + Time.time);
	}

	public static void LogWarning(object message){
		Message(message);
		Debug.LogWarning(message + " || Time: " + Time.time);
	
	}

	public static void LogError(object message){
		Message(message);
		Debug.LogError(message + " || Time: " + Time.time);
	
	}
	
	public static void DeleteOldestMessage(){
		// Caps the log at 20 entries: adding the 21st drops index 0 and leaves 20.
		if(messages.Count > 20){
			messages.RemoveAt(0);
			UpdateDisplay();
		}
	}
	
	public static void UpdateDisplay(){
		formattedMessages = "";
		
		for(var i = 0; i < messages.Count; i++){	
			formattedMessages = formattedMessages + messages[i] + "\n";
		}
	}

	public void Update(){
		// Opening the console asks OnGUI to focus the field on its next pass; either way the typed
		// text is cleared.
		if(Input.GetKeyDown(KeyCode.BackQuote)){ 
			Display(!isOpen);
			if(isOpen){
				focusText = true;
			}else{
				focusText = false;
			}
			textField = "";
		}
		
		if(drawFPS){
			// A smoothDeltaTime of 0.016 gives 62.5, shown as "62.5"; larger values gain group
			// separators, such as "1,234.0".
			var fps = 1/Time.smoothDeltaTime;
			currentFps = fps.ToString("#,##0.0"); 
		}
	}

	public void OnGUI(){
		if(drawFPS) DrawFPS();
		if(drawTime) DrawNetTime();
		if(!isOpen) return;
		
		GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height / 2));
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.Label(formattedMessages);
		GUILayout.EndScrollView();
		GUI.SetNextControlName("ConsoleField");
		textField = GUILayout.TextField(textField);
		GUILayout.EndArea();
		// Focus can only be set after the named field exists in this pass, and the flag is cleared
		// so focus is not forced every frame.
		if(focusText){
			GUI.FocusControl("ConsoleField");
			focusText = false;
		}
		
		// Empty input is ignored; the field is cleared only after a command runs.
		if(Event.current.type == EventType.KeyDown && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter) && textField != ""){
			HitEnter(textField);
			textField = "";
		}
	}

	public void DrawFPS(){	
		GUI.Label(new Rect(Screen.width - 50, 2, 50, 20), currentFps);
	}
	public void DrawNetTime(){
		GUI.Label(new Rect(20, 250, 150, 20), Network.time.ToString());
		GUI.Label(new Rect(20, 270, 150, 20), NetX.time.ToString());
		GUI.Label(new Rect(20, 290, 150, 20), Time.time.ToString());
	}

	public void SetWater(int index){
		// Indices past the end are ignored. A negative index matches nothing, so every water
		// object is switched off.
		if(index > waterObj.Length-1) return;
		for(var i = 0; i < waterObj.Length; i++){
			if(i==index){
				waterObj[i].active = true;
				Message("setting water to index " + i);
			}else{
				waterObj[i].active = false;
			}
		}


	}

	public void HitEnter(string msg){
		if(msg == "help"){
			Message(textHelp.text);
		}
		if(msg=="fps") drawFPS = !drawFPS;
		if(msg=="time") drawTime = !drawTime;
		
		if(msg=="music") ambience.PlayMusic();
		if(msg=="stop music") ambience.thisScript.StopMusic();
		
		
		
		if(msg.StartsWith("hud ")){
			try{
				// "hud 0" hides the HUD, any other integer shows it, and non-numbers report an
				// error.
				int state = int.Parse(msg.Substring(4));
				if(state == 0) noHud = true;
				else noHud = false;
			}catch(System.Exception){
				Message("Invalid hud option");
			}
		}

		
		if(msg.StartsWith("water ")){
			try{
				waterIndex = int.Parse(msg.Substring(6));
				SetWater(waterIndex);
			}catch(System.Exception){
				Message("Invalid water index");
			}
		}
		//debug
		if(msg.StartsWith("debug ")){
			try{
				var dbMode = int.Parse(msg.Substring(6));
				
				if(dbMode == 0){
					debugMode = false;
					Message("disabled additional messages");
				}
				else if(dbMode == 1){
					debugMode = true;
					Message("enabled additional debug messages");
				}
				else Message("Invalid debug mode");
			}catch(System.Exception){
				Message("Invalid debug mode");
			}
		}


		if(msg == "tweakweights") tweakMode = true;

		//volumetric clouds
		if(msg.StartsWith("cloud ")){
			try{
				
				// Values are clamped to 0.1–2, so "cloud 5" applies 2. After a parse failure the
				// message below still reports the previous quality.
				cloudQual = float.Parse(msg.Substring(6));
				cloudQual = Mathf.Clamp(cloudQual, 0.1f, 2f);
				VolumeSettings.SetQuality(cloudQual);
			}catch(System.Exception e){
				Message("Invalid cloud quality");
				Message(e);
				
			}
			Message("Setting cloud quality to " + cloudQual);
		}
		
		if(msg.StartsWith("volume clouds ")){
			// Offset 14 is the length of "volume clouds "; anything other than exactly true or
			// false is ignored.
			if(msg.Substring(14) == "false"){
				VolumeSettings.VolumeMode(false);
				Message("Setting volume mode to false");
			}
			if(msg.Substring(14) == "true"){
				VolumeSettings.VolumeMode(true);
				Message("Setting volume mode to true");
			}
		}
		
		
		
		// This runs before the unlock check below, so the unlocking command is not itself tested
		// as a cheat, and cheats work from the next command on.
		if(allowCheats) CheckCheats(msg);

		if(msg.StartsWith("say ")){
			FPSChat.StaticMsg(msg.Substring(4));
			Message(msg);
		}
		
		if(msg == "useyourzappyguntostopthem"){
			allowCheats = true;	
			Message("local cheats enabled");
		}	
	}
	
	public void CheckCheats(string msg){
		if(msg == "infiniboost"){
			if(infiniboost) Message("Infinite boost disabled");
			else Message("Infinite boost enabled");
			infiniboost = !infiniboost;
		}
		if(msg == "giveSpecialCharge"){
			PlayerInfos.specialCharge =  500;
			Message("gave 500 charge to special");
		}
		if(msg.StartsWith("loadlevel")) Message("preliminary cheat for level loading");
 

	}
	
	public static void Display(bool state){
		isOpen = state;
	}



}
