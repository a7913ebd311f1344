// The game's network helpers: one clock for all peers and the group numbers of Network.Instantiate.
using UnityEngine;

public static class NetX
{
	// Groups keep each kind of instantiate and its buffered RPCs apart, so one kind can be removed
	// alone (Network.RemoveRPCsInGroup). 0 is the default group and 31 is NetworkLoadLevel's own.
	public static int playerGroup = 1;

	public static int lfoGroup = 2;

	public static int projGroup = 3;

	public static int prefboardGroup = 4;

	// Network.time is the same on every peer of a game, unlike Time.time.
	public static float time
	{
		get
		{
			return (float)Network.time;
		}
	}
}
