/*
 * Reactor item fields on top of ItemModel: booster limit, mass, capacity and a powerGeneration
 * array, listed with the inherited fields by ToString.
 */
namespace WelteVia
{
	public class ItemReactorModel : ItemModel
	{
		public byte maxBoosters;
		public float mass;
		public float capacity;
		public float[] powerGeneration;
		
		public ItemReactorModel()
		{
		}
		
		public override string ToString ()
		{
			return string.Format ("[ItemReactorModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, maxBoosters={7}, mass={8}, capacity={9}, powerGeneration={10}]", name, description, type, quality, iconReferance, value, maxStack, maxBoosters, mass, capacity, powerGeneration);
		}
	}
}
