namespace WelteVia
{
	/// <summary>
	/// One loadout: item keys for the parts (weapons[0] left, [1] right), a row of boosters per
	/// weapon, and, since version 2, whether the bay is owned and its sale price and discount.
	/// </summary>
	public class BayModel
	{
		public string[] weapons;
		public string[,] weaponBoosters;
		public string engine;
		public string[] engineBoosters;
		public string shield;
		public string[] shieldBoosters;
		public string reactor;
		public string[] reactorBoosters;
		public string hull;
		public string[] hullBoosters;
		public string[] paint;
		public DecalPlacementModel[] decals;

		public bool owned;
		public string name;
		public int price;
		public float discount;

		public BayModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[BayModel: weapons={0}, weaponBoosters={1}, engine={2}, engineBoosters={3}, shield={4}, shieldBoosters={5}, reactor={6}, reactorBoosters={7}, hull={8}, hullBoosters={9}, paint={10}, decals={11}, owned={12}, name={13}, price={14}, discount={15}]", Model.ToString(weapons), Model.ToString(weaponBoosters), engine, Model.ToString(engineBoosters), shield, Model.ToString(shieldBoosters), reactor, Model.ToString(reactorBoosters), hull, Model.ToString(hullBoosters), Model.ToString(paint), Model.ToString(decals), owned, name, price, discount);
		}
	}
}
