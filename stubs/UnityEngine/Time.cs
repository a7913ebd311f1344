// Stand-in for UnityEngine.Time: game time advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
		public static int captureFramerate;

		public static float time
		{
			get { return (float)Host.clock; }
		}

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

	}
}
