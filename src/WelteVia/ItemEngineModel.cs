namespace WelteVia
{
	/// <summary>
	/// Engine item: impulsePower is a curve over strafe 0..1, thrust a curve over throttle -1..1;
	/// boost multiplies thrust while draining boostPowerConsumption per second (boostType never null).
	/// </summary>
	public class ItemEngineModel : ItemModel
	{
		public byte maxBoosters;
		public float mass;
		public float[] impulsePower;
		public float[] thrust;
		public string boostType;
		public float boost;
		public float boostPowerConsumption;
		public float boostTime;

		public ItemEngineModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemEngineModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, maxBoosters={7}, mass={8}, impulsePower={9}, thrust={10}, boostType={11}, boost={12}, boostPowerConsumption={13}, boostTime={14}]", name, description, type, quality, iconReferance, value, maxStack, maxBoosters, mass, Model.ToString(impulsePower), Model.ToString(thrust), boostType, boost, boostPowerConsumption, boostTime);
		}
	}
}
