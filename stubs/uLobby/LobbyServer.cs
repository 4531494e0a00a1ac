// Stand-in for the game's lobby server behind uLobby: accounts and player models in memory, the item
// catalogue and the tournaments (LobbyCatalogue), and the lobby-side RPCs the client calls.
using System.Collections.Generic;
using UnityEngine;
using WelteVia;

namespace uLobby
{
	internal class LobbyAccount
	{
		public string email;
		public string password;
		public string handle;
		public PlayerModel model;
	}

	internal static class LobbyServer
	{
		static Dictionary<string, LobbyAccount> accounts = new Dictionary<string, LobbyAccount>();
		internal static List<string> queues = new List<string>();
		internal static LobbyAccount current;

		static LobbyServer()
		{
			SerializerNET.InitSerializer();
			Engine.Resetting += () => { accounts.Clear(); queues.Clear(); current = null; };
		}

		internal static bool Register(string email, string password, string handle)
		{
			if (accounts.ContainsKey(email))
				return false;
			accounts[email] = new LobbyAccount { email = email, password = password, handle = handle, model = LobbyCatalogue.NewPlayer(email, handle) };
			return true;
		}

		internal static AccountError? LogIn(string email, string password)
		{
			LobbyAccount account;
			if (email == null || !accounts.TryGetValue(email, out account))
				return AccountError.UnknownUsername;
			if (account.password != password)
				return AccountError.InvalidPassword;
			if (current != null)
				return AccountError.AlreadyLoggedIn;
			current = account;
			return null;
		}

		/// <summary>
		/// Sends the logged-in player's model through its codec, so the client gets its own copy.
		/// </summary>
		internal static void SendPlayerModel()
		{
			uLink.BitStream writer = new uLink.BitStream(true);
			writer.WriteObject(current.model);
			uLink.BitStream reader = new uLink.BitStream(writer._data, true);
			Lobby.Send("UpdatePlayerModel", reader.ReadObject(typeof(PlayerModel).TypeHandle));
		}

		internal static void Call(string name, object[] args)
		{
			switch (name)
			{
			case "CheckHandle":
				string handle = (string)args[0];
				Lobby.Send("HandleAvailable", handle, HandleState(handle));
				break;
			case "RequestItemModel":
				string key = (string)args[0];
				ItemModel item = LobbyCatalogue.Item(key);
				if (item != null)
					Lobby.Send("RecieveItemModel", key, SerializerNET.SerializerItemModel(item));
				else
					Lobby.Send("RecieveItemModelFailed", key);
				break;
			case "RequestTournaments":
				foreach (TournamentModel tournament in LobbyCatalogue.tournaments)
				{
					uGameDB.BitStream stream = new uGameDB.BitStream(true);
					TournamentModelSerializerDB.BitStreamSerializer(stream, tournament);
					Lobby.Send("RecieveTournament", stream._data);
				}
				break;
			case "JoinQueue":
				// No match is made here: with no other players the queue waits.
				queues.Add((string)args[0]);
				break;
			case "LeaveQueue":
				queues.Remove((string)args[0]);
				break;
			case "PurchaseBay":
				if (current != null)
					PurchaseBay((int)args[0]);
				break;
			case "IKilledSomeone":
				if (current != null)
					current.model.kills++;
				break;
			case "IWasKilled":
				if (current != null)
					current.model.deaths++;
				break;
			default:
				Debug.Log("lobby: no such call " + name);
				break;
			}
		}

		/// <summary>
		/// 0 available, 1 already taken, 2 invalid (fewer than two letters, or not only letters).
		/// </summary>
		static int HandleState(string handle)
		{
			if (handle == null || handle.Length < 2)
				return 2;
			foreach (char c in handle)
			{
				if (!char.IsLetter(c))
					return 2;
			}
			foreach (LobbyAccount account in accounts.Values)
			{
				if (string.Equals(account.handle, handle, System.StringComparison.OrdinalIgnoreCase))
					return 1;
			}
			return 0;
		}

		static void PurchaseBay(int index)
		{
			PlayerModel model = current.model;
			if (index < 0 || index >= model.bays.Length || model.bays[index].owned)
				return;
			BayModel bay = model.bays[index];
			long cost = (long)(bay.price * (1 - bay.discount));
			if (model.credits < cost)
				return;
			model.credits -= cost;
			bay.owned = true;
			SendPlayerModel();
		}
	}
}
