namespace WelteVia
{
	/// <summary>
	/// Booster item; adds only the booster type to the base item fields.
	/// </summary>
	public class ItemBoosterModel : ItemModel
	{
		public string boosterType;

		public ItemBoosterModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemBoosterModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, boosterType={7}]", name, description, type, quality, iconReferance, value, maxStack, boosterType);
		}
	}
}
