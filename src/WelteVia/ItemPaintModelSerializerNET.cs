/*
 * Serializes an ItemPaintModel as the shared ItemModel layer, written by ItemModelSerializerNET
 * with its own version byte, followed by this class's version byte V and prefabName. The reader
 * creates the model, fills the base fields through ItemModelSerializerNET, then checks the second
 * version byte and reads prefabName. Only version 1 is accepted at either layer.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemPaintModelSerializerNET
    {
        const byte V = 1;

        public ItemPaintModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            ItemPaintModel model = (ItemPaintModel) instance;
            ItemModelSerializerNET.BitStreamSerializer(stream, model);
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.prefabName);
        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            ItemPaintModel model = new ItemPaintModel();
            // This must run before this layer's version byte is read, because the base version
            // byte and base fields sit ahead of it in the stream.
            ItemModelSerializerNET.BitStreamDeserializer(model,stream);
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(model, stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        static ItemPaintModel BitStreamDeserializer1(ItemPaintModel model, BitStream stream) {
            model.prefabName = SerializerNET.ReadStringSafe(stream);
			return model;
		}

		/// <summary>
		/// Only prefabName is set, so the base-field asserts compare the values a new
		/// ItemPaintModel starts with.
		/// </summary>
		[Test]
		static public void DataTest(){
            ItemPaintModel data = new ItemPaintModel();
            data.prefabName = "PrefabName";

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemPaintModel newData = (ItemPaintModel)BitStreamDeserializer(afterStream);
			
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.description,data.description);
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.quality,data.quality);
			Assert.AreEqual(newData.iconReferance,data.iconReferance);
			Assert.AreEqual(newData.value,data.value);
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.maxStack,data.maxStack);
			Assert.AreEqual(newData.prefabName,data.prefabName);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

    }
}
