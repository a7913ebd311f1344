// Stand-in for UnityEngine.NetworkView: one peer; an RPC runs here when this peer is a target, what goes to other peers is logged.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public sealed class NetworkView : Behaviour
	{
		internal NetworkViewID id;
		internal bool idSet;
		public int group;

		// A view in the scene that was never given an ID gets a scene ID (owned by the server) when first asked.
		public NetworkViewID viewID
		{
			get
			{
				if (!idSet && gameObject != null && !gameObject.isPrefab)
				{
					id = Network.SceneViewID();
					idSet = true;
				}
				return id;
			}
			set
			{
				id = value;
				idSet = true;
			}
		}

		public bool isMine
		{
			get { return viewID.isMine; }
		}

		public NetworkPlayer owner
		{
			get { return viewID.owner; }
		}

		public static NetworkView Find(NetworkViewID viewID)
		{
			if (viewID == NetworkViewID.unassigned)
				return null;
			foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
				if (view.viewID == viewID)
					return view;
			return null;
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			args = args ?? new object[0];
			bool all = mode == RPCMode.All || mode == RPCMode.AllBuffered;
			bool here = all || (mode == RPCMode.Server && Network.isServer);
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered)
				Network.Buffer(viewID, group, name);
			if (!here || (all && Network.connections.Length > 0))
				Send(name, mode.ToString(), args);
			if (here)
				Call(name, args);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			args = args ?? new object[0];
			if (target != Network.player)
				Send(name, "player " + target, args);
			else
				Call(name, args);
		}

		// What would go to other peers: one log line (nothing while sending is off for the view's group).
		void Send(string name, string to, object[] args)
		{
			if (!Network.SendingEnabled(group))
				return;
			string[] text = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
				text[i] = args[i] is string ? "\"" + args[i] + "\"" : Convert.ToString(args[i], CultureInfo.InvariantCulture);
			Debug.Log("RPC " + name + "(" + string.Join(", ", text) + ") -> " + to);
		}

		// Runs the [RPC] method on every script of this object (disabled ones too), adding a
		// NetworkMessageInfo when the method asks for one and starting IEnumerator results.
		void Call(string name, object[] args)
		{
			bool found = false;
			foreach (Component script in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MethodInfo method = FindRPC(script.GetType(), name);
				if (method == null)
					continue;
				found = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] callArgs = args;
				if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo))
				{
					callArgs = new object[args.Length + 1];
					args.CopyTo(callArgs, 0);
					callArgs[args.Length] = new NetworkMessageInfo(Network.player, Network.time);
				}
				try
				{
					object result = method.Invoke(script, callArgs);
					if (result is IEnumerator)
						((MonoBehaviour)script).StartCoroutine((IEnumerator)result);
				}
				catch (Exception e)
				{
					Host.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				}
			}
			if (!found)
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}

		static MethodInfo FindRPC(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (method.Name == name)
						foreach (Attribute attribute in Attribute.GetCustomAttributes(method, true))
							if (attribute.GetType().Name == "RPCAttribute" || attribute.GetType().Name == "RPC")
								return method;
			return null;
		}
	}
}
