// Stand-in for UnityEngine.GUILayout and GUILayoutOption: the automatic-layout controls, recording their texts on the screen like GUI (layout itself is not computed).
namespace UnityEngine
{
	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Show(text);
			return GUI.Clicked(text);
		}

		public static bool Button(GUIContent content, params GUILayoutOption[] options)
		{
			string text = content != null ? content.text : null;
			GUI.Show(text);
			return GUI.Clicked(text);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
			return GUI.Clicked(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUI.Show(text);
			return GUI.Clicked(text) ? !value : value;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
		{
			bool clicked = false;
			for (int i = 0; i < texts.Length; i++)
			{
				GUI.Show(texts[i]);
				if (!clicked && GUI.Clicked(texts[i]))
				{
					clicked = true;
					selected = i;
				}
			}
			return selected;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.TextField(text);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return GUI.Slider(value, leftValue, rightValue);
		}

		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options)
		{
			return GUI.Slider(value, topValue, bottomValue);
		}

		// The window's title goes on the screen and its function is called at once with its id.
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			GUI.Show(text);
			func(id);
			// Hands back the rectangle it was given, whereas Unity's GUILayout.Window can return
			// it resized by the layout.
			return screenRect;
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
			func(id);
			return screenRect;
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			// Hands back the position unchanged, so nothing ever scrolls; Unity's returns the
			// position after the user scrolls.
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption(GUILayoutOption.Type.fixedWidth, width);
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Type
		{
			fixedWidth
		}

		internal Type type;
		internal object value;

		internal GUILayoutOption(Type type, object value)
		{
			this.type = type;
			this.value = value;
		}
	}
}
