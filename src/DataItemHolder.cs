/// <summary>
/// One item of the player's data by key; data stays null until the lobby has sent the item.
/// </summary>
public class DataItemHolder
{
	public WelteVia.ItemModel data;
}
