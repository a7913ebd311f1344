// Stand-in for UnityEngine.Debug: each log call writes one line to standard output; lines drawn for
// the editor are not drawn.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Host.Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Host.Log("Error: " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

	}
}
