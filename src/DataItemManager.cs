using System.Collections.Generic;
using WelteVia;

/// <summary>
/// Item cache by key: Get hands back the key's one holder at once and asks the lobby for an item it
/// does not hold yet; the lobby's answer reaches Recieve through ServerLobbyConnect.
/// </summary>
public static class DataItemManager
{
	internal static Dictionary<string, DataItemHolder> holders = new Dictionary<string, DataItemHolder>();

	public static DataItemHolder Get(string key)
	{
		DataItemHolder holder;
		if (!holders.TryGetValue(key, out holder))
		{
			holder = new DataItemHolder();
			holders[key] = holder;
			GetAgain(key);
		}
		return holder;
	}

	/// <summary>
	/// The lobby answers only for keys that Get asked for.
	/// </summary>
	public static void Recieve(string key, ItemModel item)
	{
		holders[key].data = item;
	}

	/// <summary>
	/// Asks the lobby for the item again, e.g. after it answered RecieveItemModelFailed.
	/// </summary>
	public static void GetAgain(string key)
	{
		uLobby.Lobby.RPC("RequestItemModel", uLobby.Lobby.lobby, key);
	}
}
