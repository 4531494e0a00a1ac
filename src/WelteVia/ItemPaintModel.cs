/*
 * Item subtype adding a prefabName to the ItemModel fields, with a ToString that prints the
 * inherited fields and it.
 */
namespace WelteVia
{
	public class ItemPaintModel : ItemModel
	{
		public string prefabName;
		
		public ItemPaintModel()
		{
		}
		
		public override string ToString ()
		{
			return string.Format ("[ItemPaintModel: : name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, prefabName={7}]", name, description, type, quality, iconReferance, value, maxStack, prefabName);
		}
	}
}
