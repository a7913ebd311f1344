// Stand-in for UnityEngine.ConstantForce: the force, relative force and torque that the physics step adds to the
// object's rigidbody every fixed step while this is enabled (see Rigidbody.HostIntegrate).
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		public Vector3 force;
		public Vector3 relativeForce;
		public Vector3 torque;
	}
}
