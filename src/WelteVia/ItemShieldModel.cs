namespace WelteVia
{
	/// <summary>
	/// Shield item: a capacity pool that regenerates at charge per second after a delay once
	/// expended.
	/// </summary>
	public class ItemShieldModel : ItemModel
	{
		public byte maxBoosters;
		public float mass;
		public float capacity; //Total fuel for the shield
		public float charge; //how much it regenerates per sec
		public float fullChargePowerCost; //how much power draw to have full charge.
		public float delay; //How long it takes to recharge after expended.
		
		public ItemShieldModel()
		{
		}
		
		public override string ToString ()
		{
			// Field order here matches the declaration order so log lines read top to bottom like
			// the class.
			return string.Format ("[ItemShieldModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, maxBoosters={7}, mass={8}, capacity={9}, charge={10}, fullChargePowerCost={11}, delay={12}]", name, description, type, quality, iconReferance, value, maxStack, maxBoosters, mass, capacity, charge, fullChargePowerCost, delay);
		}
	}
}
