/*
 * Serializes an ItemBoosterModel as an ItemModel layer followed by a booster layer.
 * ItemModelSerializerNET writes the ItemModel layer with its own version byte, and the booster
 * layer is this class's version byte V plus boosterType. Deserializing creates the model, has
 * ItemModelSerializerNET fill the base fields, then reads the second version byte and boosterType.
 * Only version 1 is accepted at either layer.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemBoosterModelSerializerNET
    {
        const byte V = 1;

        public ItemBoosterModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            ItemBoosterModel model = (ItemBoosterModel) instance;
            ItemModelSerializerNET.BitStreamSerializer(stream, model);
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.boosterType);

        }

        /// <summary>
        /// The stream is read as base version, base fields, booster version, boosterType. A
        /// mismatch at either version byte throws a UnityException.
        /// </summary>
        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            ItemBoosterModel model = new ItemBoosterModel();
            ItemModelSerializerNET.BitStreamDeserializer(model,stream);
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(model, stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        static ItemBoosterModel BitStreamDeserializer1(ItemBoosterModel model, BitStream stream) {
            model.boosterType = SerializerNET.ReadStringSafe(stream);
			return model;
		}

		/// <summary>
		/// Only boosterType is set, so the base-field asserts compare the values a new
		/// ItemBoosterModel starts with.
		/// </summary>
		[Test]
		static public void DataTest(){
            ItemBoosterModel data = new ItemBoosterModel();
            data.boosterType = "BoosterType";

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemBoosterModel newData = (ItemBoosterModel)BitStreamDeserializer(afterStream);
			
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.description,data.description);
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.quality,data.quality);
			Assert.AreEqual(newData.iconReferance,data.iconReferance);
			Assert.AreEqual(newData.value,data.value);
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.maxStack,data.maxStack);
			Assert.AreEqual(newData.boosterType,data.boosterType);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

    }
}
