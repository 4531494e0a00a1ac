// Stand-in for the lobby server's game data: the item catalogue, a new account's player model and the
// tournaments on offer.
using System;
using System.Collections.Generic;
using WelteVia;

namespace uLobby
{
	internal static class LobbyCatalogue
	{
		static readonly string[] inventory = { "weapon.Blaster", "weapon.Railgun", "weapon.Laser", "weapon.ScatterGun", "weapon.ChargeCannon", "weapon.RocketPod" };

		internal static readonly TournamentModel[] tournaments =
		{
			new TournamentModel { name = "Spring Cup", description = "Two weeks of open matches; most kills per death wins.", logoPath = "GUI/Tournaments/SpringCup",
				starts = new DateTime(2025, 4, 1), ends = new DateTime(2025, 4, 15), scoringMethod = TournamentModel.ScoringMethod.KillWinRatio,
				minGamesForRank = 5, minDeathsForRank = 3, prizes = 3, prizeHuls = new string[] { "hull.Wasp" } },
			new TournamentModel { name = "Wasp Trophy", description = "Wasp drones only.", logoPath = "GUI/Tournaments/WaspTrophy",
				starts = new DateTime(2025, 5, 1), ends = new DateTime(2025, 5, 31), scoringMethod = TournamentModel.ScoringMethod.KillWinRatio,
				minGamesForRank = 10, minDeathsForRank = 5, prizes = 1, availableHulls = new string[] { "hull.Wasp" }, limitHulls = true },
		};

		/// <summary>
		/// A new account: 1000 credits, the Duzzy bay owned, the Wasp bay for sale at 1000 less 25%,
		/// a second Duzzy bay at 1500, more than the credits, and six weapons in the inventory.
		/// </summary>
		internal static PlayerModel NewPlayer(string email, string handle)
		{
			PlayerModel model = new PlayerModel { handle = handle, email = email, credits = 1000 };
			model.bays = new BayModel[]
			{
				Bay("Duzzy", true, 0, 0, "weapon.Blaster", "weapon.Railgun"),
				Bay("Wasp", false, 1000, 0.25f, "weapon.Laser", "weapon.ChargeCannon"),
				Bay("Duzzy", false, 1500, 0, "weapon.ScatterGun", "weapon.RocketPod"),
			};
			for (int i = 0; i < inventory.Length; i++)
				model.items[0, i] = new StackItemModel { itemName = inventory[i], qty = 1 };
			return model;
		}

		static BayModel Bay(string hull, bool owned, int price, float discount, string left, string right)
		{
			return new BayModel { name = hull, hull = "hull." + hull, engine = "engine.Ion", shield = "shield.Basic", reactor = "reactor.Fusion",
				weapons = new string[] { left, right }, owned = owned, price = price, discount = discount };
		}

		/// <summary>
		/// The catalogue item for a key, or null when there is none.
		/// </summary>
		internal static ItemModel Item(string key)
		{
			switch (key)
			{
			case "hull.Duzzy":
				return new ItemHullModel { name = "Duzzy", type = "Hull", description = "Sturdy all-round drone.", value = 500, maxStack = 1,
					prefabName = "Duzzy", maxBoosters = 2, mass = 10, hitPoints = 100, rollSpeed = 1, pitchSpeed = 1, yawSpeed = 1, specialScript = "MissileSpecial" };
			case "hull.Wasp":
				return new ItemHullModel { name = "Wasp", type = "Hull", description = "Light, fast drone that can cloak.", value = 1000, maxStack = 1,
					prefabName = "Wasp", maxBoosters = 2, mass = 7, hitPoints = 80, rollSpeed = 1.3f, pitchSpeed = 1.2f, yawSpeed = 1.2f, specialScript = "CloakSpecial" };
			case "engine.Ion":
				return new ItemEngineModel { name = "Ion Engine", type = "Engine", value = 200, maxStack = 1, mass = 2,
					impulsePower = new float[] { 0, 20 }, thrust = new float[] { -20, 0, 40 }, boostType = "Afterburner", boost = 2, boostPowerConsumption = 10, boostTime = 3 };
			case "shield.Basic":
				return new ItemShieldModel { name = "Basic Shield", type = "Shield", value = 200, maxStack = 1, mass = 1, capacity = 50, charge = 5, fullChargePowerCost = 2, delay = 3 };
			case "reactor.Fusion":
				return new ItemReactorModel { name = "Fusion Reactor", type = "Reactor", value = 200, maxStack = 1, mass = 2, capacity = 100, powerGeneration = new float[] { 10, 5 } };
			case "weapon.Blaster":
				return Weapon("Blaster", ItemWeaponModel.WeaponType.Regular, 10, 4);
			case "weapon.Railgun":
				return Weapon("Railgun", ItemWeaponModel.WeaponType.Instant, 25, 1);
			case "weapon.Laser":
				return Weapon("Laser", ItemWeaponModel.WeaponType.Beam, 15, 10);
			case "weapon.ScatterGun":
				ItemWeaponModel scatter = Weapon("Scatter Gun", ItemWeaponModel.WeaponType.Scatter, 4, 2);
				scatter.projectilesPerShort = 6;
				return scatter;
			case "weapon.ChargeCannon":
				ItemWeaponModel cannon = Weapon("Charge Cannon", ItemWeaponModel.WeaponType.Charge, 40, 1);
				cannon.maxCharge = 2;
				return cannon;
			case "weapon.RocketPod":
				return Weapon("Rocket Pod", ItemWeaponModel.WeaponType.Regular, 30, 1);
			}
			return null;
		}

		static ItemWeaponModel Weapon(string name, ItemWeaponModel.WeaponType weaponType, float damage, float fireRate)
		{
			string prefab = name.Replace(" ", string.Empty);
			return new ItemWeaponModel { name = name, type = "Weapon", value = 100, maxStack = 1, prefabName = prefab, weaponType = weaponType,
				projectilePrefabName = prefab + "Shot", flarePrefabName = prefab + "Flare", hitPrefabPrefabName = prefab + "Hit",
				powerConsumption = 1, damage = damage, accuracy = 1, fireRate = fireRate, velocity = 200, projectilesPerShort = 1, clipSize = 20, clipReloadTime = 2 };
		}
	}
}
