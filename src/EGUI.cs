using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Utility/EGUI")]
public class EGUI : MonoBehaviour
{	
	private static string debText;
	private static Rect debPos;
	private static bool screenLock = true;

	#region general methods
	//---------------
	//general methods
	//---------------

	/// Draw text in a given color.
	public static void DrawText(Rect position, string text, GUIStyle style, Color inColor)
	{
	    GUIStyle oldStyle = style;
	    // GUIStyle is a reference type, so the caller's style keeps this colour after the call.
	    style.normal.textColor = inColor;
	    GUI.Label(position, text, style);
	    style = oldStyle;
	}

	/// Draw a single pixel outline around the text.
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor)
	{
	    GUIStyle oldStyle = style;
		Color oldColor = style.normal.textColor;
	    style.normal.textColor = outColor;
	    position.x--;
	    GUI.Label(position, text, style);
	    position.x += 2;
	    GUI.Label(position, text, style);
	    position.x--;
	    position.y--;
	    GUI.Label(position, text, style);
	    position.y += 2;
	    GUI.Label(position, text, style);
	    position.y--;
		// The style's own text colour is restored and then drawn on top of the outline.
		style.normal.textColor = oldColor;
		GUI.Label(position, text, style);
	    style = oldStyle;
	}
	
	/// Draw a single pixel outline around the text.
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor)
	{
	    GUIStyle oldStyle = style;
	    style.normal.textColor = outColor;
	    position.x--;
	    GUI.Label(position, text, style);
	    position.x += 2;
	    GUI.Label(position, text, style);
	    position.x--;
	    position.y--;
	    GUI.Label(position, text, style);
	    position.y += 2;
	    GUI.Label(position, text, style);
	    position.y--;
		style.normal.textColor = inColor;
		GUI.Label(position, text, style);
	    style = oldStyle;
	}
	
	
	/// Simple help function to easen up repeating a background.
	public static void DrawRepeatTexture(Rect position, Texture tex)
	{
	    float rectWidth = position.width;
	    float rectHeight = position.height;
	    float x = 0;
	    float y = 0;
	    GUI.BeginGroup(position);
	    // The group clips tiles that run past the edge, so partial tiles at the right and bottom
	    // are cut.
	    for(x=0; x < rectWidth; x+= tex.width)
	    {
			GUI.DrawTexture(new Rect(x,y, tex.width, tex.height), tex);
			y=0;
			for( ; y < rectHeight; y += tex.height)
			{
		    	GUI.DrawTexture(new Rect(x, y, tex.width, tex.height), tex);
			}
	    }
	    GUI.EndGroup();
	}
	
	/// Simple help function to easen up repeating a background, starting upwards
	public static void DrawRepeatUp(Rect position, Texture tex)
	{
	    float rectWidth = position.width;
	    float rectHeight = position.height;
	    float x = 0;
	    float y = 0;
	    GUI.BeginGroup(position);
	    // Rows start at the bottom edge and go up until a row would be wholly above the top, so a
	    // partial row lands at the top.
	    for(y=rectHeight; y > tex.height*-1; y -= tex.height)
	    {
			GUI.DrawTexture(new Rect(x,y, tex.width, tex.height), tex);
			x=0;
			for( ; x < rectWidth; x += tex.width)
			{
		    	GUI.DrawTexture(new Rect(x, y, tex.width, tex.height), tex);
			}
	    }
	    GUI.EndGroup();
	}
	
	
	/// Load a sequence of textures from Resources - don't feed the length though
	public static Texture[] LoadSequence(string namePrefix, int length){
		// Files are numbered from 1 and padded to four digits, so i = 0 loads prefix0001 and index
		// 42 loads prefix0042.
		Texture[] texSequence = new Texture[length];
		
		for(var i = 0; i < length; i++){
			//can't think of a nicer way to do this, so:
			var index = i + 1;
			//warning - max sequence length is set to 1000!
			if(index < 10)	texSequence[i] = Resources.Load((namePrefix + "000" + index), typeof(Texture)) as Texture;
			else if(index < 100)	texSequence[i] = Resources.Load((namePrefix + "00" + index), typeof(Texture)) as Texture;
			else if(index < 1000)	texSequence[i] = Resources.Load((namePrefix + "0" + index), typeof(Texture)) as Texture;
			else	texSequence[i] = Resources.Load((namePrefix + index), typeof(Texture)) as Texture;
		
		}
		
		// Only the first frame is checked; missing later frames stay null. A length of 0 throws
		// here.
		if(texSequence[0] == null) DebugConsole.LogError("Attempted to load sequence for " + namePrefix  + " failed. This is probably due to a bad array prefix");
		return texSequence;
	}


	//rotates a texture
	public static void TexRot(Texture tex, float angle, Rect pos){
			var savedMatrix = GUI.matrix;
			// The pivot is the rect position minus half the texture size, not the rect's centre.
			GUIUtility.RotateAroundPivot(angle, new Vector2((pos.x - tex.width/2), (pos.y - tex.height/2)));
			GUI.DrawTexture(pos, tex);
			GUI.matrix = savedMatrix;
	}	

	public static void TexFlip(Texture tex, Rect pos, Vector2 flippos){
		
		var savedMatrix = GUI.matrix;
		// An x scale of -1 mirrors the texture across the vertical line through flippos.
		GUIUtility.ScaleAroundPivot(new Vector2(-1, 1), flippos);
		
		
		GUI.DrawTexture(pos, tex);
		GUI.matrix = savedMatrix;
	}



		/// copy of the sequence loader for 2d graphics
	public static Texture[] LoadTexSequence(string namePrefix, int length){
		Texture[] texSequence = new Texture[length];
		
		for(var i = 0; i < length; i++){
			//can't think of a nicer way to do this, so:
			var index = i + 1;
			//warning - max sequence length is set to 1000!
			if(index < 10)	texSequence[i] = Resources.Load((namePrefix + "000" + index), typeof(Texture)) as Texture;
			else if(index < 100)	texSequence[i] = Resources.Load((namePrefix + "00" + index), typeof(Texture)) as Texture;
			else if(index < 1000)	texSequence[i] = Resources.Load((namePrefix + "0" + index), typeof(Texture)) as Texture;
			else	texSequence[i] = Resources.Load((namePrefix + index), typeof(Texture)) as Texture;
		
		}
		
		if(texSequence[0] == null) DebugConsole.LogError("Attempted to load sequence for " + namePrefix  + " failed. This is probably due to a bad array prefix");
		return texSequence;
	}

	public static void DebugText(string text){
		debText = text;
		debPos = new Rect(10, 100, 25, 100);
	}
	
	//sets whether to clamp the mouse position to the screen or not
	public static void ScreenLock(bool state){
		screenLock = state;
	}
	
	public static bool ScreenLock(){
		return screenLock;
	}
	
	public void OnGUI(){
		
	}
	
	
	
	//converts screen space into gui space. Mainly for NGUI Hooks
	public static Vector2 ScreenToGUI(Vector2 screenCoord){
		//halfly flip!
		var vHeight = Screen.height;
		// Both branches give vHeight - y: 1080 tall, y 100 gives 980, and y 1200 gives -120.
		if(!(screenCoord.y < vHeight)){
			screenCoord.y = -1*(screenCoord.y - vHeight);
		}else{
			screenCoord.y = Mathf.Abs(screenCoord.y-vHeight);
		}
		return screenCoord;
	}
	
	//converts gui space into screenspace. Usefull for when dragging and dropping through orthagonal plane	
	public static Rect GUIToPixel(Rect screenCoord){
		//halfly flip again
		var vHeight = Screen.height; 
		// Flips only the top edge; the rect's height is not used, so the result is the bottom edge
		// in the other space.
		screenCoord.y = vHeight - screenCoord.y;
		return screenCoord;
	}
	
	public static Vector3 ScreenToGUI(Vector3 screenCoord){
		//halfly flip!
		var vHeight = Screen.height;
			screenCoord.y = vHeight-screenCoord.y;
		return screenCoord;
	}
	
	//converts screen space into gui space. Mainly for NGUI Hooks
	public static Vector2 ScreenToGUIVec2(Vector3 screenCoord){
		//halfly flip!
		var returnCoord = ScreenToGUI(screenCoord);
		return new Vector2(returnCoord.x, returnCoord.y);
	}
	#endregion general methods
	
	#region string methods
	//-------------------
	//string methods ^_^
	//-------------------
	
	public static string Wrap(string str, int lineLength)
	{
		if(str.Length <= lineLength)
			return str;
			
		List<string> strArr = new List<string>();
		
		while(str.Length>lineLength)
		{
			bool success = false;
			
			// Looks back from lineLength for a space to break at; the space is dropped.
			for(int i = lineLength; i >= 0; i--)
			{
				if(str.Substring(i,1) == " ")
				{
					strArr.Add(str.Substring(0, i));
					str = str.Substring(i + 1);
					
					success = true;
					break;
				}
			}
			
			if(!success)
			{
				// No space found: the word is cut hard at lineLength.
				strArr.Add(str.Substring(0, lineLength));
				// The Max keeps a line length of 0 from looping forever.
				str = str.Substring(Mathf.Max(lineLength, 1));
			}
		}
		
		strArr.Add(str);
		
		string val = "";
		
		for(int s = 0; s < strArr.Count; s++)
		{
			val += strArr[s] + "\n";
		}
		
		// Every line, the last included, ends in a newline.
		return val;
	}
		
	public static int CountLines(string str)
	{
		// A trailing newline counts as one more line, so "a\n" gives 2.
		string[] txt = str.Split("\n"[0]);

		return txt.Length;
	}
	#endregion string methods

}
