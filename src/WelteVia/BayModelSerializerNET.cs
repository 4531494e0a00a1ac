/*
 * Converts a BayModel to and from a uLink BitStream and round-trips a sample bay as an NUnit test.
 * The serializer always writes the version byte V and then the bay's fields in a fixed order. The
 * deserializer reads that byte first and picks a reader for version 1 or 2. Version 2 is the
 * version-1 field list plus four trailing fields, so BitStreamDeserializer2 reuses
 * BitStreamDeserializer1 and then reads the extras. Strings, string arrays and the decal list go
 * through SerializerNET helpers, and the write order must match the read order exactly.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class BayModelSerializerNET
    {
        /// <summary>
        /// Version stamped as the first byte of every serialized bay; it must be a value the
        /// deserializer's switch accepts, which is 1 or 2.
        /// </summary>
        const byte V = 2;

        public BayModelSerializerNET()
        {
        }

        /// <summary>
        /// Writes the fields in exactly the order BitStreamDeserializer1 and then
        /// BitStreamDeserializer2 read them; the args parameter is not read. A field added here
        /// needs a matching read at the same position, otherwise every later read is shifted.
        /// </summary>
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            BayModel model = (BayModel) instance;
            stream.WriteByte(V);
            SerializerNET.WriteStringsSafe(stream, model.weapons);
            // weaponBoosters is a two-dimensional string array, hence the separate
            // WriteStrings2Safe helper.
            SerializerNET.WriteStrings2Safe(stream, model.weaponBoosters);
            SerializerNET.WriteStringSafe(stream, model.engine);
            SerializerNET.WriteStringsSafe(stream, model.engineBoosters);
            SerializerNET.WriteStringSafe(stream, model.shield);
            SerializerNET.WriteStringsSafe(stream, model.shieldBoosters);
            SerializerNET.WriteStringSafe(stream, model.reactor);
            SerializerNET.WriteStringsSafe(stream, model.reactorBoosters);
            SerializerNET.WriteStringSafe(stream, model.hull);
            SerializerNET.WriteStringsSafe(stream, model.hullBoosters);
            SerializerNET.WriteStringsSafe(stream, model.paint);
            SerializerNET.WriteObjectsSafe(stream, model.decals);
            // Only version-2 streams carry the four fields from here on.
            stream.WriteBoolean(model.owned);
            SerializerNET.WriteStringSafe (stream, model.name);
            stream.WriteInt32 (model.price);
            // discount goes out as a double and is read back through a (float) cast.
            stream.WriteDouble (model.discount);
        }

        /// <summary>
        /// Dispatches on the leading version byte. A 1 reads only the original twelve fields, and a
        /// 2 also reads owned, name, price and discount. Any other value, e.g. 3, throws
        /// UnityException "Unknown version 3" after consuming just that byte.
        /// </summary>
        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(stream);
            }
            else if (v == 2)
            {
                return BitStreamDeserializer2(stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Reads the version-1 layout. owned, name, price and discount keep whatever the new
        /// BayModel starts with, because a version-1 stream carries none of them.
        /// </summary>
        static BayModel BitStreamDeserializer1(BitStream stream) {
            return new BayModel {
                weapons = SerializerNET.ReadStringsSafe(stream),
                weaponBoosters = SerializerNET.ReadStrings2Safe(stream),
                engine = SerializerNET.ReadStringSafe(stream),
                engineBoosters = SerializerNET.ReadStringsSafe(stream),
                shield = SerializerNET.ReadStringSafe(stream),
                shieldBoosters = SerializerNET.ReadStringsSafe(stream),
                reactor = SerializerNET.ReadStringSafe(stream),
                reactorBoosters = SerializerNET.ReadStringsSafe(stream),
                hull = SerializerNET.ReadStringSafe(stream),
                hullBoosters = SerializerNET.ReadStringsSafe(stream),
                paint = SerializerNET.ReadStringsSafe(stream),
                decals = SerializerNET.ReadObjectsSafe<DecalPlacementModel>(stream),
			};
		}

        /// <summary>
        /// Builds on the version-1 reader because version 2 only appends fields. The four extra
        /// reads must follow it in the order the serializer writes them.
        /// </summary>
        static BayModel BitStreamDeserializer2(BitStream stream) 
        {
			BayModel model = BitStreamDeserializer1(stream);
			model.owned = stream.ReadBoolean();
			model.name = SerializerNET.ReadStringSafe (stream);
			model.price = stream.ReadInt32 ();
			model.discount = (float)stream.ReadDouble ();
			return model;
		}

		/// <summary>
		/// Round-trips a filled bay through a second stream built over the written buffer, then
		/// checks each field and finally the ToString text. decals is not assigned, so the decal
		/// list is compared only in the state a new BayModel has.
		/// </summary>
		[Test]
		static public void DataTest(){
			BayModel data = new BayModel();
			data.weapons = new string[]{"Weapon1","Weapon2"};
			data.weaponBoosters = new string[,]{{"Weapon1Booster"},{"Weapon2Booster"}};
			data.engine = "Engine";
			data.engineBoosters = new string[]{"EngineBooster1","EngineBooster2"};
			data.shield = "Shield";
			data.shieldBoosters = new string[]{"ShielNETooster1","ShielNETooster2"};
			data.reactor = "Reactor";
			data.reactorBoosters = new string[]{"ReactorBooster1","ReactorBooster2"};
			data.hull = "Hull";
			data.hullBoosters = new string[]{"HullBooster1","HullBooster2"};
			data.paint = new string[]{"Paint1","Paint2"};
			data.owned = true;
			data.name = "Name";
			data.price = 100;
			data.discount = 0.5f;

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
			BayModel newData = (BayModel)BitStreamDeserializer(afterStream);
			
			// NUnit's AreEqual compares arrays element by element, including the two-dimensional
			// weaponBoosters, so these checks cover the contents and not just the references.
			Assert.AreEqual(newData.weapons,data.weapons);
			Assert.AreEqual(newData.weaponBoosters,data.weaponBoosters);
			Assert.AreEqual(newData.engine,data.engine);
			Assert.AreEqual(newData.engineBoosters,data.engineBoosters);
			Assert.AreEqual(newData.shield,data.shield);
			Assert.AreEqual(newData.shieldBoosters,data.shieldBoosters);
			Assert.AreEqual(newData.reactor,data.reactor);
			Assert.AreEqual(newData.reactorBoosters,data.reactorBoosters);
			Assert.AreEqual(newData.hull,data.hull);
			Assert.AreEqual(newData.hullBoosters,data.hullBoosters);
			Assert.AreEqual(newData.paint,data.paint);
			Assert.AreEqual(newData.decals,data.decals);
			Assert.AreEqual(newData.owned,data.owned);
            Assert.AreEqual(newData.name, data.name);
            Assert.AreEqual(newData.price, data.price);
            Assert.AreEqual(newData.discount, data.discount);
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

	}
}
