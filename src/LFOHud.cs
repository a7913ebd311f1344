/*
 * Draws the heads-up display for the LFO player each GUI pass: two mirrored quarter-circle ammo
 * and boost gauges at the bottom corners, a central health ring, speed and altitude bars, and
 * pop-up XWindow notices for lock-on, missiles, full special charge and trapar levels. Awake
 * caches screen size, GUI styles and the texture arrays from TexArrayLoader, and Start builds the
 * XWindows, so both must run before OnGUI. OnGUI then calls each Draw method in a fixed order.
 * Every gauge picks one texture from an array by scaling a 0–1 value to an index. BeenLocked is
 * called from elsewhere to raise the missile warning.
 */
using UnityEngine;

[System.Serializable]
public class LFOHud : MonoBehaviour
{
	public Weapons leftScript;
	public Weapons rightScript;
	public Weapons handScript;
	public Weapons specScript;
	public LFOWeapons lfoWeapons;
	
	
	public Transform lfoTrans;
	public Camera cam;
	public Camera guiCam;
	public Transform firetarget;
	
	public AudioSource guiAudio;
	public AudioClip expandClip;
	public AudioClip missileClip;
	
	public Texture quarterCircle_Background;
	public Texture centerCircle_Background;
	public Texture radar_Background;
	
	public Texture trickModeTex;
	public Texture lockTex;
	public Texture reticle;
	public Texture noFire;
	public Texture noHandFire;
	public Texture leftArrow;
	public Texture barTex;
	public Texture upTex;
	
	private Vector3 centerPos;
	
	private Texture[] quarterCircleValues;
	private Texture[] centerCircleValues;
	private Texture[] boostCircleValues;
	
	// for my own hud
	public GUISkin skin;
	
	private GUIStyle yelStyle;
	public Vector2 modPos = new Vector2(0,0);
	
	private XWindow missileWarning;
	private XWindow traparWarning;
	private XWindow lockDraw;
	private XWindow specialDraw;
	
	private float scrWdth;
	private float scrHght;
	private Vector2 mainpos;
	private Matrix4x4 matrixBackup;
	
	/// <summary>
	/// Edge length in pixels of each corner gauge; the rect for the health ring uses the same 258.
	/// </summary>
	private int panelSize = 258;
	
	public GUIStyle backupStyle;
	public GUIStyle medStyle;
	
	/// <summary>
	/// Time at which PlayerInfos.GetLevel() was last seen false; the trapar warning compares
	/// against it.
	/// </summary>
	private float integTime;
	public bool beenLocked = false;
	/// <summary>
	/// Time of the latest BeenLocked call; the missile warning stays up for 0.5 s after it.
	/// </summary>
	public float firedUponTimer;
	/// <summary>
	/// Time the missile clip last started, used to keep it from overlapping itself.
	/// </summary>
	public float missileTimeout;

	public LFOHud()
	{
		// mainpos is recomputed at the start of each OnGUI pass before any drawing reads it.
		mainpos = new Vector2(scrWdth, scrHght);
	}

	public void Awake()
	{
		// Screen size is read only here, so the layout keeps the size the screen had at Awake.
		scrWdth = Screen.width;
		scrHght = Screen.height;
		
		// skin must already be assigned, since its styles are looked up here.
		medStyle = skin.GetStyle("medium");
		yelStyle = skin.GetStyle("yellow");
		
		quarterCircleValues = TexArrayLoader.quarterCircleValues;
		centerCircleValues = TexArrayLoader.centerCircleValues;
		boostCircleValues = TexArrayLoader.boostCircleValues;
		
		lfoTrans = lfoWeapons.transform;
		
		barTex = Resources.Load("GUI/bar", typeof(Texture)) as Texture;
		upTex = Resources.Load("GUI/upTex", typeof(Texture)) as Texture;
	}
	
	public void Start()
	{
		missileWarning = new XWindow();
		traparWarning = new XWindow();
		lockDraw = new XWindow();
		specialDraw = new XWindow();
		
		missileWarning.BoxText("Missiles Incoming");
		missileWarning.size = new Vector2(150,35);
		missileWarning.position = new Vector2(50, Screen.height / 2);
		missileWarning.inTime = .1f;
		missileWarning.audioEmitter = guiAudio;
		missileWarning.makeNoise = true;
		missileWarning.windowExpandClip = expandClip;
		missileWarning.skin = skin;
		missileWarning.blink = true;
		missileWarning.blinkColor = Color.red;
		
		specialDraw.BoxText("Special Charged");
		specialDraw.size = new Vector2(150,35);
		specialDraw.position = new Vector2(50, Screen.height / 2 - 40);
		specialDraw.inTime = .1f;
		specialDraw.audioEmitter = guiAudio;
		specialDraw.makeNoise = true;
		specialDraw.windowExpandClip = expandClip;
		specialDraw.skin = skin;
		specialDraw.blink = false;
		
		lockDraw.Image(lockTex);
		lockDraw.size = new Vector2(lockTex.width,lockTex.height);
		lockDraw.position = new Vector2(Screen.width / 2,Screen.height / 2);
		lockDraw.inTime = .1f;
		lockDraw.outTime = .1f;
		lockDraw.skin = skin;
		
		traparWarning.BoxText("Dangerous Trapar Levels\nIntegrity Compromise: ");
		traparWarning.size = new Vector2(195,35);
		traparWarning.position = new Vector2(Screen.width - 225, Screen.height / 2 + 40);
		traparWarning.inTime = .1f;
		traparWarning.audioEmitter = guiAudio;
		traparWarning.makeNoise = true;
		traparWarning.windowExpandClip = expandClip;
		traparWarning.skin = skin;
		traparWarning.blink = true;
		traparWarning.blinkColor = Color.red;
		// Starting integTime now means the trapar notice cannot expand for the first 0.1 s.
		integTime = Time.time;
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		// Runs before the hide checks, so the source's pitch follows time scale even while the HUD
		// is hidden.
		audio.pitch = Time.timeScale;
		
		if(DebugConsole.noHud) return;
		
		if(PlayerInfos.disableHud) return;
		
		mainpos = new Vector2(scrWdth / 2, scrHght);
		
		// Saved before DrawLeft flips the matrix, so each panel can return to the unflipped state.
		matrixBackup = GUI.matrix;
		
		// While GetLevel() is false the timestamp keeps moving to now, which keeps the trapar
		// notice collapsed; it can expand only once GetLevel() has stayed true for more than 0.1
		// s.
		if(!PlayerInfos.GetLevel()) integTime = Time.time;
		
		if(!PlayerInfos.IsLFO()) Destroy(transform.parent.gameObject);
		
		// DrawLeft runs first because it resets GUI.matrix to matrixBackup; the later panels draw
		// with the matrix it leaves.
		DrawLeft();
		DrawRight();
		DrawHand();
		DrawHealth();
		DrawLock();
		DrawWidgets();
	}
	
	public void DrawLock()
	{
		// With no target, the window is still drawn every frame so it can play its collapse.
		if(!lfoWeapons.lockTarget)
		{
			lockDraw.Collapse();
			lockDraw.Draw();
		}
		else
		{
			Vector3 targetScrPos = GameSetup.currentPlayerCamera.WorldToScreenPoint(lfoWeapons.lockTarget.position);
			targetScrPos = EGUI.ScreenToGUI(targetScrPos);
			
			// A negative z means the target is behind the camera; nothing is drawn this frame and
			// the window keeps its last state.
			if(targetScrPos.z < 0) return;
			
			lockDraw.Expand();
			// Offsets by half the texture so the lock marker is centred on the target.
			lockDraw.position = new Vector2(targetScrPos.x - lockTex.width / 2,
											targetScrPos.y - lockTex.height / 2);
			
			lockDraw.Draw();
		}
	}
	
	public void DrawWidgets()
	{
		if(!lfoTrans) return;
		
		// radar gui stuff
		EGUI.DrawOutline(new Rect(20, mainpos.y - 25, 50, 25), Mathf.Round(PlayerInfos.myVeloc * 2) + " m/s", medStyle, Color.black, Color.white);
		// Bar height scales with speed against a 1500 ceiling: at speed 750 and a 1080-pixel
		// screen the bar is 540 px tall.
		var size = Mathf.Abs(PlayerInfos.myVeloc) / 1500 * scrHght;
		EGUI.DrawRepeatUp(new Rect(5, mainpos.y - 25 - size, 10, size), barTex);
		
		// Height above GameSetup.altTrans, doubled like the speed readout; the bar below fills the
		// screen height at 25000.
		var Alt = Mathf.Round((lfoTrans.position.y - GameSetup.altTrans.position.y) * 2);
		string altitudeText = "Altitude: " + Alt + " m";
		GUIContent content = new GUIContent(altitudeText);
		// Places the label according to the text's measured width, so longer readings start
		// further left.
		EGUI.DrawOutline(new Rect(scrWdth - medStyle.CalcSize(content).x + 25, mainpos.y-25, 50,25), altitudeText, medStyle, Color.black, Color.white);
		size = Alt / 25000 * scrHght;
		EGUI.DrawRepeatUp(new Rect(scrWdth - 15, mainpos.y - 25 - size, 10, size), barTex);
		
		// box and image draw stuff
		if((Time.time - integTime) > .1f)
		{
			traparWarning.Expand();
			// Replaces the two-line text set in Start with a single line while the notice is
			// shown.
			traparWarning.BoxText("Dangerous Trapar Levels");
		}
		else
		{ 
			traparWarning.Collapse(); 
		}
		
		traparWarning.Draw();
		
		// beenLocked clears itself once no BeenLocked call has arrived for 0.5 s.
		if(Time.time - firedUponTimer > .5f) beenLocked = false;
		if(beenLocked) missileWarning.Expand(); else missileWarning.Collapse();
		
		missileWarning.Draw();
		
		// The notice shows only while the special weapon's clip is full.
		if(specScript && specScript.clip >= specScript.maxClip) specialDraw.Expand(); else specialDraw.Collapse();
		
		specialDraw.Draw();
		
		
		var firetargetScreen = GameSetup.currentPlayerCamera.WorldToScreenPoint(firetarget.position);
		// Every crosshair overlay below is positioned relative to this GUI-space point.
		var firetargetPos = EGUI.ScreenToGUIVec2(firetargetScreen);
		
		// noFire rendering
		if(lfoWeapons.shoulderInAngle)
		GUI.DrawTexture(new Rect(	firetargetPos.x - noFire.width / 2 + 1,
								firetargetPos.y - noFire.width / 2,
								noFire.width,
								noFire.height), noFire);
		if(lfoWeapons.handInAngle)
		GUI.DrawTexture(new Rect(	firetargetPos.x - noHandFire.width / 2 + 1,
								firetargetPos.y - noHandFire.width / 2,
								noHandFire.width,
								noHandFire.height), noHandFire);
		
		if(PlayerInfos.isUprighting)
		GUI.DrawTexture(new Rect(	firetargetPos.x - upTex.width / 2 + 1,
								firetargetPos.y - upTex.height - 9,
								upTex.width,
								upTex.height), upTex);
		
		if(lfoWeapons.lockTarget)
		{
			Vector3 targetPos = lfoWeapons.lockTarget.position;
			
			var targetScreen = GameSetup.currentPlayerCamera.WorldToScreenPoint(targetPos);
			
			// The distance label appears only when the target is in front of the camera and at
			// most 5000 depth units away.
			if(targetScreen.z >= 0 && targetScreen.z <= 5000)
			{
				targetScreen = EGUI.ScreenToGUI(targetScreen);
				
				// The distance is doubled and formatted with "####", which rounds to a whole
				// number (617.3 becomes "1235") and prints nothing for 0.
				GUI.Box(new Rect(	targetScreen.x + 25,
								targetScreen.y - 17,
								60,
								15), (Vector3.Distance(targetPos, lfoTrans.position) * 2).ToString("####"));
			}
		}
		
		shoulder shoulder = lfoWeapons.currentShould;
		
		// The arrow marks the active shoulder: drawn plain to the left of the crosshair for left,
		// and handed to EGUI.TexFlip with the crosshair as pivot for right.
		if(shoulder == shoulder.left)
		{
			GUI.DrawTexture(new Rect(	firetargetPos.x - leftArrow.width - 10,
									firetargetPos.y - leftArrow.height / 2,
									leftArrow.width,
									leftArrow.height), leftArrow);
		}
		
		else if(shoulder == shoulder.right)
		{
			EGUI.TexFlip(leftArrow,	new Rect(	firetargetPos.x - leftArrow.width - 7,
											firetargetPos.y - leftArrow.height / 2,
											leftArrow.width,
											leftArrow.height), new Vector2(firetargetPos.x, firetargetPos.y));
		} 
	}
	
	public void DrawLeft()
	{
		// Clears any transform left from an earlier GUI call before this panel sets its own.
		GUI.matrix = matrixBackup;
		
		
		var boostNorm = 0;
		
		// hand
		if(lfoWeapons.meleeScript && !lfoWeapons.currentHand) boostNorm = Mathf.RoundToInt((boostCircleValues.Length - 1) * lfoWeapons.meleeScript.NormClip());
		else if(lfoWeapons.handScript && lfoWeapons.currentHand) boostNorm = Mathf.RoundToInt((boostCircleValues.Length - 1) * lfoWeapons.handScript.NormClip());
		
		medStyle.alignment = TextAnchor.UpperLeft;
		
		var largeNorm = 0;
		
		// regular
		if(leftScript && lfoWeapons.currentShould != shoulder.special) largeNorm = Mathf.RoundToInt((quarterCircleValues.Length - 1) * leftScript.NormClip());
		
		// special
		else if(specScript && lfoWeapons.currentShould == shoulder.special) largeNorm = Mathf.RoundToInt((quarterCircleValues.Length - 1) * specScript.NormClip());
		

		
		// Mirrors horizontally about the bottom centre of the screen, so rects given at the right
		// edge land at the left edge and the right panel's art is reused flipped.
		GUIUtility.ScaleAroundPivot(new Vector2(-1, 1), mainpos);
		
		// A norm outside 0–1 yields an index out of range; the error is logged and the rest of
		// this block is skipped for the frame.
		try
		{
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), quarterCircleValues[largeNorm]);
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), boostCircleValues[boostNorm]);
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), quarterCircle_Background);
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), radar_Background);
		}
		
		catch (System.Exception)
		{
			DebugConsole.LogError("Left indices are wrong. large: " + largeNorm + " boost: " + boostNorm);
		}

		// Restored before the labels so their text is not mirrored.
		GUI.matrix = matrixBackup;
				
		// Labels in the orange colour mark the weapon currently in use; white marks an inactive
		// one.
		if(lfoWeapons.currentHand)
		{
			if(lfoWeapons.handScript) EGUI.DrawOutline(new Rect(panelSize / 2 + 7, mainpos.y - 78, 50, 25), lfoWeapons.handScript.Name(), medStyle, Color.black, new Color(.937f, .584f, .059f));
		}
		
		else
		{
			if(lfoWeapons.meleeScript) EGUI.DrawOutline(new Rect(panelSize / 2 + 7, mainpos.y - 78, 50, 25), lfoWeapons.meleeScript.Name(), medStyle, Color.black, new Color(.937f, .584f, .059f));
		}
		
		if(leftScript)
		{
			shoulder shoulder = lfoWeapons.currentShould;
			
			if(shoulder == shoulder.right) EGUI.DrawOutline(new Rect(panelSize / 2 + 3, mainpos.y - 45, 50, 25), leftScript.Name(), medStyle, Color.black, Color.white);
			else if(shoulder == shoulder.left) EGUI.DrawOutline(new Rect(panelSize / 2 + 3, mainpos.y - 45, 50, 25), leftScript.Name(), medStyle, Color.black, new Color(.937f, .584f, .059f));
		}
		
		if(specScript && lfoWeapons.currentShould == shoulder.special) EGUI.DrawOutline(new Rect(panelSize / 2 - 5, mainpos.y - 45, 50, 25), specScript.Name(), medStyle, Color.black, new Color(.937f, .584f, .059f));
	}
	
	public void DrawRight()
	{
		// medStyle is shared by all the panels, so each one sets the alignment it needs before
		// drawing text.
		medStyle.alignment = TextAnchor.UpperRight;
		
		// The boost ring here shows the player's boost, not a weapon clip.
		var boostNorm = Mathf.RoundToInt((boostCircleValues.Length - 1) * PlayerInfos.NormBoost());
		
		var largeNorm = 0;
		
		// regular
		if(rightScript) largeNorm = Mathf.RoundToInt((quarterCircleValues.Length - 1) * rightScript.NormClip());
		else largeNorm = 0;
		
		try
		{	
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), quarterCircleValues[largeNorm]);
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), boostCircleValues[boostNorm]);
			GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), quarterCircle_Background);
		}
		
		catch (System.Exception)
		{
			DebugConsole.LogError("Right indices are wrong. large: " + largeNorm + " boost: " + boostNorm);
		}
		
		// Drawn outside the try block, so the radar frame still appears when a gauge index fails.
		GUI.DrawTexture(new Rect(scrWdth - panelSize, mainpos.y - panelSize, panelSize, panelSize), radar_Background);
		
		if(rightScript)
		{
			shoulder shoulder = lfoWeapons.currentShould;
			
			if(shoulder == shoulder.left) EGUI.DrawOutline(new Rect(scrWdth - panelSize / 2 - 58, mainpos.y - 45, 50, 25), rightScript.Name(), medStyle, Color.black, Color.white);
			else if(shoulder == shoulder.right) EGUI.DrawOutline(new Rect(scrWdth - panelSize / 2 - 58, mainpos.y - 45, 50, 25), rightScript.Name(), medStyle, Color.black, new Color(.937f, .584f, .059f));
			else EGUI.DrawOutline(new Rect(scrWdth - panelSize / 2 - 58, mainpos.y - 45, 50, 25), rightScript.Name(), medStyle, Color.black, Color.white);
		}
	}
	
	public void DrawHand()
	{
	}
	
	public void DrawSpecial()
	{
	}
	
	public void DrawHealth()
	{
		// Picks the health ring texture with the same index scaling used by the gauges.
		var healthNorm = Mathf.RoundToInt((centerCircleValues.Length - 1) * PlayerInfos.NormHealth());
		
		GUI.DrawTexture(new Rect(scrWdth / 2 - 129, mainpos.y - 258, 258, 258), centerCircleValues[healthNorm]);
		
		GUI.DrawTexture(new Rect(scrWdth / 2 - 129, mainpos.y - 258, 258, 258), centerCircle_Background);
		
		// GUIStyle is a reference type, so changing the alignment here changes the skin's own
		// "xlarge" style.
		backupStyle = skin.GetStyle("xlarge");
		
		backupStyle.alignment = TextAnchor.MiddleCenter;
		
		EGUI.DrawOutline(new Rect(scrWdth / 2 - 132, mainpos.y - 248, 258, 258), PlayerInfos.currentHealth.ToString(), backupStyle, Color.black, new Color(.937f, .584f, .059f));
		medStyle.alignment = TextAnchor.MiddleCenter;
		EGUI.DrawText(new Rect(scrWdth / 2 - 129, mainpos.y - 298, 258, 258), "Integrity", medStyle, new Color(0.216f, 0.071f, 0.075f));
	}
	
	public void BeenLocked()
	{
		beenLocked = true;
		firedUponTimer = Time.time;
		// Replays the warning only after a full clip length: with a 2 s clip, calls at 10, 11 and
		// 12.5 s play at 10 and 12.5 only, while each call still refreshes the warning timer.
		if(Time.time - missileTimeout > missileClip.length) {
			audio.PlayOneShot(missileClip);
			missileTimeout = Time.time;
		}
	}
}
