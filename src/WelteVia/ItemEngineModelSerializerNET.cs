/*
 * Serializes an ItemEngineModel on top of the shared ItemModel layer. ItemModelSerializerNET
 * writes its version byte and the base fields, then this class writes its own version byte V and
 * the engine fields. The reader creates the model, has the base layer filled, checks the second
 * version byte, and reads the engine fields back in write order. Scalar engine values travel as
 * doubles and are cast back with (float) on read. impulsePower and thrust use SerializerNET's
 * float-array helpers, while boostType uses the stream's own string writer.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemEngineModelSerializerNET
    {
        const byte V = 1;

        public ItemEngineModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            ItemEngineModel model = (ItemEngineModel) instance;
            ItemModelSerializerNET.BitStreamSerializer(stream, model);
            stream.WriteByte(V);
            // maxBoosters takes a single byte, so it holds 0 to 255.
            stream.WriteByte(model.maxBoosters);
            stream.WriteDouble(model.mass);
            SerializerNET.WriteFloatsSafe(stream, model.impulsePower);
            SerializerNET.WriteFloatsSafe(stream, model.thrust);
            // Unlike the other strings in these serializers, boostType goes through
            // BitStream.WriteString. It must stay paired with stream.ReadString in
            // BitStreamDeserializer1.
            stream.WriteString(model.boostType);
            stream.WriteDouble(model.boost);
            stream.WriteDouble(model.boostPowerConsumption);
            stream.WriteDouble(model.boostTime);
        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            ItemEngineModel model = new ItemEngineModel();
            ItemModelSerializerNET.BitStreamDeserializer(model,stream);
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(model, stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Each double is narrowed with a (float) cast. A value like 1.5f, widened to a double on
        /// write, comes back as exactly 1.5f, which is why the test's equality asserts hold.
        /// </summary>
        static ItemEngineModel BitStreamDeserializer1(ItemEngineModel model, BitStream stream) {
            model.maxBoosters = stream.ReadByte();
            model.mass = (float) stream.ReadDouble();
            model.impulsePower = SerializerNET.ReadFloatsSafe(stream);
            model.thrust = SerializerNET.ReadFloatsSafe(stream);
            model.boostType = stream.ReadString();
            model.boost = (float) stream.ReadDouble();
            model.boostPowerConsumption = (float) stream.ReadDouble();
            model.boostTime = (float) stream.ReadDouble();
			return model;
		}

		/// <summary>
		/// Sets every base and engine field, with distinct array entries such as 1.1, 1.2 and 1.3
		/// for impulsePower. The asserts therefore catch fields or elements read in the wrong
		/// order.
		/// </summary>
		[Test]
		static public void DataTest(){
            ItemEngineModel data = new ItemEngineModel();
            data.name = "Name";
            data.description = "Description";
            data.type = "Type";
            data.quality = "Quality";
            data.iconReferance = "IconReferance";
            data.value = 100;
            data.name = "Name";
            data.maxStack = 1;
            data.maxBoosters = 3;
            data.mass = 10f;
            data.impulsePower = new float[] { 1.1f, 1.2f, 1.3f };
            data.thrust = new float[] { 2.1f, 2.2f, 2.3f };
            data.boostType = "AfterBurner";
            data.boost = 1.5f;
            data.boostPowerConsumption = 2.5f;
            data.boostTime = 3f;
            

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemEngineModel newData = (ItemEngineModel)BitStreamDeserializer(afterStream);
			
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
			Assert.AreEqual(newData.impulsePower,data.impulsePower);
			Assert.AreEqual(newData.thrust,data.thrust);
			Assert.AreEqual(newData.boostType,data.boostType);
			Assert.AreEqual(newData.boost,data.boost);
			Assert.AreEqual(newData.boostPowerConsumption,data.boostPowerConsumption);
			Assert.AreEqual(newData.boostTime,data.boostTime);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

    }
}
