namespace WelteVia
{
	/// <summary>
	/// Consumable that acts on the account; adds only the consumable type to the base item fields.
	/// </summary>
	public class ItemAccountConsumable : ItemModel
	{
		public string consumableType;

		public ItemAccountConsumable()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemAccountConsumable: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, consumableType={7}]", name, description, type, quality, iconReferance, value, maxStack, consumableType);
		}
	}
}
