namespace WelteVia
{
	/// <summary>
	/// Base of every item: the fields shown in the shop and inventory. Concrete, since the base block
	/// serializers read into a plain instance.
	/// </summary>
	public class ItemModel
	{
		public string name;
		public string description;
		public string type;
		public string quality;
		public string iconReferance;
		public int value;
		public byte maxStack;

		public ItemModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}]", name, description, type, quality, iconReferance, value, maxStack);
		}
	}
}
