/*
 * Finds where to aim a shot of fixed speed so it meets a target moving at constant velocity.
 * FirstOrderIntercept removes the shooter's velocity, gets a time from FirstOrderInterceptTime,
 * and moves the target along its relative velocity for that time. The time solves (|V|² − s²)t² +
 * 2(V·P)t + |P|² = 0. When no positive root exists it returns 0, which means aiming at the current
 * position.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Utility/Interception Calculation")]
public class InterceptCalc : MonoBehaviour {

	public static Vector3 FirstOrderIntercept (
		Vector3 shooterPosition,
		Vector3 shooterVelocity,
		float shotSpeed,
		Vector3 targetPosition,
		Vector3 targetVelocity
	) {
		Vector3 targetRelativeVelocity = targetVelocity - shooterVelocity;
		float t = FirstOrderInterceptTime (
			shotSpeed,
			targetPosition - shooterPosition,
			targetRelativeVelocity
		);
		return targetPosition + t * (targetRelativeVelocity);
	}

	public static float FirstOrderInterceptTime (
		float shotSpeed,
		Vector3 targetRelativePosition,
		Vector3 targetRelativeVelocity
	) {	
		float velocitySquared = targetRelativeVelocity.sqrMagnitude;

		// A nearly stationary relative target gives t = 0, so the aim point is the target itself.
		if(velocitySquared < 0.001f)
			return 0f;

		float a = velocitySquared - shotSpeed * shotSpeed;

		// When target speed equals shot speed the quadratic becomes linear, giving t = −c/b. For
		// P=(10,0,0), V=(−5,0,0), s=5: c=100 and b=−100, so t=1.
		if (Mathf.Abs(a) < 0.001f) {
			float t = -targetRelativePosition.sqrMagnitude / 
				(2f * Vector3.Dot(targetRelativeVelocity,targetRelativePosition));
			return Mathf.Max(t, 0f);
		}
		
		float b = 2f * Vector3.Dot(targetRelativeVelocity,targetRelativePosition);
		float c = targetRelativePosition.sqrMagnitude;

		float determinant = b * b - 4f * a * c;

		// With two real roots the smallest positive one wins; a negative result is clamped to 0.
		if (determinant > 0f) {
			float t1 = (-b + Mathf.Sqrt(determinant)) / (2f * a);
			float t2 = (-b - Mathf.Sqrt(determinant)) / (2f * a);
			if (t1 > 0f) {
				if (t2 > 0f)
					return Mathf.Min(t1, t2);
				else
					return t1;
			}
			return Mathf.Max(t2, 0f);
		} else if(determinant < 0f)
			return 0f;

		// A zero determinant leaves one repeated root.
		return Mathf.Max(-b / (2f * a), 0f);
	}
}
