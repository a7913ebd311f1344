// The game's timed trail (a missile's smoke): drawing it is the engine's; this keeps whether it emits.
using System;
using UnityEngine;

[Serializable]
public class TimeTrail : MonoBehaviour
{
	// Off until the owner turns it on (the missile does when its thrust starts).
	public bool emit = false;
}
