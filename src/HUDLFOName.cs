/*
 * Draws another player's name tag and marker over this object for LFO players. The owner's own
 * copy is disabled in Awake. OnGUI projects a point 1.75 units above the object and draws only
 * when it lies between 50 and 5000 units in front of the camera with no masked geometry in
 * between. The tag width comes from CalcNameSize, which re-measures the name every 0.25 s.
 */
using UnityEngine;

[System.Serializable]
public class HUDLFOName : MonoBehaviour
{
    public GUISkin skin;
    float minDraw;
    public NetworkLFOInfo netInfo;
    public Texture playerNotifier;
    public LayerMask notificationLayerMask;
    private Transform trans;
    private float nameSize;

    public HUDLFOName()
    {
        minDraw = 50f;
    }
    public void Awake()
    {
        trans = transform;
        if (networkView.isMine)
            enabled = false;
        // A random 0.1–1 s start staggers the measurement across many instances.
        Invoke("CalcNameSize", Random.Range(0.1f, 1f));
    }
    public void OnGUI()
    {
        if (!PlayerInfos.IsLFO())
            return;
        if (PlayerInfos.disableHud)
            return;
        GUI.skin = skin;
        var worldPos = trans.position;
        worldPos += trans.up * 1.75f;
        var pos = GameSetup.currentPlayerCamera.WorldToScreenPoint(worldPos);
        // Linecast returns true when something on the mask lies between the object and the camera,
        // which hides the tag.
        var isClear = !Physics.Linecast(trans.position, GameSetup.currentPlayerCam.position, notificationLayerMask);
        // pos.z is the depth along the camera's forward axis, so points behind the camera
        // (negative z) also fail the range check.
        if (!(pos.z < minDraw) && !(pos.z > 5000))
        {
            if (isClear)
            {
                pos = EGUI.ScreenToGUI(pos);
                var movedPos = new Vector2(pos.x, pos.y);
                // The box is the measured name width plus 7 px padding, offset right and up from
                // the projected point.
                GUI.Box(new Rect(movedPos.x + 25, movedPos.y - 37, nameSize + 7, 15), netInfo.playerName);
                GUI.Label(new Rect(movedPos.x - 16, movedPos.y - 23, playerNotifier.width, playerNotifier.height), playerNotifier);
            }
        }
    }
    public void CalcNameSize()
    {
        var nameContent = new GUIContent(netInfo.playerName);
        nameSize = skin.GetStyle("white").CalcSize(nameContent).x;
        // Re-measuring keeps the box fitted if playerName changes.
        Invoke("CalcNameSize", 0.25f);
    }

    public void Main()
    {
    }
}
