/*
 * Draws a dead-player icon at this object's position for LFO players. It draws only when the
 * object is 50 to 2000 units in front of the camera and the linecast to the camera hits nothing on
 * the mask. Unlike the name tag, it has no disableHud or ownership check.
 */
using UnityEngine;

[System.Serializable]
public class HUDLost : MonoBehaviour
{
    public GUISkin skin;
    float minDraw;
    public Texture playerDeadTex;
    public LayerMask notificationLayerMask;
    Transform trans;
    float nameSize;

    public HUDLost()
    {
        minDraw = 50f;
    }
    public void Awake()
    {
        trans = transform;
    }
    public void OnGUI()
    {
        if (!PlayerInfos.IsLFO())
            return;
        GUI.skin = skin;
        var pos = GameSetup.currentPlayerCamera.WorldToScreenPoint(trans.position);
        if (!(pos.z < minDraw) && !(pos.z > 2000))
        {
            if (!Physics.Linecast(trans.position, GameSetup.currentPlayerCam.position, notificationLayerMask))
            {
                pos = EGUI.ScreenToGUI(pos);
                var movedPos = new Vector2(pos.x, pos.y);
                // The icon is drawn at its texture's own size, shifted 16 px left and 15 px up
                // from the projected point.
                GUI.Label(new Rect(movedPos.x - 16, movedPos.y - 15, playerDeadTex.width, playerDeadTex.height), playerDeadTex);
            }
        }
    }

    public void Main()
    {
    }
}
