/*
 * Writes and reads the fields shared by the item types: a version byte V, then name, description,
 * type, quality and iconReferance as strings, value as a 32-bit integer and maxStack as one byte.
 * Unlike the per-item serializers, it fills a model the caller passes in instead of returning one.
 * This lets a subclass serializer create its own model type, run this first, and then read its own
 * layer from the same stream. The test round-trips a plain ItemModel.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemModelSerializerNET
    {
        const byte V = 1;

        public ItemModelSerializerNET()
        {
        }

        /// <summary>
        /// Takes an ItemModel directly rather than object. The subclass serializers call it with
        /// their own model before writing their own version byte.
        /// </summary>
        public static void BitStreamSerializer(BitStream stream, ItemModel model) 
        {
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.name);
            SerializerNET.WriteStringSafe(stream, model.description);
            SerializerNET.WriteStringSafe(stream, model.type);
            SerializerNET.WriteStringSafe(stream, model.quality);
            SerializerNET.WriteStringSafe(stream, model.iconReferance);
            stream.WriteInt32(model.value);
            stream.WriteByte(model.maxStack);
        }

        /// <summary>
        /// Leaves the stream positioned right after maxStack, where a caller's own version byte
        /// comes next. An unknown version throws a UnityException before any field is assigned.
        /// </summary>
        public static void BitStreamDeserializer(ItemModel model, BitStream stream) 
        {
            byte v = stream.ReadByte();
            if (v == 1)
            {
                BitStreamDeserializer1(model, stream);
            }
            else
            {
                throw new UnityException("Unknown version " + v);
            }
        }

        static void BitStreamDeserializer1(ItemModel model, BitStream stream) {
            model.name = SerializerNET.ReadStringSafe(stream);
            model.description = SerializerNET.ReadStringSafe(stream);
            model.type = SerializerNET.ReadStringSafe(stream);
            model.quality = SerializerNET.ReadStringSafe(stream);
            model.iconReferance = SerializerNET.ReadStringSafe(stream);
            model.value = stream.ReadInt32();
            model.maxStack = stream.ReadByte();
		}

		[Test]
		static public void DataTest(){
            ItemModel data = new ItemModel();
            data.name = "Name";
            data.description = "Description";
            data.type = "Type";
            data.quality = "Quality";
            data.iconReferance = "IconReferance";
            data.value = 100;
            data.name = "Name";
            data.maxStack = 1;

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemModel newData = new ItemModel();
			BitStreamDeserializer(newData, afterStream);
			
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.description,data.description);
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.quality,data.quality);
			Assert.AreEqual(newData.iconReferance,data.iconReferance);
			Assert.AreEqual(newData.value,data.value);
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.maxStack,data.maxStack);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}
	}
}
