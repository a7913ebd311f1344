// Stand-in for UnityEngine's coroutine types: WaitForSeconds waits game time; a Coroutine can be
// yielded to wait for another routine to finish.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Host.Routine routine;

		internal Coroutine(Host.Routine routine)
		{
			this.routine = routine;
		}
	}
}
