/*
 * Static lock-on helpers. GetLockTarget returns the first non-null target, by array order rather
 * than by nearness, that lies within 3 degrees of the emitter's forward and closer than 3000
 * units. CheckLockAngle keeps a lock while it stays within 20 degrees and the same range, and
 * returns null otherwise.
 */
using UnityEngine;

public class LockManager : MonoBehaviour
{
	public static Transform GetLockTarget(Transform emitter, Transform fireTarget, Transform[] targets)
	{
		Transform foundOne = null;
		for (int i = 0; i < targets.Length; i++)
			if (targets[i] != null && Vector3.Angle(targets[i].position - emitter.position, emitter.forward) <= 3 && Vector3.Distance(emitter.position, targets[i].position) < 3000)
			{
				foundOne = targets[i];
				break;
			}
		return foundOne;
	}

	public static Transform CheckLockAngle(Transform emitter, Transform lockTarget)
	{
		Transform newLockTarg = null;
		if (Vector3.Angle(lockTarget.position - emitter.position, emitter.forward) <= 20 && Vector3.Distance(emitter.position, lockTarget.position) < 3000)
			newLockTarg = lockTarget;
		return newLockTarg;
	}
}
