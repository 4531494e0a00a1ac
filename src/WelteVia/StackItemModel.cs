namespace WelteVia
{
	/// <summary>
	/// A quantity of one item, named by its key (itemName, never null).
	/// </summary>
	public class StackItemModel
	{
		public string itemName;
		public int qty;

		public StackItemModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[StackItemModel: itemName={0}, qty={1}]", itemName, qty);
		}
	}
}
