/*
 * Shows a tech item picker while the Use button has the store toggled on. The chosen item goes
 * straight into PlayerPrefs under techItem and is read back on every GUI pass to show its name and
 * description.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class Store_tech : MonoBehaviour
{
    public GUISkin skin;

    private bool inUse = false;

    private float useTimer = 0f;

    private Rect windowRect1;

    private Rect windowRect2;

    private Rect windowRect3;

    private int techWeight = 0;

    public virtual void Awake()
    {
        // Computed once from the screen size at Awake, around the screen centre.
        windowRect1 = new Rect(Screen.width / 2 - 310, Screen.height / 2 - 90, 380, 280);
        windowRect2 = new Rect(Screen.width / 2 + 85, Screen.height / 2 - 90, 220, 100);
        windowRect3 = new Rect(Screen.width / 2 + 85, Screen.height / 2 + 55, 220, 100);
        int armorWeight = PlayerPrefs.GetInt("ArmorWeight");
    }

    public virtual void OnGUI()
    {
        // OnGUI runs several times per frame and GetButtonUp stays true all frame. The 0.1 second
        // gap keeps one press from flipping the store twice: a flip at 5.00 blocks the rest of
        // that frame's passes.
        if ((Input.GetButtonUp("Use")) && (Time.time - useTimer > 0.1f))
        {
            inUse = !inUse;
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("changing use case to: ", inUse));
            Screen.lockCursor = !inUse;
            useTimer = Time.time;
        }

        if (inUse)
        {
            GUI.skin = skin;
            EGUI.DrawOutline(new Rect(5, Screen.height - 103, 70, 25), "Store in use", GUIStyle.none, Color.black, Color.white);
            windowRect1 = GUILayout.Window(0, windowRect1, listGUI, "Tech Store");
        }
    }

    public virtual void listGUI(int id)
    {
        // Read fresh each pass, so a button press shows on the next pass.
        string curTechItem = PlayerPrefs.GetString("techItem");
        GUILayout.BeginVertical();
        GUILayout.Space(6);
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        GUILayout.Label("Current Tech Item:");
        GUILayout.Space(6);
        GUILayout.Label(curTechItem);
        GUILayout.Space(6);
        string description = string.Empty;
        // An empty or unlisted item gets an empty description.
        switch (curTechItem)
        {
            case "Hud Invisibility":
                description = "Your LFO/KLF will not show up on other players\' HUD";
                break;
            case "Super Boost":
                description = "Boost will gain approximately 100 m/s in speed";
                break;
            case "Boost Charger Xtreme":
                description = "Boost will recharge at twice the normal rate";
                break;
            default:
                break;
        }

        GUILayout.Label(description);
        GUILayout.EndVertical();
        GUILayout.BeginHorizontal();
        // The button text differs from the stored name, and the stored name must match a case
        // above for a description to show.
        if (GUILayout.Button(new GUIContent("Invisible to Hud", "Your LFO will not show up on other player\'s hud")))
        {
            PlayerPrefs.SetString("techItem", "Hud Invisibility");
        }

        if (GUILayout.Button("Boost Charger Xtreme"))
        {
            PlayerPrefs.SetString("techItem", "Boost Charger Xtreme");
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Super Boost"))
        {
            PlayerPrefs.SetString("techItem", "Super Boost");
        }

        if (GUILayout.Button("Nothing"))
        {
            // Stores an empty string, which shows no name and no description.
            PlayerPrefs.SetString("techItem", string.Empty);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    public virtual void Main()
    {
    }
}
