// Stand-in for UnityEngine.GUIStyle, GUIStyleState, GUISkin, GUIContent and TextAnchor: the look of GUI controls, held as state only.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		static GUIStyle noneStyle;

		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public int fontSize;

		public static GUIStyle none
		{
			get
			{
				if (noneStyle == null)
				{
					noneStyle = new GUIStyle();
				}
				return noneStyle;
			}
		}

		// Plain text measure: half the font size per character of the longest line, one font
		// size plus 3 pixels per line (default font size 13); an image alone gives its size.
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content != null ? content.text : null;
			if (string.IsNullOrEmpty(text))
			{
				if (content != null && content.image != null)
				{
					return new Vector2(content.image.width, content.image.height);
				}
				return Vector2.zero;
			}
			float size = fontSize > 0 ? fontSize : 13f;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			return new Vector2((float)Math.Ceiling(longest * size * 0.5f), lines.Length * (size + 3f));
		}
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		// Built-in styles by their own key, custom styles by name, ignoring case; a missing one
		// logs a warning and gives an empty style.
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style != null)
			{
				return style;
			}
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : string.Empty));
			return new GUIStyle { name = "StyleNotFoundError" };
		}

		GUIStyle FindStyle(string styleName)
		{
			if (styleName == null)
			{
				return null;
			}
			switch (styleName.ToLowerInvariant())
			{
				case "box":
					return box;
				case "label":
					return label;
				case "button":
					return button;
				case "toggle":
					return toggle;
				case "window":
					return window;
				case "verticalscrollbarthumb":
					return verticalScrollbarThumb;
			}
			if (customStyles != null)
			{
				foreach (GUIStyle style in customStyles)
				{
					if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
					{
						return style;
					}
				}
			}
			return null;
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}
}
