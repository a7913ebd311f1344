// Stand-in for UnityEngine.Rigidbody: velocity, forces by ForceMode, drag, gravity and angular velocity, integrated by Physics in each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// World space, radians per second.
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		/// <summary>
		/// Stays at zero until set, unlike Unity, which works the centre of mass out from the
		/// colliders until a script sets it.
		/// </summary>
		public Vector3 centerOfMass;
		Vector3 bodyInertiaTensor;
		Quaternion bodyInertiaTensorRotation = Quaternion.identity;

		// What the forces added since the last step do: a steady acceleration over the step and a change at once.
		Vector3 pendingAcceleration;
		Vector3 pendingVelocityChange;
		Vector3 pendingAngularAcceleration;
		Vector3 pendingAngularVelocityChange;

		/// <summary>
		/// A fixed cap of 7 radians per second, unlike Unity, where maxAngularVelocity is a
		/// property that scripts can set.
		/// </summary>
		const float maxAngularVelocity = 7f;

		// Diagonal, in local space; until it is set, that of a solid box the size of the body's colliders.
		public Vector3 inertiaTensor
		{
			// Treats the colliders' combined bounding box as one solid box, unlike Unity, which
			// computes the tensor from the collider shapes themselves.
			get
			{
				if (bodyInertiaTensor != Vector3.zero) return bodyInertiaTensor;
				Vector3 min, max;
				Vector3 s = Vector3.one;
				if (HostBox(out min, out max) && max - min != Vector3.zero) s = max - min;
				float m = Mathf.Max(mass, 1e-7f) / 12f;
				return new Vector3(Mathf.Max(m * (s.y * s.y + s.z * s.z), 1e-7f), Mathf.Max(m * (s.x * s.x + s.z * s.z), 1e-7f), Mathf.Max(m * (s.x * s.x + s.y * s.y), 1e-7f));
			}
			set { bodyInertiaTensor = value; }
		}

		public Quaternion inertiaTensorRotation
		{
			get { return bodyInertiaTensorRotation; }
			set { bodyInertiaTensorRotation = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			float m = Mathf.Max(mass, 1e-7f);
			if (mode == ForceMode.Force) pendingAcceleration += force / m;
			else if (mode == ForceMode.Acceleration) pendingAcceleration += force;
			else if (mode == ForceMode.Impulse) pendingVelocityChange += force / m;
			else pendingVelocityChange += force;
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.TransformDirection(force), ForceMode.Force);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddRelativeForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(transform.TransformDirection(new Vector3(x, y, z)), mode);
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		// The torque is divided by the inertia about the body's own axes (Force, Impulse).
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			Vector3 t = torque;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
			{
				Vector3 local = transform.InverseTransformDirection(torque);
				Vector3 inertia = inertiaTensor;
				t = transform.TransformDirection(new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z));
			}
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) pendingAngularAcceleration += t;
			else pendingAngularVelocityChange += t;
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.TransformDirection(torque), ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}

		// The push points away from the explosion moved down by upwardsModifier and fades to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 center = transform.TransformPoint(centerOfMass);
			float distance = Vector3.Distance(ClosestPointOnBounds(explosionPosition), explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 dir = center - (explosionPosition - Vector3.up * upwardsModifier);
			dir = dir == Vector3.zero ? Vector3.up : dir.normalized;
			AddForce(dir * (explosionForce * fade), mode);
		}

		/// <summary>
		/// Moves the transform at once, unlike Unity, which carries out MovePosition in the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		/// <summary>
		/// Rotates the transform at once, unlike Unity, which carries out MoveRotation in the next
		/// physics step.
		/// </summary>
		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		// The point of the body's collider boxes nearest to position (the body's position when it has no collider).
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 best = transform.position;
			float bestDistance = float.PositiveInfinity;
			foreach (Collider c in HostColliders())
			{
				Vector3 min, max;
				c.HostWorldBox(out min, out max);
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				float d = (p - position).sqrMagnitude;
				if (d < bestDistance)
				{
					bestDistance = d;
					best = p;
				}
			}
			return best;
		}

		// The enabled colliders that belong to this body (on it or its children, with no nearer rigidbody).
		internal List<Collider> HostColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in GetComponentsInChildren(typeof(Collider)))
			{
				Collider col = (Collider)c;
				if (col.enabled && ReferenceEquals(col.attachedRigidbody, this)) list.Add(col);
			}
			return list;
		}

		bool HostBox(out Vector3 min, out Vector3 max)
		{
			min = Vector3.one * float.PositiveInfinity;
			max = Vector3.one * float.NegativeInfinity;
			List<Collider> list = HostColliders();
			foreach (Collider c in list)
			{
				Vector3 a, b;
				c.HostWorldBox(out a, out b);
				min = new Vector3(Mathf.Min(min.x, a.x), Mathf.Min(min.y, a.y), Mathf.Min(min.z, a.z));
				max = new Vector3(Mathf.Max(max.x, b.x), Mathf.Max(max.y, b.y), Mathf.Max(max.z, b.z));
			}
			return list.Count > 0;
		}

		// One fixed step: constant force, added forces, gravity, drag, then position and rotation.
		internal void HostIntegrate(float dt)
		{
			if (!isKinematic)
			{
				ConstantForce constant = (ConstantForce)GetComponent(typeof(ConstantForce));
				if (constant != null && constant.enabled)
				{
					AddForce(constant.force);
					AddRelativeForce(constant.relativeForce);
					AddTorque(constant.torque);
				}
				Vector3 v = velocity + pendingVelocityChange + pendingAcceleration * dt;
				if (useGravity) v += Physics.gravity * dt;
				velocity = v * Mathf.Clamp01(1f - drag * dt);
				transform.position += velocity * dt;
				if (freezeRotation) angularVelocity = Vector3.zero;
				else
				{
					Vector3 w = angularVelocity + pendingAngularVelocityChange + pendingAngularAcceleration * dt;
					w *= Mathf.Clamp01(1f - angularDrag * dt);
					if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
					angularVelocity = w;
					float speed = w.magnitude;
					if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
				}
			}
			pendingAcceleration = Vector3.zero;
			pendingVelocityChange = Vector3.zero;
			pendingAngularAcceleration = Vector3.zero;
			pendingAngularVelocityChange = Vector3.zero;
		}
	}
}
