/*
 * Holds the local player's input and state in static fields that other scripts read. Each frame,
 * `Update` fills the input fields from Unity's input axes and buttons. This happens only while the
 * cursor was locked on the previous frame and input is enabled; otherwise the fields are zeroed.
 * Escape toggles the cursor lock, and the lock change is detected one step later. The trap and
 * out-of-bounds flags expire 1.5 seconds after they were last set, so callers must keep setting
 * them to hold them true. `Awake` resets most static state and stores a cleaned player name.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfos : MonoBehaviour {

/// <summary>
/// Fields ending in `Mo`, `Mom` or `Do` come from `GetButtonDown`, so they are true only on the
/// frame the button is pressed.
/// </summary>
public static float steer;
public static bool steerMo;

public static float roll;
public static bool rollMo;

public static float pitch;
public static bool pitchMo;

public static float yaw;
public static bool yawMo;

public static float sprint;
public static bool sprintBool;

public static bool jumpBool;
public static bool jumpMom;
public static float jump;

public static bool carMom;
public static float crouch;
public static bool crouchBool;

public static bool mouse1;
public static bool mouse1Do;
public static bool mouse1Up;
public static bool mouse2;
public static bool mouse2Do;
public static bool mouse2Up;
public static bool mouse3;
public static bool mouse3Do;
public static bool mouse3Up;

public static bool trickMode = false;
public static bool @lock = false;
public static bool chaff = false;

public static int specialCharge;

public static LFOController myLFO;
public static PlayerMovement myPlayer;
public static SpectatorControl mySpectate;

public static PlayerInfos thisScript;
public scoreBoard theScoreBoard;
public FPSChat chatScript;

public static bool disableHud = false;

public static string thisName = "Bugged name";
/// <summary>
/// Stays at -2 until `ChangeTeam` assigns a team.
/// </summary>
public static int playerTeam = -2;
public static bool isUprighting = true;
public static float playerIdentity;

public static Color refboardColor;
public static int refboardModel;
public static Color mainCol;
public static Color tintCol;

public static string modelString = "";
public static string leftShoulder = "";
public static string rightShoulder = "";
public static string handheld = "";
public static string special = "";
public static string techObj = "";
public static string meleeString = "";
public static bool ignoreTime = false;

public static int baseInteg = 0;
public static int armorVal = 0;
public static int boostTankVal = 0;
public static int lfoWeight = 0;
public static float lfoWeightMod = 1.0f;
public static float lfoSpeed = 0;
public static int currentHealth = -1;
public static int currentMaxHealth = 100;
public static int currentMoney;
public static bool hasSpawned = false;
public static bool disableFlight = false;

public static float currentBoost = 0;
public static float maxBoost = 1;

public static float myVeloc;

private static bool inputDisable = false;
/// <summary>
/// Mirrors the cursor lock only after an Escape toggle; `OnMouseDown` and `LockScreenGood` leave it
/// unchanged.
/// </summary>
private static bool isLocked = true;
private static bool isLFO=false;
private static bool allowStore = true;

private static float lerpTrapar = 1;
private static bool isUsingStore = false;

private static float traparLevel = 1.0f; 

public bool derp;

private static float trapTimer = 0.0f;
private static bool trapState = false;

/// <summary>
/// The cursor state seen in the last `Update`; it gates input reading and drives the lock and
/// unlock callbacks.
/// </summary>
private bool wasLocked=false;

private static bool oobs = false;
private static float oobTimer = 0.0f;

/// <summary>
/// Works in floats so the ratio isn't cut to an integer: 50 of 100 gives 0.5.
/// </summary>
public static float NormHealth() {
	float health = currentHealth;
	float max = currentMaxHealth;
	if(currentHealth == 0) return 0;
	return health/max;
}

/// <summary>
/// Any boost below 0.3 reports as empty: 0.2 of 1 gives 0, while 0.5 of 1 gives 0.5.
/// </summary>
public static float NormBoost() {
	if(currentBoost<0.3f) return 0.0f;
	
	return currentBoost/maxBoost;
}

/// <summary>
/// These statics persist across scene loads, so each new instance resets them.
/// </summary>
void Awake () {
	disableHud = false;
	oobs = false;
	myLFO = null;
	isLocked = true;
	isLFO=false;
	allowStore=true;
	inputDisable = false;
	isUsingStore = false;
	ignoreTime = false;
	GameObject root = this.gameObject;
	theScoreBoard = root.GetComponent(typeof(scoreBoard)) as scoreBoard;
	chatScript = root.GetComponent(typeof(FPSChat)) as FPSChat;
	thisScript = root.GetComponent(typeof(PlayerInfos)) as PlayerInfos;
	// A random value from 0 to 1, saved to PlayerPrefs as `playerId`.
	playerIdentity = Random.value;
	thisName = PlayerPrefs.GetString("playerName");
	// Strips `:`, `;`, `^`, `<` and `>`, then saves the cleaned name back to PlayerPrefs.
	thisName = thisName.Replace(":","");
	thisName = thisName.Replace(";","");
	thisName = thisName.Replace("^","");
	thisName = thisName.Replace("<","");
	thisName = thisName.Replace(">","");
	PlayerPrefs.SetString("playerName",thisName);
	
	PlayerPrefs.SetFloat("playerId", playerIdentity);
}

void Start () {
	theScoreBoard.SetPlayerInfo();
}

void Update () {
	
	// Clears the trap flag 1.5 s after the last `SetLevel` call; `derp` exposes the flag in the
	// inspector.
	if((Time.time - trapTimer) > 1.5f) trapState = false;
	derp = trapState;
	
	if((Time.time - oobTimer)>1.5f) oobs = false;

	// Reads input only if the cursor was locked at the end of the previous frame and input is not
	// disabled.
	if(wasLocked && !inputDisable) {
		
		pitch = Input.GetAxis ("Pitch");
		pitchMo = Input.GetButtonDown ("Pitch");
		
		yaw = Input.GetAxis ("Yaw");
		yawMo = Input.GetButtonDown ("Yaw");
		
		roll = Input.GetAxis ("Roll");
		rollMo = Input.GetButtonDown ("Roll");
		
		steer = Input.GetAxis ("Steer");
	
		jump = Input.GetAxis ("Jump");
		
		jumpBool = Input.GetButton ("Jump");
		jumpMom = Input.GetButtonDown ("Jump");
		
		sprint = Input.GetAxis ("Sprint");
		sprintBool = Input.GetButton ("Sprint");
	
		crouch = Input.GetAxis ("Crouch");
		crouchBool = Input.GetButton ("Crouch");
	
		mouse1 = Input.GetButton ("Fire1");
		mouse1Do = Input.GetButtonDown ("Fire1");
		mouse1Up = Input.GetButtonUp ("Fire1");
		mouse2 = Input.GetButton ("Fire2");
		mouse2Do = Input.GetButtonDown ("Fire2");
		mouse2Up = Input.GetButtonUp ("Fire2");
		mouse3 = Input.GetButton ("Fire3");
		mouse3Do = Input.GetButtonDown ("Fire3");
		mouse3Up = Input.GetButtonUp ("Fire3");
	
		carMom = Input.GetButtonDown ("CarMode");
		
		if(Input.GetButtonDown ("TrickMode"))
			trickMode = !trickMode;
	
		@lock = Input.GetButton ("Lock");
		
		chaff = Input.GetButtonDown ("Chaff");
	} else {
		pitch = 0;
		yaw=0;
		roll = 0;
		steer = 0;
		
		jump=0;
		jumpBool=false;
		
		sprint=0;
		sprintBool = false;
		
		crouch = 0;
		crouchBool = false;
		
		mouse1 = false;
		mouse1Do = false;
		mouse1Up = false;
		mouse2 = false;
		mouse2Do = false;
		mouse2Up = false;
		mouse3 = false;
		mouse3Do = false;
		mouse3Up = false;
	
		carMom = false;
		
		@lock = false;
	}
	
	if(Input.GetKeyDown(KeyCode.Escape)) {
		// While input is disabled, Escape is ignored, and the lock-change check below is skipped
		// for this frame.
		if(inputDisable) return;
		
		Screen.lockCursor = !Screen.lockCursor;
		isLocked = Screen.lockCursor;
		
	}
	// Edge detection: a callback fires once per change of cursor state.
	if(!Screen.lockCursor && wasLocked){
		wasLocked = false;
		DidUnlockCursor();
	}else if(Screen.lockCursor && !wasLocked){
		wasLocked = true;
		DidLockCursor();
	}
}

public bool ScreenLock() {
	return wasLocked;
}

public static bool ScreenState() {
		return isLocked;
}

public void DidLockCursor() {
}

public void DidUnlockCursor() {
}

/// <summary>
/// Clicking this object (Unity needs a collider for this) locks the cursor again.
/// </summary>
void OnMouseDown() {
	Screen.lockCursor = true;
}

public static void DisableInput() {
	inputDisable = true;
}

public static void EnableInput() {
	inputDisable = false;
}

public static void UseStore(bool isUsing) {
	isUsingStore = isUsing;
}

public static bool IsUsingStore() {
	return isUsingStore;
}

public static void UseLFO(bool isUsing) {
	isLFO=isUsing;
}

public static bool AllowStore() {
	return allowStore;
}

public static void AllowStore(bool state) {
	allowStore = state;
}

/// <summary>
/// Weight is rebuilt from the two stats: boost tank 3 and armor 2 gives 3*2 + 2*2 = 10.
/// </summary>
public static void ResetWeight() {
	lfoWeight=0;
	lfoWeight += (boostTankVal*2)+(armorVal*2);
}

public static bool IsLFO() {
	return isLFO;
}

public static void ChangeTeam(float newTeam) {
	// A fractional team number is truncated, so 1.7 becomes team 1.
	playerTeam = (int)newTeam;
	FPSChat.StaticGameMessage(thisName+" switched to team "+GameSetup.TeamName((int)newTeam));
}

public static void AddSpecialCharge(int amt) {
	specialCharge += amt;
}

/// <summary>
/// `true` disables input and marks the store in use, but locks the cursor and sets `wasLocked` so
/// `Update` sees no lock change. `false` clears both flags and leaves the cursor as it is.
/// </summary>
public static void LockScreenGood(bool state) {
	if(state) {
		inputDisable = true;
		isUsingStore = true;
		Screen.lockCursor = true;
		thisScript.wasLocked=true;
	}else{
		inputDisable = false;
		isUsingStore = false;
	}
}

public static void SetLevel(bool state) {
	trapState=state;
	trapTimer = Time.time;
}

public static bool GetLevel() {
	return trapState;
}
/// <summary>
/// Also restarts the 1.5 s timer that `Update` uses to clear the flag.
/// </summary>
public static void OutOfBounds(bool state) {
	oobs = state;
	oobTimer = Time.time;
}

public static bool OutOfBounds() {
	return oobs;
}
}
