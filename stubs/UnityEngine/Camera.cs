// Stand-in for UnityEngine.Camera: view state and a plain perspective projection over Screen.width x Screen.height
// (screen points in pixels from the bottom left, z = distance in front of the camera); nothing renders.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The camera's part of the screen, as fractions of the screen (0..1).
		Rect viewport = new Rect(0f, 0f, 1f, 1f);

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
			set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Focal();
			float aspect = r.width / r.height;
			float x = p.x * f / aspect / p.z;
			float y = p.y * f / p.z;
			return new Vector3(r.x + (x + 1f) * 0.5f * r.width, r.y + (y + 1f) * 0.5f * r.height, p.z);
		}

		// The ray from the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float f = Focal();
			float aspect = r.width / r.height;
			float x = ((position.x - r.x) / r.width * 2f - 1f) * aspect / f;
			float y = ((position.y - r.y) / r.height * 2f - 1f) / f;
			Vector3 local = new Vector3(x, y, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		float Focal()
		{
			return 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
		}
	}
}
