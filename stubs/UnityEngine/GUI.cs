// Stand-in for UnityEngine.GUI and GUIUtility: the screen of the immediate-mode GUI. Each control drawn in the OnGUI pass adds its text (an image its name) to the frame's screen record; clicks, typed text and slider values come from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static List<string> screen = new List<string>();
		static int sliderCount;
		static int textFieldCount;
		static string nextControlName;
		static string focusedControl = string.Empty;
		static bool focusedDrawn;
		static bool focusedDrawnLast;
		static GUISkin currentSkin;
		static GUISkin defaultSkin;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin != null)
				{
					return currentSkin;
				}
				if (defaultSkin == null)
				{
					defaultSkin = new GUISkin();
				}
				return defaultSkin;
			}
			set
			{
				currentSkin = value;
			}
		}

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Color backgroundColor = Color.white;
		public static int depth;

		public static void Label(Rect position, string text)
		{
			Show(text);
		}

		public static void Label(Rect position, Texture image)
		{
			Show(Named(image));
		}

		public static void Label(Rect position, GUIContent content)
		{
			Show(content != null ? content.text + Named(content.image) : null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Show(text);
		}

		public static void Box(Rect position, string text)
		{
			Show(text);
		}

		public static void Box(Rect position, GUIContent content)
		{
			Show(content != null ? content.text + Named(content.image) : null);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Show(text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Show(Named(image));
		}

		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}

		// Adds a control's text to the frame's screen record (text as given; nothing for no text).
		internal static void Show(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				screen.Add(text);
			}
		}

		// An image shows on the screen record by its name (a placeholder with no name shows nothing).
		static string Named(Texture image)
		{
			return image != null ? image.name : null;
		}

		// True once for a control whose text the host clicked (the click is used up). "TEXT#N" clicks
		// the Nth control of the pass with that text (e.g. the second of two "Add" buttons).
		internal static bool Clicked(string text)
		{
			text = text ?? string.Empty;
			int seen;
			clicksSeen.TryGetValue(text, out seen);
			clicksSeen[text] = ++seen;
			return Host.clicks != null && (Host.clicks.Remove(text) || Host.clicks.Remove(text + "#" + seen));
		}

		static Dictionary<string, int> clicksSeen = new Dictionary<string, int>();

		// The value the host set for the next slider of this pass, kept within the slider's range.
		internal static float Slider(float value, float start, float end)
		{
			int number = sliderCount;
			sliderCount++;
			float set;
			if (Host.sliders != null && Host.sliders.TryGetValue(number, out set))
			{
				value = Math.Clamp(set, Math.Min(start, end), Math.Max(start, end));
			}
			return value;
		}

		public static void SetNextControlName(string name)
		{
			nextControlName = name;
		}

		public static void FocusControl(string name)
		{
			focusedControl = name ?? string.Empty;
		}

		// The text field with the keyboard focus takes the text the host typed: the focused control
		// while it was drawn in the last pass, else the first text field of the pass.
		internal static string TextField(string text)
		{
			string name = nextControlName ?? string.Empty;
			nextControlName = null;
			bool named = focusedControl != string.Empty && name == focusedControl;
			if (named) focusedDrawn = true;
			if ((focusedDrawnLast ? named : textFieldCount == 0) && Host.typed != null)
			{
				text = Host.typed;
				Host.typed = null;
			}
			textFieldCount++;
			Show(text);
			return text;
		}

		internal static void HostBeginPass()
		{
			screen.Clear();
			clicksSeen.Clear();
			sliderCount = 0;
			textFieldCount = 0;
			nextControlName = null;
			focusedDrawnLast = focusedDrawn;
			focusedDrawn = false;
			currentSkin = null;
			matrix = Matrix4x4.identity;
			color = Color.white;
			contentColor = Color.white;
			backgroundColor = Color.white;
			depth = 0;
			Event e = new Event();
			e.type = EventType.Repaint;
			if (Host.keyEventsThisFrame != null && Host.keyEventsThisFrame.Count > 0)
			{
				e.type = Host.keyEventsThisFrame[0].Value ? EventType.KeyDown : EventType.KeyUp;
				e.keyCode = Host.keyEventsThisFrame[0].Key;
			}
			Event.current = e;
		}

		internal static void HostEndPass()
		{
			Host.lastScreen.Clear();
			Host.lastScreen.AddRange(screen);
		}
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 point = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(point, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 point = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(point, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
