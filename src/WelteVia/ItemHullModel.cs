namespace WelteVia
{
	/// <summary>
	/// Hull item: the ship's prefab, its hit points and turn speeds, and the SpecialController
	/// subclass it carries (specialScript, never null).
	/// </summary>
	public class ItemHullModel : ItemModel
	{
		public string prefabName;
		public byte maxBoosters;
		public float mass;
		public float hitPoints;
		public float rollSpeed;
		public float pitchSpeed;
		public float yawSpeed;
		public string specialScript;

		public ItemHullModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[ItemHullModel: name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, prefabName={7}, maxBoosters={8}, mass={9}, hitPoints={10}, rollSpeed={11}, pitchSpeed={12}, yawSpeed={13}, specialScript={14}]", name, description, type, quality, iconReferance, value, maxStack, prefabName, maxBoosters, mass, hitPoints, rollSpeed, pitchSpeed, yawSpeed, specialScript);
		}
	}
}
