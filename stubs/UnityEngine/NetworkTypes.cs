// Stand-in for UnityEngine's network value types (NetworkPlayer, NetworkViewID, NetworkMessageInfo, the network enums) and MasterServer: one peer, no transport.

namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		All = 2,
		OthersBuffered = 5,
		AllBuffered = 6
	}

	/// <summary>
	/// Unity's NetworkPeerType also has a Connecting state; this stub defines only these three.
	/// </summary>
	public enum NetworkPeerType
	{
		Disconnected = 0,
		Server = 1,
		Client = 2
	}

	public enum NetworkDisconnection
	{
		Disconnected = 19,
		LostConnection = 20
	}

	/// <summary>
	/// Unity's NetworkConnectionError also lists failure codes for connecting and starting a
	/// server; this stub defines only NoError.
	/// </summary>
	public enum NetworkConnectionError
	{
		NoError = 0
	}

	// A peer of the game; index 0 is the server.
	public struct NetworkPlayer
	{
		int index;
		string ip;
		int portNumber;

		internal NetworkPlayer(int index, string ip, int port)
		{
			this.index = index;
			this.ip = ip;
			portNumber = port;
		}

		public string ipAddress
		{
			get { return ip ?? ""; }
		}

		public int port
		{
			get { return portNumber; }
		}

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b)
		{
			return a.index == b.index;
		}

		public static bool operator !=(NetworkPlayer a, NetworkPlayer b)
		{
			return a.index != b.index;
		}

		public override bool Equals(object other)
		{
			return other is NetworkPlayer && ((NetworkPlayer)other).index == index;
		}

		public override int GetHashCode()
		{
			return index;
		}

		public override string ToString()
		{
			return index.ToString();
		}
	}

	// Identifies a NetworkView across peers: a scene ID (owned by the server) or an ID allocated by a peer.
	public struct NetworkViewID
	{
		int id;
		NetworkPlayer ownerPlayer;
		bool scene;

		internal NetworkViewID(int id, NetworkPlayer owner, bool scene)
		{
			this.id = id;
			ownerPlayer = owner;
			this.scene = scene;
		}

		public static NetworkViewID unassigned
		{
			get { return new NetworkViewID(); }
		}

		public bool isMine
		{
			get { return id != 0 && ownerPlayer == Network.player; }
		}

		public NetworkPlayer owner
		{
			get { return ownerPlayer; }
		}

		internal bool isScene
		{
			get { return scene; }
		}

		public static bool operator ==(NetworkViewID a, NetworkViewID b)
		{
			return a.id == b.id;
		}

		public static bool operator !=(NetworkViewID a, NetworkViewID b)
		{
			return a.id != b.id;
		}

		public override bool Equals(object other)
		{
			return other is NetworkViewID && ((NetworkViewID)other).id == id;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			if (id == 0)
				return "Unassigned";
			return scene ? "SceneID: " + id + " Level Prefix: 0" : "AllocatedID: " + id;
		}
	}

	public struct NetworkMessageInfo
	{
		NetworkPlayer from;
		double time;

		internal NetworkMessageInfo(NetworkPlayer sender, double timestamp)
		{
			from = sender;
			time = timestamp;
		}

		public NetworkPlayer sender
		{
			get { return from; }
		}

		public double timestamp
		{
			get { return time; }
		}
	}

	public sealed class MasterServer
	{
		// There is no master server: the registration is logged.
		public static void RegisterHost(string gameTypeName, string gameName, string comment = "")
		{
			Debug.Log("MasterServer.RegisterHost(\"" + gameTypeName + "\", \"" + gameName + "\", \"" + comment + "\")");
		}
	}
}
