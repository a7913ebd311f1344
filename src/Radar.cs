/*
 * Draws 2x2-pixel blips in the GUI for objects around centerObject, turned so that it faces up.
 * For a target straight ahead and a yaw of 0, atan2 gives 180 and the angle becomes -90. This
 * gives x = 0 and y = -distance, so the blip is drawn above mapCenter.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Radar:MonoBehaviour
{
    public Transform centerObject;	
    public Camera cam;
    public float mapScale=1;
    public Transform mapObject;

    public void Awake()
    {
        // Without mapObject, mapCenter keeps its default of (50, 50).
        if(mapObject) mapCenter=EGUI.ScreenToGUIVec2(cam.WorldToScreenPoint(mapObject.position));
    }

    public Vector2 mapCenter=new Vector2(50,50);

    public void DrawBlipsForEnemies(Array drawObjects,bool distanceWarning,Texture blipTex)
    {
        foreach(object go in drawObjects)
        {
            // Skips null entries and Unity objects that have been destroyed.
            if(go!=null && (!(go is Object) || (bool)(Object)go))
            {
                drawBlip(go,blipTex,distanceWarning); 
            }
        }
    }

    public void drawBlip(object go,object aTexture,bool distanceWarning)
    {
        var myCenter=centerObject.position;
        // Entries must be a GameObject or a Component; any other type fails this cast.
        Transform goTransform=go is GameObject ? ((GameObject)go).transform : ((Component)go).transform;
        var position=goTransform.position;
        position.y=myCenter.y;
        var distance=Vector3.Distance(myCenter,position);
        var deltaX=myCenter.x-position.x;
        var deltaZ=myCenter.z-position.z;
        var angle = Mathf.Atan2(deltaX,deltaZ)*Mathf.Rad2Deg-270-centerObject.eulerAngles.y;

        var x=distance*Mathf.Cos(angle*Mathf.Deg2Rad);
        var y=distance*Mathf.Sin(angle*Mathf.Deg2Rad);
        x*=mapScale;
        y*=mapScale;
        // The 2000 cutoff is checked in world units, before mapScale applies.
        if(distance<=2000) GUI.DrawTexture(new Rect(mapCenter.x+x,mapCenter.y+y,2,2),(Texture)aTexture);
    }

    public void DrawBlipsForEnemies(Array drawObjects,Texture blipTex)
    {
        DrawBlipsForEnemies(drawObjects,false,blipTex);
    }
}
