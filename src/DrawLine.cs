using UnityEngine;

/// <summary>
/// The public overloads all end in the four-argument Vector2 form, which stretches and rotates a
/// 1x1 texture into a line.
/// </summary>
public class DrawLine : MonoBehaviour{


	public static Texture2D lineTex;							// Texture to use for drawing lines

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Rect	rect 	Rect box for line. Line will be drawn from left-center, to right-center
	* @version 1.0
	*/
	public static void Draw(Rect rect){
		Draw(rect, GUI.contentColor, 1.0f);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Rect	rect 	Rect box for line. Line will be drawn from left-center, to right-center
	* @param	Color	color	The color of the line
	* @version 1.0
	*/
	public static void Draw(Rect rect, Color color){
		Draw(rect, color, 1.0f);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Rect	rect 	Rect box for line. Line will be drawn from left-center, to right-center
	* @param	Float	width	The width of the line, in pixels
	* @version 1.0
	*/
	public static void Draw(Rect rect, float width){
		Draw(rect, GUI.contentColor, width);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Rect	rect 	Rect box for line. Line will be drawn from left-center, to right-center
	* @param	Color	color	The color of the line
	* @param	Float	width	The width of the line, in pixels
	* @version 1.0
	*/
	public static void Draw(Rect rect, Color color, float width){
		// The line goes corner to corner across the rect, from (x,y) to (x+width, y+height).
		Draw(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Vector2	pointA 	First point of the line
	* @param	Vector2	pointB 	The second point of the line
	* @version 1.0
	*/
	public static void Draw(Vector2 pointA, Vector2 pointB){
		Draw(pointA, pointB, GUI.contentColor, 1.0f);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Vector2	pointA 	First point of the line
	* @param	Vector2	pointB 	The second point of the line
	* @param	Color	color	The color of the line
	* @version 1.0
	*/
	public static void Draw(Vector2 pointA, Vector2 pointB, Color color){
		Draw(pointA, pointB, color, 1.0f);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Vector2	pointA 	First point of the line
	* @param	Vector2	pointB 	The second point of the line
	* @param	Float	width	The width of the line, in pixels
	* @version 1.0
	*/
	public static void Draw(Vector2 pointA, Vector2 pointB, float width){
		Draw(pointA, pointB, GUI.contentColor, width);
	}

	/**
	* Draw a line on GUI based on texture
	*
	* @param	Vector2	pointA 	First point of the line
	* @param	Vector2	pointB 	The second point of the line
	* @param	Color	color	The color of the line
	* @param	Float	width	The width of the line, in pixels
	* @version 1.0
	*/
	public static void Draw(Vector2 pointA, Vector2 pointB, Color color, float width){
		var matrix = GUI.matrix;

		if (!lineTex)
			lineTex = new Texture2D(1, 1);

		var savedColor = GUI.color;
		GUI.color = color;

		// Vector3.Angle is unsigned, so the sign is set from the y order: GUI y grows downward.
		var angle = Vector3.Angle(pointB - pointA, Vector2.right);
		if (pointA.y > pointB.y)
			angle *= -1;

		// Scale first, then rotate, so the unit pixel becomes a line of the segment's length and
		// width before it is turned about pointA.
		GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
		GUIUtility.RotateAroundPivot(angle, pointA);
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
		
		// Restored so later GUI calls are not stretched or tinted.
		GUI.matrix = matrix;
		GUI.color = savedColor;
		
	}
}
