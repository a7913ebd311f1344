// Stand-in for UnityEngine.Input, the device: the host holds buttons and keys by name and sets axes;
// Down and Up are true for the one frame after the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// HostFrame, called once per Step, compares Host.held with the previous frame's set to fill
	/// down and up, which the Down and Up queries read; a held axis name gives 1 at once, without
	/// the smoothing of Unity's GetAxis.
	/// </summary>
	public static class Input
	{
		static HashSet<string> before = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();

		internal static void Reset()
		{
			before.Clear();
			down.Clear();
			up.Clear();
		}

		internal static void HostFrame()
		{
			down = new HashSet<string>(Host.held);
			down.ExceptWith(before);
			up = new HashSet<string>(before);
			up.ExceptWith(Host.held);
			before = new HashSet<string>(Host.held);
			Host.keyEventsThisFrame.Clear();
			KeyCode key;
			foreach (string name in down)
				if (Enum.TryParse(name, out key)) Host.keyEventsThisFrame.Add(new KeyValuePair<KeyCode, bool>(key, true));
			foreach (string name in up)
				if (Enum.TryParse(name, out key)) Host.keyEventsThisFrame.Add(new KeyValuePair<KeyCode, bool>(key, false));
		}

		public static bool GetButton(string buttonName)
		{
			return Host.held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return down.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return up.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key.ToString());
		}

		public static float GetAxis(string axisName)
		{
			float value;
			if (Host.axisValues.TryGetValue(axisName, out value)) return value;
			return Host.held.Contains(axisName) ? 1f : 0f;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down.Contains("Mouse" + button);
		}

		public static Vector3 mousePosition
		{
			get { return Host.mousePosition; }
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, BackQuote, KeypadEnter,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1, Mouse2
	}
}
