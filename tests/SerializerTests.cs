/*
 * Round-trips player and item models through both codecs, uLink's and uGameDB's, which SetUp
 * registers again before each test. Player builds a model with nested content: a stack item in a
 * two-dimensional grid, a box of items, and bays holding decals, plus a null bay between two
 * others. Each test writes to one BitStream, reads back from a new stream over the written bytes,
 * and compares ToString along with a few fields, null entries among them.
 */
using NUnit.Framework;
using UnityEngine;
using WelteVia;

/// <summary>
/// Round trips the first commit's fixtures leave out: models holding other models, through the codecs
/// that InitSerializer registers, as the lobby and RPCs send them.
/// </summary>
[TestFixture]
public class SerializerTests
{
	[SetUp]
	public void Init()
	{
		SerializerNET.InitSerializer();
		SerializerDB.InitSerializer();
	}

	static PlayerModel Player()
	{
		PlayerModel model = new PlayerModel();
		model.handle = "pilot";
		// Only cell [0, 3] is filled, so cell [0, 0] must come back as null.
		model.items[0, 3] = new StackItemModel { itemName = "weapon.Laser", qty = 2 };
		model.itemBoxes = new BoxItemModel[] { new BoxItemModel { type = "crate", unlocked = true,
			items = new StackItemModel[] { new StackItemModel { itemName = "paint.Red", qty = 1 } } } };
		BayModel bay = new BayModel { weapons = new string[] { "weapon.Laser", "weapon.Cannon" },
			weaponBoosters = new string[2, 0], hull = "hull.Wasp", owned = true, name = "Bay 1", price = 500, discount = 0.25f };
		bay.decals = new DecalPlacementModel[] { new DecalPlacementModel { decal = "decal.Star", position = new Vector3(1, 2, 3) } };
		// The null middle bay checks that a missing element stays null after the round trip.
		model.bays = new BayModel[] { bay, null, new BayModel { hull = "hull.Moth", price = 900 } };
		return model;
	}

	[Test]
	public void PlayerModelWithBaysAndItemsCrossesULink()
	{
		PlayerModel model = Player();
		uLink.BitStream writer = new uLink.BitStream(true);
		writer.WriteObject(model);
		// A new stream over the writer's bytes, so the model is read only from what was written.
		PlayerModel copy = new uLink.BitStream(writer._data, true).Read<PlayerModel>();

		Assert.AreEqual(model.ToString(), copy.ToString());
		Assert.AreEqual("weapon.Laser", copy.items[0, 3].itemName);
		Assert.AreEqual(2, copy.items[0, 3].qty);
		Assert.IsNull(copy.items[0, 0]);
		Assert.IsNull(copy.bays[1]);
		Assert.AreEqual(new Vector3(1, 2, 3), copy.bays[0].decals[0].position);
	}

	[Test]
	public void PlayerModelWithBaysAndItemsCrossesGameDB()
	{
		PlayerModel model = Player();
		uGameDB.BitStream writer = new uGameDB.BitStream(true);
		writer.WriteObject(model);
		PlayerModel copy = new uGameDB.BitStream(writer._data, true).Read<PlayerModel>();

		Assert.AreEqual(model.ToString(), copy.ToString());
		Assert.AreEqual("weapon.Laser", copy.items[0, 3].itemName);
	}

	[Test]
	public void ItemBytesKeepTheSubclass()
	{
		ItemHullModel hull = new ItemHullModel { name = "Wasp", prefabName = "Wasp", hitPoints = 150, rollSpeed = 2, specialScript = "CloakSpecial" };
		// The bytes must come back as an ItemHullModel, not just a plain ItemModel.
		ItemModel net = SerializerNET.DeserializerItemModel(SerializerNET.SerializerItemModel(hull));
		ItemModel db = SerializerDB.DeserializerItemModel(SerializerDB.SerializerItemModel(hull));

		Assert.IsInstanceOf<ItemHullModel>(net);
		Assert.IsInstanceOf<ItemHullModel>(db);
		Assert.AreEqual(hull.ToString(), net.ToString());
		Assert.AreEqual(hull.ToString(), db.ToString());
	}

	[Test]
	public void ItemBytesOfAnotherModelAreRefused()
	{
		uLink.BitStream writer = new uLink.BitStream(true);
		// Writes bytes that hold a BayModel, then expects the item reader to refuse them with a
		// UnityException.
		SerializerNET.WriteUnknownSafe(writer, new BayModel());

		Assert.Throws<UnityException>(() => SerializerNET.DeserializerItemModel(writer._data));
	}
}
