/*
 * Runs a board customisation screen that the Use button toggles. While it is open, the cursor is
 * unlocked, a preview camera runs, and a menu column and a panel of colour and model controls
 * show, along with a spinning or posed preview copy of the chosen board. PlayerInfos holds the
 * colour and model, and both are saved to PlayerPrefs: the model on each board click, the colour
 * only through Save Colors. LoadBoard rebuilds the preview when the store opens or the model
 * changes.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class RefboardStore : MonoBehaviour
{
    private Rect windowRectMenu;

    private Rect windowRect1;

    private GUIStyle grayBack;

    private GUIStyle grayBackButton;

    private bool inUse = false;

    private float useTimer = 0f;

    public Camera cam;

    public Transform previewBoard;

    public Vector3 rotAngles;

    public int halfW = 480;

    public Vector2 camMod = Vector2.zero;

    public GUISkin skin;

    private bool autorot = true;

    private Vector3 manRot;

    public virtual void Awake()
    {
        grayBack = skin.GetStyle("grayback");
        grayBackButton = skin.GetStyle("graybackbutton");
        // When nothing is stored yet, these defaults apply: the colour string given here and model
        // 3.
        PlayerInfos.refboardColor = X3d.StringToColor(PlayerPrefs.GetString("playerRefCol", "1.0|1.0|1.0|1.0"));
        PlayerInfos.refboardModel = PlayerPrefs.GetInt("playerRefMod", 3);
    }

    public virtual void Update()
    {
        if (Input.GetButtonUp("Use"))
        {
            // Each Use release flips the store; the cursor lock and the PlayerInfos store flag
            // follow it, and opening always builds a fresh preview.
            inUse = !inUse;
            Screen.lockCursor = !inUse;
            PlayerInfos.UseStore(inUse);
            if (inUse)
            {
                cam.enabled = true;
                LoadBoard();
            }
            else
            {
                cam.enabled = false;
            }
        }

        if (previewBoard != null)
        {
            if (autorot)
            {
                // rotAngles is in degrees per second. With autorotate off, the slider angles are
                // applied outright every frame.
                previewBoard.Rotate(rotAngles * Time.deltaTime);
            }
            else
            {
                previewBoard.eulerAngles = manRot;
            }
        }
    }

    public virtual void OnGUI()
    {
        if (inUse)
        {
            GUI.skin = skin;
            int height = Screen.height;
            int top = 0;
            // Recomputed each pass, e.g. a screen 1280 pixels wide gives halfW 640 and colour
            // sliders 320 pixels wide.
            halfW = Screen.width / 2;
            windowRectMenu = new Rect(0, top, 130, height);
            // Both rects are rebuilt every pass from the screen size: a 130-pixel menu column on
            // the left, and beside it a panel half the screen wide and half as tall.
            windowRect1 = new Rect(130, top, halfW, height / 2);
            Rect r = GUILayout.Window(0, windowRectMenu, MenuGUI, string.Empty, grayBack);
            windowRect1 = GUILayout.Window(1, windowRect1, CustomRefboard, string.Empty);
            // Camera rects count from the bottom of the screen, GUI rects from the top, so the
            // preview fills the bottom half of window 1's column, under the customisation controls.
            cam.pixelRect = new Rect(130, top, halfW, height / 2);
        }
    }

    public virtual void MenuGUI(int id)
    {
        GUILayout.Label("Refboard\nCustomization", grayBackButton);
    }

    public virtual void CustomRefboard(int id)
    {
        ColorGUI();

        // Only board buttons set this, so the model is saved and the preview rebuilt once per
        // click, after all controls are laid out.
        bool newBoard = false;

        if (GUILayout.Button("X Board"))
        {
            // LoadBoard maps codes 2, 3 and 4 to resource names.
            PlayerInfos.refboardModel = 4;
            newBoard = true;
        }

        if (GUILayout.Button("Board 2"))
        {
            PlayerInfos.refboardModel = 2;
            newBoard = true;
        }

        if (GUILayout.Button("Board 3"))
        {
            PlayerInfos.refboardModel = 3;
            newBoard = true;
        }

        GUILayout.BeginHorizontal();
        autorot = GUILayout.Toggle(autorot, string.Empty);
        GUILayout.Label("autorotate");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        // Each slider spans -180 to 180 degrees and only takes effect when autorotate is off.
        manRot.x = GUILayout.HorizontalSlider(manRot.x, -180f, 180f);
        manRot.y = GUILayout.HorizontalSlider(manRot.y, -180f, 180f);
        manRot.z = GUILayout.HorizontalSlider(manRot.z, -180f, 180f);

        if (newBoard)
        {
            PlayerPrefs.SetInt("playerRefMod", PlayerInfos.refboardModel);
            LoadBoard();
        }
    }

    public virtual void ColorGUI()
    {
        GUILayout.Label("Color");
        GUILayout.BeginHorizontal();
        // Sliders edit the shared colour live. The label shows it on a 0 to 255 scale, e.g. 0.5
        // shows as Red: 128.
        PlayerInfos.refboardColor.r = GUILayout.HorizontalSlider(PlayerInfos.refboardColor.r, 0f, 1f, GUILayout.Width(halfW / 2));
        GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Red: ", Mathf.RoundToInt(PlayerInfos.refboardColor.r * 255)));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        PlayerInfos.refboardColor.g = GUILayout.HorizontalSlider(PlayerInfos.refboardColor.g, 0f, 1f, GUILayout.Width(halfW / 2));
        GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Green: ", Mathf.RoundToInt(PlayerInfos.refboardColor.g * 255)));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        PlayerInfos.refboardColor.b = GUILayout.HorizontalSlider(PlayerInfos.refboardColor.b, 0f, 1f, GUILayout.Width(halfW / 2));
        GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Blue: ", Mathf.RoundToInt(PlayerInfos.refboardColor.b * 255)));
        GUILayout.EndHorizontal();
        GUILayout.Space(20);
        if (GUILayout.Button("Save Colors"))
        {
            // Save persists the colour, then pushes it to the preview's ColorMesh by calling
            // ResetColor by name.
            PlayerPrefs.SetString("playerRefCol", X3d.ColorToString(PlayerInfos.refboardColor));
            UnityScript.Lang.UnityRuntimeServices.Invoke(previewBoard.GetComponent(typeof(ColorMesh)), "ResetColor", new object[] { PlayerInfos.refboardColor }, typeof(MonoBehaviour));
        }

        GUILayout.Space(20);
    }

    public virtual void LoadBoard()
    {
        // Unity defers Destroy to the end of the frame, so the old and new previews briefly
        // coexist.
        if (previewBoard != null)
        {
            Destroy(previewBoard.gameObject);
        }

        string bName = string.Empty;

        // Unknown codes fall back to refboard3, and so does a failed load below.
        switch (PlayerInfos.refboardModel)
        {
            case 2:
                bName = "refboard2";
                break;
            case 3:
                bName = "refboard3";
                break;
            case 4:
                bName = "refboardX";
                break;
            default:
                bName = "refboard3";
                break;
        }

        global::UnityEngine.Transform bModel = (global::UnityEngine.Transform) Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Player Boards/", bName), typeof(global::UnityEngine.Transform));

        if (bModel == null)
        {
            bModel = (global::UnityEngine.Transform) Resources.Load("Player Boards/" + "refboard3", typeof(global::UnityEngine.Transform));
        }

        // The copy appears at this object's position and rotation. Its whole hierarchy goes on
        // layer 17, its ColorMesh gets the stored colour, and its collider is removed.
        previewBoard = (global::UnityEngine.Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(global::UnityEngine.Object.Instantiate(bModel, transform.position, transform.rotation), "transform"), typeof(global::UnityEngine.Transform));
        X3d.SetLayerRecursively(previewBoard.gameObject, 17);
        Boo.Lang.Runtime.RuntimeServices.SetProperty(previewBoard.GetComponent(typeof(ColorMesh)), "newColor", PlayerInfos.refboardColor);
        global::UnityEngine.Object.Destroy((UnityEngine.Object) Boo.Lang.Runtime.RuntimeServices.Coerce(previewBoard.collider, typeof(global::UnityEngine.Object)));
    }

    public virtual void OnDisable()
    {
        if (previewBoard != null)
        {
            Destroy(previewBoard.gameObject);
        }

        // The camera and store flag are reset whether or not the store was open.
        cam.enabled = false;

        // Leaving the store closes it, as LFOStore.OnDisable does, and locks the cursor again.
        if (inUse) Screen.lockCursor = true;
        inUse = false;
        PlayerInfos.UseStore(false);
    }

    public virtual void Main()
    {
    }
}
