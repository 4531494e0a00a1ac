/*
 * Writes and reads a BayModel to and from a uGameDB BitStream with a leading version byte, and
 * checks the round trip under NUnit. The serializer always writes the version 2 layout: the
 * version-1 fields (weapons, boosters, engine, shield, reactor, hull, paint, decals) followed by
 * owned, name, price and discount. The deserializer reads the byte and dispatches; version 2
 * reuses the version-1 reader for the shared prefix and then reads the four trailing fields, so
 * field order in the writer and both readers must stay in step.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class BayModelSerializerDB
	{
		/// <summary>
		/// Version tag written first; raising it needs a matching branch in BitStreamDeserializer
		/// and a reader that consumes the new layout.
		/// </summary>
		private const byte V = 2;
		
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			var i = (BayModel)instance;
			stream.WriteByte(V);
			SerializerDB.WriteStringsSafe(stream, i.weapons);
			SerializerDB.WriteStrings2Safe(stream, i.weaponBoosters);
			SerializerDB.WriteStringSafe(stream, i.engine);
			SerializerDB.WriteStringsSafe(stream, i.engineBoosters);
			SerializerDB.WriteStringSafe(stream, i.shield);
			SerializerDB.WriteStringsSafe(stream, i.shieldBoosters);
			SerializerDB.WriteStringSafe(stream, i.reactor);
			SerializerDB.WriteStringsSafe(stream, i.reactorBoosters);
			SerializerDB.WriteStringSafe(stream, i.hull);
			SerializerDB.WriteStringsSafe(stream, i.hullBoosters);
			SerializerDB.WriteStringsSafe(stream, i.paint);
			SerializerDB.WriteObjectsSafe(stream, i.decals);
			stream.WriteBoolean (i.owned);
			SerializerDB.WriteStringSafe(stream, i.name);
			stream.WriteInt32 (i.price);
			// Discount is a float widened to double on the wire and narrowed back on read, so 0.5f
			// comes back as 0.5f.
			stream.WriteDouble ((double)i.discount);
		}
		
		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			byte version = stream.ReadByte();
			// Any byte other than 1 or 2 throws, so a stream with an unknown layout is rejected
			// rather than misread.
			if(version == 1)
			{
				return BitStreamDeserializer1(stream);
			} else if(version == 2)
			{
				return BitStreamDeserializer2(stream);
			} else throw new UnityException("Unknown version "+version);
		}
		
		/// <summary>
		/// Version-1 layout; a version-1 stream leaves owned, name, price and discount unassigned
		/// by this reader.
		/// </summary>
		private static BayModel BitStreamDeserializer1(BitStream  stream)
		{
			var bay = new BayModel();
			bay.weapons = SerializerDB.ReadStringsSafe(stream);
			bay.weaponBoosters = SerializerDB.ReadStrings2Safe(stream);
			bay.engine = SerializerDB.ReadStringSafe(stream);
			bay.engineBoosters = SerializerDB.ReadStringsSafe(stream);
			bay.shield = SerializerDB.ReadStringSafe(stream);
			bay.shieldBoosters = SerializerDB.ReadStringsSafe(stream);
			bay.reactor = SerializerDB.ReadStringSafe(stream);
			bay.reactorBoosters = SerializerDB.ReadStringsSafe(stream);
			bay.hull = SerializerDB.ReadStringSafe(stream);
			bay.hullBoosters = SerializerDB.ReadStringsSafe(stream);
			bay.paint = SerializerDB.ReadStringsSafe(stream);
			bay.decals = SerializerDB.ReadObjectsSafe<DecalPlacementModel>(stream);
			return bay;
		}
		
		private static BayModel BitStreamDeserializer2(BitStream  stream)
		{
			var bay = BitStreamDeserializer1(stream);
			bay.owned = stream.ReadBoolean ();
			bay.name = SerializerDB.ReadStringSafe(stream);
			bay.price = stream.ReadInt32 ();
			bay.discount = (float) stream.ReadDouble ();
			return bay;
		}

	    [Test]
	    public static void DataTest()
	    {
			var i = new BayModel();
			i.weapons = new string[]{"Weapon1","Weapon2"};
			i.weaponBoosters = new string[2,1]{{"Weapon1Booster"},{"Weapon2Booster"}};
			i.engine="Engine";
			i.engineBoosters = new string[]{"EngineBooster1","EngineBooster2"};
			i.shield="Shield";
			i.shieldBoosters = new string[]{"ShieldBooster1","ShieldBooster2"};
			i.reactor="Reactor";
			i.reactorBoosters = new string[]{"ReactorBooster1","ReactorBooster2"};
			i.hull="Hull";
			i.hullBoosters = new string[]{"HullBooster1","HullBooster2"};
			i.paint = new string[]{"Paint1","Paint2"};
			i.owned = true;
			i.name = "Name";
			i.price = 100;
			i.discount = 0.5f;

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			// Reads back from the written buffer, so the assertions check that writer and reader
			// consume the same byte sequence.
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			BayModel j = (BayModel) BitStreamDeserializer (bitDeStream);
			Assert.AreEqual(j.weapons, i.weapons);
			Assert.AreEqual(j.weaponBoosters, i.weaponBoosters);
			Assert.AreEqual(j.engine, i.engine);
			Assert.AreEqual(j.engineBoosters, i.engineBoosters);
			Assert.AreEqual(j.shield, i.shield);
			Assert.AreEqual(j.shieldBoosters, i.shieldBoosters);
			Assert.AreEqual(j.reactor, i.reactor);
			Assert.AreEqual(j.reactorBoosters, i.reactorBoosters);
			Assert.AreEqual(j.hull, i.hull);
			Assert.AreEqual(j.hullBoosters, i.hullBoosters);
			Assert.AreEqual(j.paint, i.paint);
			Assert.AreEqual(j.decals, i.decals);
			Assert.AreEqual(j.owned, i.owned);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.price, i.price);
			Assert.AreEqual(j.discount, i.discount);


			// The final ToString comparison covers fields the individual assertions might miss.
			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
