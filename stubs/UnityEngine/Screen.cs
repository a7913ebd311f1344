// Stand-in for UnityEngine.Screen: a fixed 1280 x 720 screen and the cursor lock.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width
		{
			get
			{
				return 1280;
			}
		}

		public static int height
		{
			get
			{
				return 720;
			}
		}

		public static bool lockCursor;
	}
}
