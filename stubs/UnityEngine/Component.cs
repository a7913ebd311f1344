// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: a part of a GameObject, the
// enabled switch, and the script's Invoke and coroutine calls.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo.transform; } }

		public override string name
		{
			get { return attachedTo.name; }
			set { attachedTo.name = value; }
		}

		public string tag
		{
			get { return attachedTo.tag; }
			set { attachedTo.tag = value; }
		}

		public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return attachedTo.GetComponent<T>(); }
		public Component GetComponent(string type) { return attachedTo.GetComponent(type); }
		public Component GetComponentInChildren(Type type) { return attachedTo.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return attachedTo.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return attachedTo.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return attachedTo.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tag) { return attachedTo.CompareTag(tag); }
		public void SendMessage(string methodName) { attachedTo.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { attachedTo.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { attachedTo.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { attachedTo.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value) { attachedTo.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { attachedTo.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { attachedTo.BroadcastMessage(methodName, parameter, options); }

		public Rigidbody rigidbody { get { return attachedTo.rigidbody; } }
		public Collider collider { get { return attachedTo.collider; } }
		public Renderer renderer { get { return attachedTo.renderer; } }
		public Light light { get { return attachedTo.light; } }
		public AudioSource audio { get { return attachedTo.audio; } }
		public Animation animation { get { return attachedTo.animation; } }
		public NetworkView networkView { get { return attachedTo.networkView; } }
		public ParticleEmitter particleEmitter { get { return attachedTo.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;
		internal bool onEnableRan;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Host.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			Host.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Host.invokes.Exists(i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Host.CallForResult(this, methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
