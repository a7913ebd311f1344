/*
 * Attaches a projected shadow to a character on non-dedicated machines, sized by the saved shadow
 * quality. Start reads the quality, finds the "Sun" object and the first child Renderer, retrying
 * through WaitForMesh until one exists. SetupShadow then builds a projector under the sun that
 * targets that renderer. SpecifiedMesh supplies a renderer directly, and EnableShadow and
 * DisableShadow act only once a shadow exists.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterShadowAssigner : MonoBehaviour
{
    public GameObject sunObject;
    public Texture fadeTexture;
    public float castDistance;
    public float lightness;
    public int textureSize;
    public bool noRecalc;
    private Renderer playerMesh;
    private CharacterShadow charShadow;
    private ClosestLightFinder closestLights;
    
    public CharacterShadowAssigner() {
        this.castDistance = 10f;
        this.lightness = 0.3f;
        this.textureSize = 128;
        this.noRecalc = false;
    }
    
    public void Start() {
        if (GameSetup.isDedicated) {
            this.enabled = false;
        }
        else {
            // Quality 0 turns shadows off. With the default of 128, qualities 1 to 5 give texture
            // sizes of 32, 64, 128, 256 and 512, and any other value leaves 128.
            int quality = PlayerPrefs.GetInt("shadowQuality");
            if (quality == 0) {
                this.enabled = false;
            }
            else {
                if (quality == 1) {
                    this.textureSize = this.textureSize / 4;
                }
                else if (quality == 2) {
                    this.textureSize = this.textureSize / 2;
                }
                else if (quality != 3) {
					if (quality == 4) {
						// Because of checked, an overflowing size throws instead of wrapping.
						this.textureSize = checked(this.textureSize * 2);
					}
					else if (quality == 5) {
						this.textureSize = checked(this.textureSize * 4);
					}
				}
                this.sunObject = GameObject.Find("Sun");
                if (!this.sunObject) {
                    DebugConsole.LogMessage("Could not find sun object");
                    this.enabled = false;
                }
                else {
                    this.playerMesh = (Renderer)this.GetComponentInChildren(typeof(Renderer));
                    if (!this.playerMesh) {
                        // The child renderer may not be there yet, so WaitForMesh checks again
                        // every quarter second.
                        this.Invoke("WaitForMesh", 0.25f);
                    }
                    else {
                        this.SetupShadow();
                    }
                }
            }
        }
    }
    
    public void WaitForMesh() {
        this.playerMesh = (Renderer)this.GetComponentInChildren(typeof(Renderer));
        if (!this.playerMesh) {
            // There is no retry limit, so this repeats for as long as no renderer is found.
            this.Invoke("WaitForMesh", 0.25f);
            DebugConsole.Message("Couldn\'t get a mesh for shadows, rechecking in .25 seconds");
        }
        else {
            this.SetupShadow();
        }
    }
    
    public void SetupShadow() {
        if (!this.sunObject) {
            return;
        }
        // Each call adds a new projector under the sun, so a second call, for example through
        // SpecifiedMesh, does not replace the first.
        GameObject gameObject = new GameObject("shadowProjector");
        gameObject.transform.position = this.sunObject.transform.position;
        gameObject.transform.parent = this.sunObject.transform;
        this.charShadow = (CharacterShadow)gameObject.AddComponent(typeof(CharacterShadow));
        this.charShadow.target = this.playerMesh.gameObject;
        // Only the locally owned character is handed to the sun's light finder. Any exception here
        // is swallowed, so the settings below are still applied.
        try {
            if (this.networkView.isMine) {
                this.closestLights = (ClosestLightFinder)this.sunObject.GetComponent(typeof(ClosestLightFinder));
                this.closestLights.SetShadowObject(this.playerMesh.transform);
            }
        }
        catch (System.Exception) {}
        this.charShadow.fadeoutTexture = this.fadeTexture;
        this.charShadow.castingDistance = this.castDistance;
        this.charShadow.lightness = this.lightness;
        this.charShadow.textureSize = this.textureSize;
        this.charShadow.enabled = true;
        this.charShadow.noRecalc = this.noRecalc;
    }
    
    /// <summary>
    /// This skips the quality check and the retry that Start does, and it finds the sun again
    /// before building.
    /// </summary>
    public void SpecifiedMesh(Renderer newMesh) {
        this.playerMesh = newMesh;
        this.sunObject = GameObject.Find("Sun");
        this.SetupShadow();
    }
    
    public void EnableShadow() {
        // Before SetupShadow has run, charShadow is unset and both methods do nothing.
        if (this.charShadow) {
            this.charShadow.EnableShadows();
        }
    }
    
    public void DisableShadow() {
        if (this.charShadow) {
            this.charShadow.DisableShadows();
        }
    }
    
    public void Main() {}
}
