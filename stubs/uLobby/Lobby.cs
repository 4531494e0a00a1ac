// Stand-in for uLobby, the lobby client library: the game's lobby server (accounts, player data, items,
// tournaments) runs in this process (LobbyServer). Lobby.RPC reaches it at once, and its answers arrive
// in the next frame as calls to the [RPC] methods of the listeners.
using System.Collections.Generic;
using UnityEngine;

namespace uLobby
{
	/// <summary>
	/// The lobby server's peer handle; callers only pass it back to Lobby.RPC.
	/// </summary>
	public class LobbyPeer
	{
	}

	public static class Lobby
	{
		public static readonly LobbyPeer lobby = new LobbyPeer();

		static List<object> listeners = new List<object>();
		static bool connected;

		static Lobby()
		{
			Engine.Resetting += () => { listeners.Clear(); connected = false; };
		}

		public static void AddListener(object listener)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}

		public static void RemoveListener(object listener)
		{
			listeners.Remove(listener);
		}

		public static void ConnectAsClient(string host, int port)
		{
			connected = true;
			Send("uLobby_OnConnected");
		}

		public static void DisconnectImmediate()
		{
			if (!connected)
				return;
			connected = false;
			Send("uLobby_OnDisconnected");
		}

		/// <summary>
		/// Calls a lobby-side method; dropped while not connected, as on a real peer.
		/// </summary>
		public static void RPC(string name, LobbyPeer target, params object[] args)
		{
			if (connected && target == lobby)
				LobbyServer.Call(name, args);
		}

		/// <summary>
		/// Lobby to client: calls the method on every listener that has it.
		/// </summary>
		internal static void Send(string name, params object[] args)
		{
			Engine.NextFrame(delegate
			{
				// Listeners destroyed without RemoveListener drop out here.
				listeners.RemoveAll(l => (l as Component) == null);
				foreach (object listener in listeners.ToArray())
					Engine.Invoke((Component)listener, name, args);
			});
		}
	}
}
