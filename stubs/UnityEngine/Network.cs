// Stand-in for Unity's legacy networking (not Unity's code). Each peer is its own copy of the engine;
// they talk through a loopback channel of plain .NET types that the example hands to every peer: an
// inbox of messages per peer number, and the ports that servers of this process listen on. A client
// sends to its server, which also passes the message on to its other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum RPCMode { Others, All }
	public enum NetworkConnectionError { NoError, ConnectionFailed, TooManyConnectedPlayers, CreateSocketOrThreadFailure }
	public enum NetworkDisconnection { Disconnected }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int peer;
		public string ipAddress;
	}

	public struct NetworkMessageInfo { }

	/// <summary>The values a view's owner writes, as a list of numbers; reading past the end gives zeros.</summary>
	public class BitStream
	{
		internal List<float> values = new List<float>();
		int read;
		public bool isWriting { get; internal set; }

		void Serialize(float[] v)
		{
			for (int i = 0; i < v.Length; i++)
			{
				if (isWriting) values.Add(v[i]);
				else v[i] = read < values.Count ? values[read++] : 0;
			}
		}

		public void Serialize(ref float f) { var v = new[] { f }; Serialize(v); f = v[0]; }
		public void Serialize(ref int i) { var v = new float[] { i }; Serialize(v); i = (int)v[0]; }
		public void Serialize(ref bool b) { var v = new float[] { b ? 1 : 0 }; Serialize(v); b = v[0] != 0; }
		public void Serialize(ref Vector3 p) { var v = new[] { p.x, p.y, p.z }; Serialize(v); p = new Vector3(v[0], v[1], v[2]); }
		public void Serialize(ref Quaternion q) { var v = new[] { q.x, q.y, q.z, q.w }; Serialize(v); q = new Quaternion(v[0], v[1], v[2], v[3]); }
	}

	/// <summary>Scene views are numbered in the order the level creates them and belong to the server;
	/// a networked instance's views are numbered by their owner; a plain copy's view has none (0).</summary>
	public class NetworkView : Behaviour
	{
		public Component observed;
		[NonSerialized] public int viewID = Network.NextView();

		public bool isMine { get { return viewID < Network.Owned ? Network.peerType != NetworkPeerType.Client : viewID / Network.Owned == Engine.peer; } }

		/// <summary>Sends the call to the other peers, then runs it here for All.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Network.Out(new object[] { "rpc", Engine.peer, viewID, name }.Concat(args.Select(Network.Plain)).ToArray());
			if (mode == RPCMode.All) Engine.Send(gameObject, name, args);
		}
	}

	public static class Network
	{
		internal const int Owned = 100000;
		/// <summary>The channel: each peer's inbox, and the peer that listens on each port.</summary>
		public static Dictionary<int, Queue<object[]>> inboxes = new Dictionary<int, Queue<object[]>>();
		public static Dictionary<int, int> servers = new Dictionary<int, int>();
		public static NetworkPeerType peerType;
		public static NetworkPlayer[] connections = new NetworkPlayer[0];
		internal static int sceneViews, nextOwned, instances;
		static int server, port, maxConnections;

		internal static int NextView() { return nextOwned > 0 ? nextOwned++ : ++sceneViews; }

		/// <summary>The example's frame count; a message sent in one frame is handled in the next.</summary>
		public static int round;

		static void Post(int to, params object[] message)
		{
			Queue<object[]> inbox;
			if (inboxes.TryGetValue(to, out inbox)) inbox.Enqueue(new object[] { round }.Concat(message).ToArray());
		}

		/// <summary>To every connected peer: a server posts to its clients, a client to its server.</summary>
		internal static void Out(object[] message)
		{
			if (peerType == NetworkPeerType.Client) Post(server, message);
			if (peerType == NetworkPeerType.Server) foreach (NetworkPlayer p in connections) if (p.peer != (int)message[1]) Post(p.peer, message);
		}

		internal static object Plain(object value)
		{
			if (value is Vector3) { var v = (Vector3)value; return new[] { v.x, v.y, v.z }; }
			if (value is Quaternion) { var q = (Quaternion)value; return new[] { q.x, q.y, q.z, q.w }; }
			return value;
		}

		static object Typed(object value, Type type)
		{
			var v = value as float[];
			if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
			if (type == typeof(Quaternion)) return new Quaternion(v[0], v[1], v[2], v[3]);
			return value;
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (servers.ContainsKey(listenPort)) return NetworkConnectionError.CreateSocketOrThreadFailure;
			servers[listenPort] = Engine.peer;
			port = listenPort;
			maxConnections = connections;
			peerType = NetworkPeerType.Server;
			Engine.Broadcast("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		/// <summary>Reaches a server of this process on a loopback address; the outcome comes at the next frame.</summary>
		public static NetworkConnectionError Connect(string ip, int remotePort)
		{
			IPAddress address;
			int to;
			if ((ip == "localhost" || IPAddress.TryParse(ip, out address) && IPAddress.IsLoopback(address)) && servers.TryGetValue(remotePort, out to))
			{
				peerType = NetworkPeerType.Connecting;
				Post(to, "connect", Engine.peer);
			}
			else Post(Engine.peer, "refused", Engine.peer, NetworkConnectionError.ConnectionFailed.ToString());
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			if (peerType == NetworkPeerType.Client) Post(server, "leave", Engine.peer);
			foreach (NetworkPlayer p in connections) if (peerType == NetworkPeerType.Server) Post(p.peer, "closed", Engine.peer);
			if (peerType == NetworkPeerType.Server) servers.Remove(port);
			Closed();
		}

		static void Closed()
		{
			peerType = NetworkPeerType.Disconnected;
			connections = new NetworkPlayer[0];
			Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			Post(target.peer, "closed", Engine.peer);
			Left(target.peer);
		}

		static void Left(int peer)
		{
			if (!connections.Any(p => p.peer == peer)) return;
			NetworkPlayer player = connections.First(p => p.peer == peer);
			connections = connections.Where(p => p.peer != peer).ToArray();
			Engine.Broadcast("OnPlayerDisconnected", player);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			int first = Engine.peer * Owned + ++instances * 100;
			Out(new object[] { "inst", Engine.peer, prefab.name, first, Plain(position), Plain(rotation) });
			return Spawn(prefab, first, position, rotation);
		}

		static Object Spawn(Object prefab, int first, Vector3 position, Quaternion rotation)
		{
			nextOwned = first;
			try { return Object.Instantiate(prefab, position, rotation); }
			finally { nextOwned = 0; }
		}

		public static void Destroy(GameObject go)
		{
			Out(new object[] { "destroy", Engine.peer, go.GetComponent<NetworkView>().viewID });
			Object.Destroy(go);
		}

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (NetworkView view in Views().Where(v => v.viewID / Owned == player.peer)) Destroy(view.gameObject);
		}

		/// <summary>Nothing is buffered here, so there is nothing to remove.</summary>
		public static void RemoveRPCs(NetworkPlayer player) { }

		static IEnumerable<NetworkView> Views()
		{
			return Engine.objects.SelectMany(o => o.components).OfType<NetworkView>().ToList();
		}

		static NetworkView View(int id)
		{
			NetworkView view = Views().FirstOrDefault(v => v.viewID == id && id != 0);
			if (view == null) Engine.Print("View ID " + id + " not found");
			return view;
		}

		/// <summary>Each owned view's observed component writes its state for the other peers.</summary>
		internal static void Serialize()
		{
			if (peerType != NetworkPeerType.Server && peerType != NetworkPeerType.Client) return;
			foreach (NetworkView view in Views().Where(v => v.observed != null && v.isMine && v.gameObject.activeInHierarchy))
			{
				var stream = new BitStream { isWriting = true };
				Engine.Call(view.observed, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
				Out(new object[] { "sync", Engine.peer, view.viewID, stream.values.ToArray() });
			}
		}

		/// <summary>Handles the messages that reached this peer before this frame.</summary>
		internal static void Receive()
		{
			Queue<object[]> inbox;
			if (!inboxes.TryGetValue(Engine.peer, out inbox)) return;
			while (inbox.Count > 0 && (int)inbox.Peek()[0] < round)
			{
				object[] m = inbox.Dequeue().Skip(1).ToArray();
				int from = (int)m[1];
				NetworkView view;
				switch ((string)m[0])
				{
				case "connect":
					if (connections.Length >= maxConnections) { Post(from, "refused", Engine.peer, NetworkConnectionError.TooManyConnectedPlayers.ToString()); break; }
					var player = new NetworkPlayer { peer = from, ipAddress = IPAddress.Loopback.ToString() };
					connections = connections.Concat(new[] { player }).ToArray();
					Post(from, "accepted", Engine.peer);
					Engine.Broadcast("OnPlayerConnected", player);
					break;
				case "accepted":
					peerType = NetworkPeerType.Client;
					server = from;
					connections = new[] { new NetworkPlayer { peer = from, ipAddress = IPAddress.Loopback.ToString() } };
					Engine.Broadcast("OnConnectedToServer");
					break;
				case "refused":
					peerType = NetworkPeerType.Disconnected;
					Engine.Broadcast("OnFailedToConnect", Enum.Parse(typeof(NetworkConnectionError), (string)m[2]));
					break;
				case "leave":
					Left(from);
					break;
				case "closed":
					if (peerType == NetworkPeerType.Client) Closed();
					break;
				default:
					if (peerType == NetworkPeerType.Server) Out(m);
					if ((string)m[0] == "inst")
					{
						GameObject prefab;
						if (Engine.prefabs.TryGetValue((string)m[2], out prefab))
							Spawn(prefab, (int)m[3], (Vector3)Typed(m[4], typeof(Vector3)), (Quaternion)Typed(m[5], typeof(Quaternion)));
					}
					else if ((view = View((int)m[2])) == null) { }
					else if ((string)m[0] == "destroy") Object.Destroy(view.gameObject);
					else if ((string)m[0] == "sync") Engine.Call(view.observed, "OnSerializeNetworkView", new BitStream { values = ((float[])m[3]).ToList() }, new NetworkMessageInfo());
					else
						foreach (Component c in view.gameObject.components.ToList())
						{
							System.Reflection.MethodInfo method = Engine.Method(c.GetType(), (string)m[3]);
							if (method != null) Engine.Call(c, method.Name, method.GetParameters().Select((p, i) => Typed(m[4 + i], p.ParameterType)).ToArray());
						}
					break;
				}
			}
		}
	}
}
