/*
 * Loads six texture sequences into static arrays in Awake, so any script can then fetch one by
 * TexArray value through TexArr; until that Awake runs, every array is null.
 */
using UnityEngine;

[System.Serializable]
public class TexArrayLoader : MonoBehaviour {

	/// <summary>
	/// Static, so one loader's Awake serves every reader, and a second loader would reload and
	/// replace the arrays.
	/// </summary>
	public static Texture[] quarterCircleValues;
	public static Texture[] centerCircleValues;
	public static Texture[] boostCircleValues;
	
	//Trail animation textures
	public static Texture[] traparCenter;
	public static Texture[] traparSide;
	
	public static Texture[] waterTrail;
	
	public void Awake () {	
		quarterCircleValues = EGUI.LoadTexSequence("HUD/quarterCircleValue_", 180);
		centerCircleValues = EGUI.LoadTexSequence("HUD/centerCircleValue_", 180);
		boostCircleValues = EGUI.LoadTexSequence("HUD/boostCircleValue_", 180);
		traparSide = EGUI.LoadSequence("trapar/SideSplash_0", 124);
		traparCenter = EGUI.LoadSequence("trapar/Trail_00000_0", 21);
		waterTrail = EGUI.LoadTexSequence("Water Spray/FinalSkirt_0", 27);
		
	}
	
	/// <summary>
	/// Maps each listed TexArray case to its static array and returns null for any other value.
	/// </summary>
	public static Texture [] TexArr (TexArray tex) {
		
		switch (tex) {
			case TexArray.hudQuarter:
				return quarterCircleValues;
			case TexArray.hudCenter:
				return centerCircleValues;
			case TexArray.hudBoost:
				return boostCircleValues;
			case TexArray.traparSide:
				return traparSide;
			case TexArray.traparCenter:
				return traparCenter;
			case TexArray.waterTrail:
				return waterTrail;
			default:
				return null;
		}
		
	}

}
