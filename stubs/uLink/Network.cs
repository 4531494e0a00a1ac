// Stand-in for uLink (networking middleware): a plain in-process Network. This process is player 0;
// InitializeServer makes it the server, Connect succeeds only to a host this process serves, and
// connection and master-server replies reach the behaviours one frame later, as replies would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uLink
{
	public struct NetworkPlayer
	{
		public int id;

		public NetworkPlayer(int id)
		{
			this.id = id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
	}

	public struct NetworkViewID
	{
		public int id;

		public NetworkViewID(int id)
		{
			this.id = id;
		}

		public override string ToString()
		{
			return "ViewID " + id;
		}
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;

		public NetworkMessageInfo(NetworkPlayer sender)
		{
			this.sender = sender;
		}
	}

	public static class Network
	{
		public static bool isServer { get; private set; }
		public static NetworkPlayer player { get { return new NetworkPlayer(0); } }
		/// <summary>The other peers: nobody joins this process from outside.</summary>
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static string incomingPassword = string.Empty;
		public static int maxConnections { get; private set; }

		static int lastViewID;

		static Network()
		{
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			isServer = false;
			incomingPassword = string.Empty;
			maxConnections = 0;
			lastViewID = 0;
		}

		public static void InitializeServer(int maxConnections, int listenPort)
		{
			isServer = true;
			Network.maxConnections = maxConnections;
		}

		public static void Connect(HostData host)
		{
			Connect(host, string.Empty);
		}

		/// <summary>
		/// Only a host that this process registers and serves answers (the process joins its own
		/// game); any other host fails, as a host that cannot be reached. A wrong password fails too.
		/// </summary>
		public static void Connect(HostData host, string password)
		{
			LocalHostData local = host as LocalHostData;
			if (isServer && local != null && MasterServer.hosts.Contains(local) && local.password == password)
				Engine.NextFrame(delegate { Broadcast("uLink_OnConnectedToServer"); });
			else
				Engine.NextFrame(delegate { Broadcast("uLink_OnFailedToConnect"); });
		}

		/// <summary>Stops the server (its hosts leave the master server) or leaves the server.</summary>
		public static void Disconnect()
		{
			if (isServer)
				MasterServer.hosts.Clear();
			isServer = false;
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID(++lastViewID);
		}

		/// <summary>Instantiates here; every view of the copy is owned by this process.</summary>
		public static UnityEngine.Object Instantiate(UnityEngine.Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			foreach (NetworkView view in obj.GetComponents<NetworkView>())
			{
				view.owner = player;
				view.viewID = AllocateViewID();
			}
			return obj;
		}

		/// <summary>Sends a uLink message to every behaviour, as uLink does.</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (UnityEngine.Object behaviour in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
				Engine.Invoke((Component)behaviour, message, args);
		}
	}

	public class HostData
	{
		public int ping;
	}

	public class LocalHostData : HostData
	{
		public string gameType;
		public string gameName;
		public string gameMode;
		public string gameLevel;
		public int connectedPlayers;
		public int playerLimit;
		public bool passwordProtected;
		internal string password;
	}

	public enum MasterServerEvent
	{
		HostListReceived
	}

	/// <summary>Keeps the hosts registered in this process.</summary>
	public static class MasterServer
	{
		internal static readonly List<LocalHostData> hosts = new List<LocalHostData>();
		static string requestedType;

		static MasterServer()
		{
			Engine.Resetting += delegate { hosts.Clear(); requestedType = null; };
		}

		/// <summary>Registers the running server, with Network.incomingPassword as its password.</summary>
		public static void RegisterHost(string gameType, string gameName, string gameMode, string gameLevel)
		{
			LocalHostData host = new LocalHostData();
			host.gameType = gameType;
			host.gameName = gameName;
			host.gameMode = gameMode;
			host.gameLevel = gameLevel;
			host.playerLimit = Network.maxConnections;
			host.connectedPlayers = Network.connections.Length;
			host.password = Network.incomingPassword;
			host.passwordProtected = Network.incomingPassword != string.Empty;
			hosts.Add(host);
		}

		public static void RequestHostList(string gameType)
		{
			Engine.NextFrame(delegate
			{
				requestedType = gameType;
				Network.Broadcast("uLink_OnMasterServerEvent", MasterServerEvent.HostListReceived);
			});
		}

		public static HostData[] PollHostList()
		{
			return hosts.FindAll(h => h.gameType == requestedType).ToArray();
		}
	}
}
