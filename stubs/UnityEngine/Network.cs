// Stand-in for UnityEngine.Network: one peer and no transport. It becomes a server or a client of a server that never answers; everything acts on this peer only.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Network
	{
		// A buffered call (AllBuffered/OthersBuffered RPC or Network.Instantiate) kept for late joiners.
		internal class Buffered
		{
			public NetworkPlayer sender;
			public int group;
			public NetworkViewID viewID;
			public string call;
		}

		internal static readonly List<Buffered> buffered = new List<Buffered>();
		static readonly List<int> silentGroups = new List<int>();
		static NetworkPeerType type = NetworkPeerType.Disconnected;
		static NetworkPlayer me = new NetworkPlayer(0, "127.0.0.1", 0);
		static NetworkPlayer[] peers = new NetworkPlayer[0];
		static int lastViewID;
		static bool queueRunning = true;

		public static int maxConnections { get; set; }

		public static bool isServer
		{
			get { return type == NetworkPeerType.Server; }
		}

		public static bool isClient
		{
			get { return type == NetworkPeerType.Client; }
		}

		public static NetworkPeerType peerType
		{
			get { return type; }
		}

		public static NetworkPlayer player
		{
			get { return me; }
		}

		public static NetworkPlayer[] connections
		{
			get { return (NetworkPlayer[])peers.Clone(); }
		}

		public static double time
		{
			get { return Time.time; }
		}

		public static bool isMessageQueueRunning
		{
			get { return queueRunning; }
			set { queueRunning = value; }
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			type = NetworkPeerType.Server;
			me = new NetworkPlayer(0, "127.0.0.1", listenPort);
			peers = new NetworkPlayer[0];
			maxConnections = connections;
			Host.SendToAll("OnServerInitialized", null);
			return NetworkConnectionError.NoError;
		}

		// The server is taken as connected (it never answers); this peer becomes player 1.
		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			type = NetworkPeerType.Client;
			me = new NetworkPlayer(1, "127.0.0.1", 0);
			peers = new NetworkPlayer[] { new NetworkPlayer(0, IP, remotePort) };
			Host.SendToAll("OnConnectedToServer", null);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect(int timeout = 200)
		{
			if (type == NetworkPeerType.Disconnected)
				return;
			type = NetworkPeerType.Disconnected;
			me = new NetworkPlayer(0, "127.0.0.1", 0);
			peers = new NetworkPlayer[0];
			buffered.Clear();
			silentGroups.Clear();
			Host.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		// The server has no clients here; a client closing its link to the server disconnects.
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (isClient && target == peers[0])
				Disconnect();
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID(++lastViewID, me, false);
		}

		// A scene view's ID, owned by the server.
		internal static NetworkViewID SceneViewID()
		{
			return new NetworkViewID(++lastViewID, isClient ? peers[0] : me, true);
		}

		// A view ID that another peer allocated (for an object that peer instantiated).
		internal static NetworkViewID PeerViewID(int player)
		{
			return new NetworkViewID(++lastViewID, new NetworkPlayer(player, "127.0.0.1", 0), false);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			// The clone's views must carry their new IDs already in Awake, so the original's views
			// hold them while it is copied and get their own back afterwards.
			Component[] views = Tree(prefab).GetComponentsInChildren(typeof(NetworkView), true);
			NetworkViewID[] ids = new NetworkViewID[views.Length];
			NetworkViewID[] oldIds = new NetworkViewID[views.Length];
			bool[] oldSet = new bool[views.Length];
			int[] oldGroups = new int[views.Length];
			for (int i = 0; i < views.Length; i++)
			{
				NetworkView view = (NetworkView)views[i];
				oldIds[i] = view.id;
				oldSet[i] = view.idSet;
				oldGroups[i] = view.group;
				ids[i] = AllocateViewID();
				view.viewID = ids[i];
				view.group = group;
			}
			Object clone;
			try
			{
				clone = Object.Instantiate(prefab, position, rotation);
			}
			finally
			{
				for (int i = 0; i < views.Length; i++)
				{
					NetworkView view = (NetworkView)views[i];
					view.id = oldIds[i];
					view.idSet = oldSet[i];
					view.group = oldGroups[i];
				}
			}
			Component[] cloneViews = Tree(clone).GetComponentsInChildren(typeof(NetworkView), true);
			for (int i = 0; i < cloneViews.Length && i < ids.Length; i++)
			{
				((NetworkView)cloneViews[i]).viewID = ids[i];
				((NetworkView)cloneViews[i]).group = group;
			}
			Buffer(ids.Length > 0 ? ids[0] : NetworkViewID.unassigned, group, "Instantiate " + prefab.name);
			return clone;
		}

		static GameObject Tree(Object obj)
		{
			return obj is GameObject ? (GameObject)obj : ((Component)obj).gameObject;
		}

		public static void Destroy(GameObject gameObject)
		{
			Object.Destroy(gameObject);
		}

		public static void Destroy(NetworkViewID viewID)
		{
			NetworkView view = NetworkView.Find(viewID);
			if (view == null)
				Debug.LogError("Couldn't destroy object because the associate network view was not found");
			else
				Object.Destroy(view.gameObject);
		}

		// Destroys the objects whose views the player allocated (scene objects stay).
		public static void DestroyPlayerObjects(NetworkPlayer playerID)
		{
			foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
				if (view.viewID != NetworkViewID.unassigned && !view.viewID.isScene && view.viewID.owner == playerID)
					Object.Destroy(view.gameObject);
		}

		public static void RemoveRPCs(NetworkPlayer playerID)
		{
			buffered.RemoveAll(b => b.sender == playerID);
		}

		public static void RemoveRPCs(NetworkPlayer playerID, int group)
		{
			buffered.RemoveAll(b => b.sender == playerID && b.group == group);
		}

		public static void RemoveRPCsInGroup(int group)
		{
			buffered.RemoveAll(b => b.group == group);
		}

		public static void SetSendingEnabled(int group, bool enabled)
		{
			silentGroups.Remove(group);
			if (!enabled)
				silentGroups.Add(group);
		}

		// For Host.Reset: back to a fresh, unconnected peer (no messages sent).
		internal static void Reset()
		{
			type = NetworkPeerType.Disconnected;
			me = new NetworkPlayer(0, "127.0.0.1", 0);
			peers = new NetworkPlayer[0];
			buffered.Clear();
			silentGroups.Clear();
			queueRunning = true;
			maxConnections = 0;
		}

		internal static bool SendingEnabled(int group)
		{
			return !silentGroups.Contains(group);
		}

		internal static void Buffer(NetworkViewID viewID, int group, string call)
		{
			Buffered b = new Buffered();
			b.sender = me;
			b.group = group;
			b.viewID = viewID;
			b.call = call;
			buffered.Add(b);
		}
	}
}
