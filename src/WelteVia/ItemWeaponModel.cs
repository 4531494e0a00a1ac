namespace WelteVia
{
	/// <summary>
	/// Weapon item; which of the firing fields matter depends on weaponType.
	/// </summary>
	public class ItemWeaponModel : ItemModel
	{
		public string prefabName;
		public byte maxBoosters;
		public WeaponType weaponType;
		public string projectilePrefabName;
		public string flarePrefabName;
		public string hitPrefabPrefabName;

		public float powerConsumption; //How much the weapon uses while being charged or fireds

		public float damage;
		public float accuracy;  //spread of the shot
		public float fireRate; //How many shots per seconds
		public float velocity; //How fast the projectile travels
		/// <summary>
		/// Count of projectiles per shot; only meaningful for Scatter weapons.
		/// </summary>
		public int projectilesPerShort;  //If a scatter weapon, how many bullets it fires

		/// <summary>
		/// Charge duration; only meaningful for Charge weapons.
		/// </summary>
		public float maxCharge; //How long to charge the weapon for.
		public int clipSize; 
		public float clipReloadTime;
		
		/// <summary>
		/// Stored by the game database as its underlying value, so reordering or inserting members
		/// changes what saved weapons mean.
		/// </summary>
		public enum WeaponType
		{
			Regular,Instant,Beam,Scatter,Charge
		}
		
		public ItemWeaponModel()
		{
		}
		
		public override string ToString ()
		{
			// The label "effeciency" prints powerConsumption; renaming the label changes log
			// output, not data.
			return string.Format ("[ItemWeaponModel:  name={0}, description={1}, type={2}, quality={3}, iconReferance={4}, value={5}, maxStack={6}, prefabName={7}, flarePrefabName={8}, hitPrefabPrefabName={9}, maxBoosters={10}, weaponType={11}, projectilePrefabName={12}, effeciency={13}, damage={14}, accuracy={15}, fireRate={16}, velocity={17}, maxCharge={18}, clipSize={19}, clipReloadTime={20}, projectilesPerShort={21}]", name, description, type, quality, iconReferance, value, maxStack, prefabName, flarePrefabName, hitPrefabPrefabName, maxBoosters, weaponType, projectilePrefabName, powerConsumption, damage, accuracy, fireRate, velocity, maxCharge, clipSize, clipReloadTime, projectilesPerShort);
		}
	}
}
