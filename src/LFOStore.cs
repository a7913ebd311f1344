/*
 * Runs an in-game loadout store for the player's LFO: pressing Use opens an immediate-mode GUI
 * with a tool menu, a tool window and a stats window, plus a live preview model shown by a
 * separate camera. Awake and SetModels turn the saved model name into an index into lfoList, and
 * each menu page reads and writes that loadout entry and the static PlayerInfos together, so the
 * preview and the spawned unit share one state. SpawnLFO replaces the preview object and then
 * calls SetModels, which loads the saved colours, weapons, armor, boost and tech and attaches the
 * weapons. FinishedLFO checks the loadout against the model's allowed lists, saves it, picks a
 * launch ramp, fires it and turns the store off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;

[Serializable]
public class LFOStore : MonoBehaviour
{
    /// <summary>
    /// Activator on the current preview object; SpawnLFO sets it, and LFOStatGUI shows stats only
    /// while it is set.
    /// </summary>
    public LFOActivator lfoActive;
    public GameObject LFOPrefab;

    public GameObject errorLFO;
    
    /// <summary>
    /// Per-model loadouts; currentLFO indexes this array, and every page edits the entry at that
    /// index.
    /// </summary>
    public LFOLoadOut[] lfoList;
    /// <summary>
    /// Index into lfoList, chosen by matching lfoName against the saved model name, or the last
    /// entry when no name matches.
    /// </summary>
    private int currentLFO;
    
    public GUISkin skin;

    public GameObject previewLFO;
    public GameObject playerModel;
    public CustomColor previewColor;

    public Transform previewSpawn;


    public LaunchRamp[] launchRamps;

    public Transform launchRampSpawn;

    public LaunchRamp launchScript;

    public StoreActivator storeActivator;

    public Camera previewCam;

    /// <summary>
    /// True while the store GUI is open; OnGUI toggles it, and FinishedLFO and OnDisable clear it.
    /// </summary>
    private bool inUse = false;

    /// <summary>
    /// Time of the last toggle, used to ignore a second Use release within 0.1 seconds.
    /// </summary>
    private float useTimer;


    /// <summary>
    /// Armor steps for the current model; each step adds 10 integrity.
    /// </summary>
    private int armor = 0;

    /// <summary>
    /// Boost tank steps for the current model; each step adds 20 liters to a 300-liter base.
    /// </summary>
    private int boost = 0;

	public static string myPlayerModel = "type808";


    private string modelString;

    /// <summary>
    /// Tool window, placed just right of the 130-pixel menu column.
    /// </summary>
    private Rect windowRect1;

    /// <summary>
    /// Stats window to the right of the tool window, leaving room below it for the preview camera.
    /// </summary>
    private Rect windowRect2;

    private Rect windowRectMenu;

    /// <summary>
    /// Selected page: 0 to 4 follow menuString, 6 is the tweak page, and any other value shows the
    /// model list.
    /// </summary>
    private int currentToolMenu = 0;

    private string[] menuString = new string[] { "LFO Model","Armor\nBoost Tank","Weapons","Tech","Colors" };

    private GUIStyle grayBack;

    private GUIStyle grayBackButton;

    public TextAsset terminusText;

    /// <summary>
    /// Set to half the screen width in Awake, so the inspector value is replaced at runtime.
    /// </summary>
    public int halfW = 480;

    /// <summary>
    /// Colours being edited: index 0 is the main material colour and index 1 is the "_Tint" colour;
    /// SetModels sizes it to exactly two.
    /// </summary>
    public Color[] sliders;

    private Vector2 leftScroll;

    private Vector2 rightScroll;

    private Vector2 handScroll;

    private Vector2 scrollView;


    /// <summary>
    /// Builds the layout from the screen size, hides the preview camera and picks the current model
    /// from the saved preference.
    /// </summary>
    public void Awake()
    {

        grayBack = skin.GetStyle("grayback");
        grayBackButton = skin.GetStyle("graybackbutton");

        storeActivator = (StoreActivator)GetComponent(typeof(StoreActivator));

        // Layout example for 1280x720: halfW is 640, the menu covers x 0 to 130, the tool window x
        // 130 to 770, and the stats window starts at x 770, is 480 wide and 240 tall.
        int height = Screen.height;
        int top = 0;

        halfW = Screen.width / 2;
        
        windowRectMenu = new Rect(0, top, 130, height);

        windowRect1 = new Rect(130, top, halfW, height);

        windowRect2 = new Rect(halfW+130, top, halfW-160, height-(halfW-160));

        armor = PlayerPrefs.GetInt("ArmorWeight");



        
        // Camera pixel rects start at the bottom-left, so this 480x480 square (for 1280 wide)
        // fills the bottom of the column whose top the stats window uses.
        previewCam.pixelRect = new Rect(halfW+130, top, halfW-160, halfW-160);

        previewCam.gameObject.active = false;
        

        string modString = PlayerPrefs.GetString("playerModel");

        PlayerInfos.modelString = modString;

        modelString = PlayerInfos.modelString;

        // Stops at the first matching name. If none matches, the last pass falls back to the last
        // entry and rewrites the preference, so with list A, B, C and saved "X" the index is 2 and
        // the name becomes "C". An empty list leaves the index at 0.
        for (int i = 0; i < lfoList.Length; i++)
        {
            
            if (lfoList[i].lfoName == modelString)
            {
                currentLFO = i;
                break;
            }

            if (i == lfoList.Length - 1)
            {
                currentLFO = i;
                DebugConsole.LogWarning("LFO model preference was not in this store's setup list");
                PlayerInfos.modelString = lfoList[i].lfoName;
                modelString = PlayerInfos.modelString;
            }
        }
        
    }

    /// <summary>
    /// Toggles the store on Use and, while it is open, draws the menu, the page chosen by
    /// currentToolMenu and the stats window every GUI event.
    /// </summary>
    public void OnGUI ()
    {
        /* this is stuff for the store
         * the main idea of the store is to add a simple menu that can be interacted with while still in game
         * this allows players to change their in game stats while in game
         * Also has advantage that appropriate changes happen right away and a player can play with them right away
         * */

        if (PlayerInfos.hasSpawned && GameModeManager.currentGameMode && !GameModeManager.currentGameMode.allowRespawn)
            return;

        // OnGUI can run several times in one frame, so the 0.1-second gap keeps one button release
        // from toggling twice.
        if (Input.GetButtonUp("Use") && (Time.time - useTimer) > 0.1f)
        {
            inUse = !inUse;

            // The cursor is unlocked while the store is open so the windows can be clicked.
            Screen.lockCursor = !inUse;

            useTimer = Time.time;

            PlayerInfos.UseStore(inUse);

            if (inUse)
            {
                StartCoroutine(SpawnLFO());
                previewCam.gameObject.active = true;
            }

            else
            {
                // Closing goes through the same teardown Unity runs when the component is
                // disabled.
                OnDisable();
            }
        }

        if (inUse)
        {

            GUI.skin = skin;

            // The menu window is drawn before the switch, so a page change clicked in it shows on
            // the same pass.
            Rect windowRectMod = GUILayout.Window(0, windowRectMenu, MenuGUI, string.Empty, grayBack);

            switch (currentToolMenu)
            {
                case 0:
                    windowRect1 = GUILayout.Window(1, windowRect1, listLFO, string.Empty);
                    break;
                case 1:
                    windowRect1 = GUILayout.Window(1, windowRect1, ArmorGUI, string.Empty);
                    break;
                case 2:
                    windowRect1 = GUILayout.Window(1, windowRect1, WeaponGUI, string.Empty);
                    break;
                case 3:
                    windowRect1 = GUILayout.Window(1, windowRect1, TechGUI, string.Empty);
                    break;
                case 4:
                    windowRect1 = GUILayout.Window(1, windowRect1, ColorGUI, string.Empty);
                    break;
                // Page 6 is only reachable from the tweak button in MenuGUI.
                case 6:
                    windowRect1 = GUILayout.Window(1, windowRect1, TweakGUI, string.Empty);
                    break;
                default:
                    windowRect1 = GUILayout.Window(1, windowRect1, listLFO, string.Empty);
                    break;
            }

            windowRect2 = GUILayout.Window(2, windowRect2, LFOStatGUI, string.Empty);

            // Fills the strip right of the stats window down to the screen edge with a plain box.
            GUI.Box(new Rect(windowRect2.xMax, windowRect2.y, Screen.width - windowRect2.xMax, windowRect2.height), "", skin.verticalScrollbarThumb);
        }
    }

    /// <summary>
    /// Lists weapons and derived numbers: with baseInteg 100 and armor 3, integrity is 130; boost 5
    /// gives a 400-liter tank.
    /// </summary>
    public void LFOStatGUI (int id)
    {
        GUILayout.BeginVertical();
        GUILayout.Label("LFO Stats:");


        if (lfoActive)
        {
            string statsText = string.Empty;

            statsText = statsText + ("Added Weight: " + lfoActive.ReturnWeight() + "\n");

            // Cruising speed comes from the activator, given the speed in PlayerInfos.
            statsText = statsText + ("Approximated Cruising Speed: " + lfoActive.ReturnSpeed(PlayerInfos.lfoSpeed) + " m/s\n");

            statsText = statsText + "Right Shoulder Weapon: " + PlayerInfos.rightShoulder;

            statsText = statsText + "\nLeft Shoulder Weapon: " + PlayerInfos.leftShoulder;

            statsText = statsText + "\nHand Weapon: " + PlayerInfos.handheld;

            statsText = statsText + "\nLFO Special: " + PlayerInfos.special;

            statsText = statsText + "\n\nIntegrity: " + (lfoList[currentLFO].baseInteg + (armor * 10)) + "\nBoost tank: " + (300 +(boost*20))+" liters";

            GUILayout.Label(statsText);
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the one-column page selector plus the optional tweak and Finished buttons; Finished
    /// spawns straight from this window.
    /// </summary>
    public void MenuGUI (int id)
    {

        GUILayout.BeginVertical();

        GUILayout.Space(40);
        
        // Returns the clicked index, or keeps the current value, including 6, if nothing is
        // clicked.
        currentToolMenu = GUILayout.SelectionGrid(currentToolMenu, menuString, 1, grayBackButton);

        // The tweak button appears only while the debug console is in tweak mode.
        if (DebugConsole.tweakMode && GUILayout.Button("Tweak weights", grayBackButton))
        {
            currentToolMenu = 6;
        }

        if (GUILayout.Button("Finished", grayBackButton))
        {
            FinishedLFO(1);
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Edits each colour with three 0 to 1 sliders shown as 0 to 255 (0.2 shows as 51) and pushes
    /// the first two colours to the preview material and PlayerInfos on every pass.
    /// </summary>
    public void ColorGUI (int id)
    {
        for (int i = 0; i < sliders.Length; i++)
        {
            GUILayout.Label("Color "+(i + 1));

            GUILayout.BeginHorizontal();

            sliders[i].r = GUILayout.HorizontalSlider(sliders[i].r, 0f, 1f, GUILayout.Width(halfW / 2));
            
            GUILayout.Label("Red: " + Mathf.RoundToInt(sliders[i].r * 255));

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();

            sliders[i].g = GUILayout.HorizontalSlider(sliders[i].g, 0f, 1f, GUILayout.Width(halfW / 2));

            GUILayout.Label("Green: " + Mathf.RoundToInt(sliders[i].g * 255));

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();

            sliders[i].b = GUILayout.HorizontalSlider(sliders[i].b, 0f, 1f, GUILayout.Width(halfW / 2));

            GUILayout.Label("Blue: " + Mathf.RoundToInt(sliders[i].b * 255));

            GUILayout.EndHorizontal();

            // Arrays are references, so this makes lastColor the same array as sliders, and later
            // slider moves show up in the loadout without further assignment.
            lfoList[currentLFO].lastColor = sliders;

            if (GUILayout.Button("Reset Color"))
            {
                // Resets only this colour's slot, but puts both original colours on the material;
                // the lines after the loop then apply sliders again.
                sliders[i] = lfoList[currentLFO].origiColor[i];

                previewColor.colorMesh.material.color = lfoList[currentLFO].origiColor[0];
                previewColor.colorMesh.material.SetColor("_Tint", lfoList[currentLFO].origiColor[1]);
            }
        }


        // Reads indices 0 and 1, so this relies on SetModels having given sliders two entries.
        previewColor.colorMesh.material.color = sliders[0];
        previewColor.colorMesh.material.SetColor("_Tint", sliders[1]);

        PlayerInfos.mainCol = sliders[0];
        PlayerInfos.tintCol = sliders[1];

        GUILayout.Space(20);

        if (GUILayout.Button("Save Colors"))
        {
            // Colours are saved only by this button; otherwise they last only until the loadout is
            // reloaded.
            lfoList[currentLFO].SaveColor();
        }

        GUILayout.Space(20);

        GUILayout.Label("Your lfo will spawn with the selected colors.\nWe recommend you save these colors so they are the same the next time you come to the store.\n\nYour board and weapons will be colored according to the second color listed here");

    }

    /// <summary>
    /// Shows three scroll lists (left shoulder, right shoulder, hand) drawn from the current
    /// model's allowed names, each with an Empty choice.
    /// </summary>
    public void WeaponGUI (int id)
    {

        GUILayout.BeginVertical();
        GUILayout.Label("Current left weapon : " + PlayerInfos.leftShoulder);
        GUILayout.EndVertical();

        leftScroll = GUILayout.BeginScrollView(leftScroll);

        GUILayout.BeginVertical();

        for (int i = 0; i < lfoList[currentLFO].leftWeapons.Length; i++)
        {
            if (GUILayout.Button(lfoList[currentLFO].leftWeapons[i]))
            {
                // The choice goes to both the loadout and PlayerInfos, and the attach call updates
                // the preview and saves the weapons.
                lfoList[currentLFO].leftShoulder = lfoList[currentLFO].leftWeapons[i];
                PlayerInfos.leftShoulder = lfoList[currentLFO].leftWeapons[i];

                AttachLeftShoulder();
            }
        }

        if (GUILayout.Button("Empty"))
        {
            // An empty string means "no weapon"; the attach methods and validation treat it that
            // way.
            lfoList[currentLFO].leftShoulder = string.Empty;
            PlayerInfos.leftShoulder = string.Empty;

            AttachLeftShoulder();
        }

        GUILayout.EndVertical();

        GUILayout.EndScrollView();

        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();
        GUILayout.Label("Current right weapon : " + PlayerInfos.rightShoulder);
        GUILayout.EndVertical();

        rightScroll = GUILayout.BeginScrollView(rightScroll);

        GUILayout.BeginVertical();

        for (int i = 0; i < lfoList[currentLFO].rightWeapons.Length; i++)
        {
            if (GUILayout.Button(lfoList[currentLFO].rightWeapons[i]))
            {
                lfoList[currentLFO].rightShoulder = lfoList[currentLFO].rightWeapons[i];
                PlayerInfos.rightShoulder = lfoList[currentLFO].rightWeapons[i];

                AttachRightShoulder();
            }
        }

        if (GUILayout.Button("Empty"))
        {
            lfoList[currentLFO].rightShoulder = string.Empty;
            PlayerInfos.rightShoulder = string.Empty;

            AttachRightShoulder();
        }

        GUILayout.EndVertical();

        GUILayout.EndScrollView();

        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();
        GUILayout.Label("Current handheld weapon : " + PlayerInfos.handheld);
        GUILayout.EndVertical();

        handScroll = GUILayout.BeginScrollView(handScroll);

        GUILayout.BeginVertical();

        for (int i = 0; i < lfoList[currentLFO].handWeapons.Length; i++)
		{
			if(GUILayout.Button(lfoList[currentLFO].handWeapons[i]))
			{
				lfoList[currentLFO].handheld = lfoList[currentLFO].handWeapons[i];
				PlayerInfos.handheld = lfoList[currentLFO].handWeapons[i];

				AttachHandheld();
			}
		}

        if (GUILayout.Button("Empty"))
        {
            lfoList[currentLFO].handheld = string.Empty;
            PlayerInfos.handheld = string.Empty;

            AttachHandheld();
        }

        GUILayout.EndVertical();

        GUILayout.EndScrollView();

        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Adjusts armor and boost steps within 0 to the model's maxima and writes them to the loadout
    /// and PlayerInfos each pass.
    /// </summary>
    public void ArmorGUI (int id)
    {
        GUILayout.BeginVertical();

        GUILayout.Space(6);

        GUILayout.EndVertical();

        // Re-read from the loadout every pass, so the loadout entry is the value that persists
        // between GUI events.
        armor = lfoList[currentLFO].armorVal;
        boost = lfoList[currentLFO].boostVal;

        GUILayout.BeginVertical();
        GUILayout.Label("Current Armor Amount");
        GUILayout.Space(6);
        GUILayout.Label(armor.ToString());
        GUILayout.Space(6);
        GUILayout.EndVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Space(10);

        if (GUILayout.Button("Add"))
        {
            // With maxArmor 5 and armor 5, Add does nothing; Subtract stops at 0.
            if (armor < lfoList[currentLFO].maxArmor)
            {
                armor++;
            }
        }

        if (GUILayout.Button("Subtract") && (armor > 0))
        {
            armor--;
        }

        GUILayout.EndHorizontal();

        // The step is saved to disk only later, by SaveArBoo in listLFO or FinishedLFO.
        lfoList[currentLFO].armorVal = armor;

        GUILayout.BeginVertical();
        GUILayout.Space(6);
        GUILayout.Label("This make the integrity of your lfo " + ((armor * 10) + lfoList[currentLFO].baseInteg));
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Space(6);
        GUILayout.Label("Boost Tank Addition.");
        GUILayout.Space(6);
        GUILayout.Label(boost.ToString());
        GUILayout.Space(6);
        GUILayout.EndVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Space(10);

        if (GUILayout.Button("Add"))
        {
            if (boost < lfoList[currentLFO].maxBoost)
            {
                boost++;
            }
        }

        if (GUILayout.Button("Subtract") && (boost > 0))
        {
            boost--;
        }


        GUILayout.EndHorizontal();

        lfoList[currentLFO].boostVal = boost;

        GUILayout.BeginVertical();
        GUILayout.Space(6);
        GUILayout.Label("This will make your tank " + (boost * 20 + 300) + " liters");
        GUILayout.EndVertical();

        PlayerInfos.armorVal = lfoList[currentLFO].armorVal;
        PlayerInfos.boostTankVal = lfoList[currentLFO].boostVal;

        
    }

    /// <summary>
    /// Debug sliders that change PlayerInfos directly: weight modifier from 0.01 to 3 and speed
    /// from 25 to 85, with the speed label showing twice the value.
    /// </summary>
    public void TweakGUI (int id)
    {
        GUILayout.Label("weight mod: " + PlayerInfos.lfoWeightMod);

        PlayerInfos.lfoWeightMod = GUILayout.HorizontalSlider(PlayerInfos.lfoWeightMod, 0.01f, 3f);

        GUILayout.Label("base speed: " + (PlayerInfos.lfoSpeed * 2));

        PlayerInfos.lfoSpeed = GUILayout.HorizontalSlider(PlayerInfos.lfoSpeed, 25, 85);
    }

    
    /// <summary>
    /// Shows the current tech item with a description and lets a button replace it; the choice is
    /// written to the loadout and PlayerInfos at the end of the same pass.
    /// </summary>
    public void TechGUI (int id)
    {
        string currentTech = lfoList[currentLFO].techObj;

        GUILayout.BeginVertical();
        GUILayout.Space(6);
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label("Current Tech Item:");
        GUILayout.Space(6);
        GUILayout.Label(currentTech);
        GUILayout.Space(6);

        string descripText = string.Empty;

        // Names not listed here, including an empty one, get an empty description.
        switch (currentTech)
        {
            case "Hud Invisibility":
                descripText = "Your LFO/KLF will not show up on other players' HUD";
                break;
            case "Super Boost":
                descripText = "Boost will gain approximately 200 m/s in speed";
                break;
            case "Boost Charger Xtreme":
                descripText = "Boost will recharge at twice the normal rate";
                break;
            case "Chaff":
                descripText = "Your lfo will get the ability to shoot chaff to intercept any incoming missiles";
                break;
        }

        GUILayout.Label(descripText);

        GUILayout.EndVertical();

        GUILayout.BeginHorizontal();

        // The button text and the stored name differ; only the stored name "Hud Invisibility"
        // matches the description switch.
        if (GUILayout.Button(new GUIContent("Invisible to Hud", "Your LFO will not show up on other player's hud")))
        {
			currentTech = "Hud Invisibility";
        }

        if (GUILayout.Button("Boost Charger Xtreme"))
        {
			currentTech = "Boost Charger Xtreme";
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Super Boost"))
        {
			currentTech = "Super Boost";
        }

        if (GUILayout.Button("Chaff"))
        {
			currentTech = "Chaff";
        }

        if (GUILayout.Button("Nothing"))
        {
			currentTech = string.Empty;
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        // Tech is stored to disk only when FinishedLFO calls SaveTech.
        lfoList[currentLFO].techObj = currentTech;
		PlayerInfos.techObj = currentTech;

    }
    

    
    /// <summary>
    /// Lists every model as a button; a click saves the name as the preference and respawns the
    /// preview for it.
    /// </summary>
    public void listLFO (int id)
    {
		GUILayout.BeginVertical();
		
		for (int i = 0; i < lfoList.Length; i++)
		{
			if (GUILayout.Button(lfoList[i].lfoName))
			{
				PlayerPrefs.SetString("playerModel", lfoList[i].lfoName);
				PlayerInfos.modelString = lfoList[i].lfoName;

				// Armor and boost are saved before the switch, so the outgoing model keeps its counts.
				lfoList[currentLFO].SaveArBoo();
				currentLFO = i;

                // SpawnLFO runs over later frames and ends in SetModels, which looks up the index
                // again from PlayerInfos.modelString.
                StartCoroutine(SpawnLFO());
			}
		}

		GUILayout.EndVertical();


        string descriptionText = null;

		// The two Terminus models show terminusText added to their own description.
		switch (PlayerInfos.modelString)
		{
			case "Terminus typeR808":
				descriptionText = lfoList[currentLFO].descriptionText.text + terminusText.text;
				break;
			case "Terminus typeR606":
				descriptionText = lfoList[currentLFO].descriptionText.text + terminusText.text;
				break;
			default:
				descriptionText = lfoList[currentLFO].descriptionText.text;
				break;
		}


        scrollView = GUILayout.BeginScrollView(scrollView);

		GUILayout.Label(descriptionText);

        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Runs when Finished is clicked: it validates the loadout, saves it, copies the model's stats
    /// into PlayerInfos, picks a launch ramp and spawns the preview as the player's unit.
    /// </summary>
    public void FinishedLFO(int id)
    {
        GUILayout.BeginVertical();

        // Without a preview object nothing is validated or spawned; only the label is drawn.
        if (previewLFO)
        {
            // Breaks on the first allowed name; reaching the last index without a match clears the
            // slot. An empty allowed list means no check at all.
            for (int i = 0; i < lfoList[currentLFO].leftWeapons.Length; i++)
            {
                if (lfoList[currentLFO].leftWeapons[i] == PlayerInfos.leftShoulder)
                {
                    break;
                }

                if (i == lfoList[currentLFO].leftWeapons.Length - 1)
                {
                    InvalidLeft();
                }
            }

            for (int i = 0; i < lfoList[currentLFO].rightWeapons.Length; i++)
            {
                if (lfoList[currentLFO].rightWeapons[i] == PlayerInfos.rightShoulder)
                {
                    break;
                }

                if (i == lfoList[currentLFO].rightWeapons.Length - 1)
                {
                    InvalidRight();
                }
            }

            for (int i = 0; i < lfoList[currentLFO].handWeapons.Length; i++)
            {
                if (lfoList[currentLFO].handWeapons[i] == PlayerInfos.handheld)
                {
                    break;
                }

                if (i == lfoList[currentLFO].handWeapons.Length - 1)
                {
                    InvalidHand();
                }
            }

            // Armor, boost and tech are stored here; weapons were already stored when each was
            // attached.
            lfoList[currentLFO].SaveArBoo();
            lfoList[currentLFO].SaveTech();

            PlayerInfos.armorVal = lfoList[currentLFO].armorVal;
            PlayerInfos.baseInteg = lfoList[currentLFO].baseInteg;
            PlayerInfos.boostTankVal = lfoList[currentLFO].boostVal;

            PlayerInfos.special = lfoList[currentLFO].special;

            PlayerInfos.meleeString = lfoList[currentLFO].meleeWeapon;

            PlayerInfos.lfoSpeed = lfoList[currentLFO].baseSpeed;
            PlayerInfos.lfoWeightMod = lfoList[currentLFO].weightMod;

            if (DebugConsole.debugMode)
            {
                DebugConsole.LogMessage("Spawning lfo from store now");
            }

            try
            {
                if (launchRamps.Length > 0)
                {


                    // Casting truncates, so with 3 ramps the float in 0 to 2.99 gives index 0, 1
                    // or 2.
                    launchScript = launchRamps[(int)UnityEngine.Random.Range(0, launchRamps.Length - 0.01f)];
                    launchRampSpawn = launchScript.transform;
                }
            }
            catch (System.Exception)
            {
                // Any error while picking a ramp leaves the network session and loads the main
                // menu.
                DebugConsole.LogError("oops on the spawning. probably out of bounds on the array. kicking back to menu");
                                                        Network.Disconnect();
                                                        Application.LoadLevel("Main_Menu");
            }

            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).UseLFO();
            // Disabling the component makes Unity run OnDisable, which also hides the preview
            // camera and tells PlayerInfos the store is closed.
            enabled = false;
            inUse = false;

            launchScript.Fire();

            // Once set, and if the game mode forbids respawn, OnGUI returns before drawing
            // anything.
            PlayerInfos.hasSpawned = true;

        }

        GUILayout.Space(20);

        GUILayout.Label("You will spawn with the lfo described to the right");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Clears a left shoulder weapon the model does not allow; an empty slot is already valid, so
    /// it returns.
    /// </summary>
    public void InvalidLeft ()
    {
        if (PlayerInfos.leftShoulder == string.Empty)
            return;

        DebugConsole.LogWarning("invalid loadout!\nFor " + lfoList[currentLFO].lfoName + " we're attempting to use " + PlayerInfos.leftShoulder + " for the left shoulder");

        lfoList[currentLFO].leftShoulder = string.Empty;
        PlayerInfos.leftShoulder = string.Empty;
        lfoList[currentLFO].SaveWeapons();
        
    }

    public void InvalidRight()
    {
        if (PlayerInfos.rightShoulder == string.Empty)
            return;

        DebugConsole.LogWarning("invalid loadout!\nFor " + lfoList[currentLFO].lfoName + " we're attempting to use " + PlayerInfos.rightShoulder + " for the right shoulder");

        lfoList[currentLFO].rightShoulder = string.Empty;
        PlayerInfos.rightShoulder = string.Empty;
        lfoList[currentLFO].SaveWeapons();
        
    }

    public void InvalidHand()
    {
        if (PlayerInfos.handheld == string.Empty)
            return;

        DebugConsole.LogWarning("invalid loadout!\nFor " + lfoList[currentLFO].lfoName + " we're attempting to use " + PlayerInfos.handheld + " for the hand");

        lfoList[currentLFO].handheld = string.Empty;
        PlayerInfos.handheld = string.Empty;
        lfoList[currentLFO].SaveWeapons();
        
    }


    /// <summary>
    /// Coroutine that replaces the preview: it destroys the old object, waits until Unity reports
    /// it gone, creates a new one at previewSpawn and wires its activator back to this store.
    /// </summary>
    public IEnumerator SpawnLFO ()
    {
        if (previewLFO)
        {
            Destroy(previewLFO);

            // Destroy takes effect at the end of the frame, so the new preview is not built while
            // the old one still exists.
            yield return null;
        }

        while (previewLFO)
            yield return null;


        // The prefab comes from the current loadout entry, so currentLFO must be set before this
        // coroutine is started.
        previewLFO = X3d.PInstantiate(lfoList[currentLFO].pref, previewSpawn).gameObject;

        this.lfoActive = (LFOActivator)this.previewLFO.GetComponent(typeof(LFOActivator));

        lfoActive.storeActivator = storeActivator;

        lfoActive.lfoStore = this;

        SetModels();
    }

    /// <summary>
    /// Loads the selected model's mesh, colours and saved loadout into the fresh preview and
    /// PlayerInfos, then attaches its weapons; it needs previewLFO to exist.
    /// </summary>
    public void SetModels()
    {
        modelString = PlayerInfos.modelString;

        // Same name lookup as in Awake, with the same fallback to the last entry and rewrite of
        // the preference.
        for (int i = 0; i < lfoList.Length; i++)
        {

            if (lfoList[i].lfoName == modelString)
            {

                currentLFO = i;
                break;
            }

            if (i == lfoList.Length - 1)
            {
                currentLFO = i;
                DebugConsole.LogWarning("LFO model preference was not in this store's setup list");
                PlayerInfos.modelString = lfoList[i].lfoName;
                modelString = PlayerInfos.modelString;
            }
        }


        // The model is loaded by name from the "LFO" resources folder; if it is missing, errorLFO
        // is used so the preview still has a mesh.
        GameObject lfoTemp = (GameObject)Resources.Load("LFO/" + modelString, typeof(GameObject));

        if (lfoTemp)
            playerModel = (GameObject)Instantiate(lfoTemp, previewLFO.transform.position, previewLFO.transform.rotation);
        else
        {
            DebugConsole.LogError("Could not find " + modelString + " in Resources folder. Spawning placeholder model");

            playerModel = (GameObject)Instantiate(errorLFO, previewLFO.transform.position, previewLFO.transform.rotation);
        }

        playerModel.transform.parent = previewLFO.transform;

        // The model is a child of the preview object, scaled 3.5 times on every axis.
        playerModel.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);


        previewColor = (CustomColor)previewLFO.AddComponent(typeof(CustomColor));


        // Colour editing acts on the first Renderer found under the model.
        previewColor.colorMesh = (Renderer)playerModel.GetComponentInChildren(typeof(Renderer));

        sliders = new Color[2];
        lfoList[currentLFO].origiColor = new Color[sliders.Length];

        sliders[0] = previewColor.colorMesh.material.color;
        sliders[1] = previewColor.colorMesh.material.GetColor("_Tint");

        // origiColor gets its own copy of the material colours, so Reset Color still has them
        // after sliders changes.
        System.Array.Copy(sliders, lfoList[currentLFO].origiColor, sliders.Length);

        lfoList[currentLFO].LoadColor();

        // Saved colours are made exactly two: extra entries are dropped, and a single entry gets
        // the original tint as its second. With no saved colours, sliders keep the material's
        // colours.
        if (lfoList[currentLFO].lastColor.Length > 0)
        {
            sliders = lfoList[currentLFO].lastColor;

            if (sliders.Length>2)
            {
                sliders = new Color[2];

                sliders[0] = lfoList[currentLFO].lastColor[0];
                sliders[1] = lfoList[currentLFO].lastColor[1];

                lfoList[currentLFO].lastColor = sliders;
            } 
            else if (sliders.Length < 2)
            {
                sliders = new Color[2];

                sliders[0] = lfoList[currentLFO].lastColor[0];
                sliders[1] = lfoList[currentLFO].origiColor[1];

                lfoList[currentLFO].lastColor = sliders;
            }
            
            previewColor.colorMesh.material.color = sliders[0];
            previewColor.colorMesh.material.SetColor("_Tint", sliders[1]);
        }

        PlayerInfos.mainCol = sliders[0];
        PlayerInfos.tintCol = sliders[1];


        // The load calls fill the loadout entry from saved data before its values are copied to
        // PlayerInfos below.
        lfoList[currentLFO].LoadWeapons();

        lfoList[currentLFO].LoadArBoo();

        lfoList[currentLFO].LoadTech();

        PlayerInfos.techObj = lfoList[currentLFO].techObj;

        PlayerInfos.armorVal = lfoList[currentLFO].armorVal;
        PlayerInfos.baseInteg = lfoList[currentLFO].baseInteg;
        PlayerInfos.boostTankVal = lfoList[currentLFO].boostVal;

        PlayerInfos.lfoSpeed = lfoList[currentLFO].baseSpeed;
        PlayerInfos.lfoWeightMod = lfoList[currentLFO].weightMod;

        armor = lfoList[currentLFO].armorVal;
        boost = lfoList[currentLFO].boostVal;

        PlayerInfos.leftShoulder = lfoList[currentLFO].leftShoulder;
        PlayerInfos.rightShoulder = lfoList[currentLFO].rightShoulder;
        PlayerInfos.handheld = lfoList[currentLFO].handheld;

        PlayerInfos.special = lfoList[currentLFO].special;

        // Each attach call also saves the weapons, so loading writes the weapon data back once per
        // slot.
        AttachLeftShoulder();

        AttachRightShoulder();

        AttachHandheld();
    }


    /// <summary>
    /// Attaches the left shoulder weapon to the preview: null for an empty slot, otherwise the
    /// prefab loaded from "Weapons", which is passed on even if it was not found.
    /// </summary>
    public void AttachLeftShoulder()
    {
        if (PlayerInfos.leftShoulder == string.Empty)
        {
            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachLeftShoulder(null);
        }
        else
        {
            GameObject leftShoulderTemp = (GameObject)Resources.Load("Weapons/" + PlayerInfos.leftShoulder);

            if (!leftShoulderTemp)
                DebugConsole.LogWarning("Could not find " + PlayerInfos.leftShoulder + " weapon.");

            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachLeftShoulder(leftShoulderTemp);
        }

        lfoList[currentLFO].SaveWeapons();

    }

    /// <summary>
    /// Same as AttachLeftShoulder for the right shoulder slot, using the "Weapons" folder.
    /// </summary>
    public void AttachRightShoulder()
    {
        if (PlayerInfos.rightShoulder == string.Empty)
        {
            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachRightShoulder(null);
        }
        else
        {
            GameObject rightShoulderTemp = (GameObject)Resources.Load("Weapons/" + PlayerInfos.rightShoulder);

            if (!rightShoulderTemp)
                DebugConsole.LogWarning("Could not find " + PlayerInfos.rightShoulder + " weapon.");

            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachRightShoulder(rightShoulderTemp);
        }

        lfoList[currentLFO].SaveWeapons();

    }

    /// <summary>
    /// Same pattern for the hand slot, loading from the "Hand Weapons" folder.
    /// </summary>
    public void AttachHandheld()
    {

        if (PlayerInfos.handheld == string.Empty)
        {
            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachHandheld(null);
        }
        else
        {

            GameObject handheldTemp = (GameObject)Resources.Load("Hand Weapons/" + PlayerInfos.handheld);

            if (!handheldTemp)
                DebugConsole.LogWarning("Could not find " + PlayerInfos.handheld + " hand weapon.");

            ((LFOActivator)previewLFO.GetComponent(typeof(LFOActivator))).AttachHandheld(handheldTemp);
        }

        lfoList[currentLFO].SaveWeapons();

    }


    /// <summary>
    /// Shared teardown for closing the store and for Unity disabling the component: it removes the
    /// preview, clears inUse, tells PlayerInfos the store is closed and hides the preview camera.
    /// </summary>
    public void OnDisable()
    {

        if (previewLFO)
            Destroy(previewLFO);

        inUse = false;

        PlayerInfos.UseStore(false);

        previewCam.gameObject.active = false;
    }
}
