namespace WelteVia
{
	/// <summary>
	/// A box of item stacks in the player's inventory.
	/// </summary>
	public class BoxItemModel
	{
		public string type;
		public bool unlocked;
		public StackItemModel[] items;

		public BoxItemModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[BoxItemModel: type={0}, unlocked={1}, items={2}]", type, unlocked, Model.ToString(items));
		}
	}
}
