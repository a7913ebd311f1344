/*
 * On each GUI pass, places two Radars in the bottom corners and gives them lists from GameSetup:
 * players go on the left, and missiles and neutral objects go on the right. Nothing is drawn while
 * DebugConsole.noHud is set.
 */
using UnityEngine;

[System.Serializable]
public class RadarManager:MonoBehaviour
{
	public Radar radar;
    public Texture playerBlip;
    public Texture missileBlip;
    public Texture neutralBlip;
    public Radar radarRight;

    private GameObject[] objects;
    
    public Transform rightDisplay;

    /// <summary>
    /// Radar panel size in pixels.
    /// </summary>
    private int panelSize=258;
    public void Awake()
    {
    }

    public void OnGUI()
    {
    	if (DebugConsole.noHud==true){return;}
        // Integer halving gives 129, so the left centre is at (129, Screen.height - 129).
        radar.mapCenter.x =(panelSize)/2;
        radar.mapCenter.y=Screen.height-(panelSize)/2;
        radar.DrawBlipsForEnemies(GameSetup.lfoTransforms,playerBlip);

        radarRight.mapCenter.x =Screen.width-(panelSize)/2;
        radarRight.mapCenter.y=Screen.height-((panelSize)/2);
        radarRight.DrawBlipsForEnemies(GameSetup.MissileTransforms(),missileBlip);
        radarRight.DrawBlipsForEnemies(GameSetup.CorTransforms(),neutralBlip);
    }
}
