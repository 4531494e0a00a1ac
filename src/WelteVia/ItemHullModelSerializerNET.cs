/*
 * Serializes an ItemHullModel as the shared ItemModel layer followed by a hull layer with its own
 * version byte V. The hull layer holds prefabName, maxBoosters as one byte, five values written as
 * doubles, and specialScript. The reader creates the model, lets ItemModelSerializerNET fill the
 * base fields, checks the hull version byte, and reads the hull fields in write order, casting
 * each double back with (float). The test round-trips a fully populated hull.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemHullModelSerializerNET
    {
        const byte V = 1;

        public ItemHullModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            ItemHullModel model = (ItemHullModel) instance;
            ItemModelSerializerNET.BitStreamSerializer(stream, model);
            stream.WriteByte(V);
            // prefabName uses SerializerNET's string helper, while specialScript at the end uses
            // BitStream.WriteString. Each must be read back by its matching reader.
            SerializerNET.WriteStringSafe(stream, model.prefabName);
            stream.WriteByte(model.maxBoosters);
            // mass, hitPoints, rollSpeed, pitchSpeed and yawSpeed go out as doubles in this fixed
            // order. The reader's five ReadDouble calls depend on that order.
            stream.WriteDouble(model.mass);
            stream.WriteDouble(model.hitPoints);
            stream.WriteDouble(model.rollSpeed);
            stream.WriteDouble(model.pitchSpeed);
            stream.WriteDouble(model.yawSpeed);
            stream.WriteString(model.specialScript);
        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            ItemHullModel model = new ItemHullModel();
            ItemModelSerializerNET.BitStreamDeserializer(model,stream);
            // This is the second version byte in the stream and belongs to the hull layer. A value
            // other than 1 throws a UnityException after the base fields have already been read
            // into the model.
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(model, stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        static ItemHullModel BitStreamDeserializer1(ItemHullModel model, BitStream stream) {
            model.prefabName = SerializerNET.ReadStringSafe(stream);
            model.maxBoosters = stream.ReadByte();
            model.mass = (float) stream.ReadDouble();
            model.hitPoints = (float) stream.ReadDouble();
            model.rollSpeed = (float) stream.ReadDouble();
            model.pitchSpeed = (float) stream.ReadDouble();
            model.yawSpeed = (float) stream.ReadDouble();
            model.specialScript = stream.ReadString();
			return model;
		}

		/// <summary>
		/// The distinct values 1.5, 2.5 and 3.5 for roll, pitch and yaw make a swapped read order
		/// fail the asserts.
		/// </summary>
		[Test]
		static public void DataTest(){
            ItemHullModel data = new ItemHullModel();
            data.name = "Name";
            data.description = "Description";
            data.type = "Type";
            data.quality = "Quality";
            data.iconReferance = "IconReferance";
            data.value = 100;
            data.name = "Name";
            data.maxStack = 1;
            data.prefabName = "PrefabName";
            data.maxBoosters = 3;
            data.mass = 10f;
            data.hitPoints = 100.0f;
            data.rollSpeed = 1.5f;
            data.pitchSpeed = 2.5f;
            data.yawSpeed = 3.5f;
            data.specialScript = "Test Speacial";

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemHullModel newData = (ItemHullModel)BitStreamDeserializer(afterStream);
			
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.description,data.description);
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.quality,data.quality);
			Assert.AreEqual(newData.iconReferance,data.iconReferance);
			Assert.AreEqual(newData.value,data.value);
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.maxStack,data.maxStack);
			Assert.AreEqual(newData.maxBoosters,data.maxBoosters);
			Assert.AreEqual(newData.mass,data.mass);
			Assert.AreEqual(newData.hitPoints,data.hitPoints);
			Assert.AreEqual(newData.rollSpeed,data.rollSpeed);
			Assert.AreEqual(newData.pitchSpeed,data.pitchSpeed);
			Assert.AreEqual(newData.yawSpeed,data.yawSpeed);
			Assert.AreEqual(newData.specialScript,data.specialScript);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

    }
}
