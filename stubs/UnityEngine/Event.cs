// Stand-in for UnityEngine.Event and EventType: the GUI event of the current OnGUI pass (the host's key press or release, else a repaint).
namespace UnityEngine
{
	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7
	}

	public sealed class Event
	{
		public static Event current;

		public EventType type;
		public KeyCode keyCode;
	}
}
