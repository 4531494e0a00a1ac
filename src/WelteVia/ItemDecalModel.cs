namespace WelteVia
{
	/// <summary>
	/// Decal item; adds only the prefab name to the base item fields.
	/// </summary>
	public class ItemDecalModel : ItemModel
	{
		public string prefabName;

		public ItemDecalModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemDecalModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, prefabName={7}]", name, description, type, quality, iconReferance, value, maxStack, prefabName);
		}
	}
}
