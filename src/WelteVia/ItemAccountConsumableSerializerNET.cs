/*
 * Serializes an ItemAccountConsumable as two versioned layers. ItemModelSerializerNET writes the
 * shared item fields behind their own version byte, and then this class writes its version byte V
 * and consumableType. The reader mirrors that order: it creates the model, lets
 * ItemModelSerializerNET fill the base fields, then checks its own version byte before reading
 * consumableType. The test round-trips a model with both base and consumable fields set.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class ItemAccountConsumableSerializerNET
    {
        const byte V = 1;

        public ItemAccountConsumableSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            ItemAccountConsumable model = (ItemAccountConsumable) instance;
            // The base layer has to come before this layer's version byte, because the reader
            // consumes the base layer first.
            ItemModelSerializerNET.BitStreamSerializer(stream, model);
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.consumableType);

        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            ItemAccountConsumable model = new ItemAccountConsumable();
            ItemModelSerializerNET.BitStreamDeserializer(model,stream);
            // This is the second version byte in the stream; the ItemModel layer consumed the
            // first, so the two layers can change version independently.
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(model, stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Fills the model it is passed instead of creating one, so the base fields already read
        /// are kept.
        /// </summary>
        static ItemAccountConsumable BitStreamDeserializer1(ItemAccountConsumable model, BitStream stream) {
            model.consumableType = SerializerNET.ReadStringSafe(stream);
			return model;
		}

		[Test]
		static public void DataTest(){
            ItemAccountConsumable data = new ItemAccountConsumable();
            data.name = "Name";
            data.description = "Description";
            data.type = "Type";
            data.quality = "Quality";
            data.iconReferance = "IconReferance";
            data.value = 100;
            data.name = "Name";
            data.maxStack = 1;
            data.consumableType = "ConsumableType";

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            ItemAccountConsumable newData = (ItemAccountConsumable)BitStreamDeserializer(afterStream);
			
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.description,data.description);
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.quality,data.quality);
			Assert.AreEqual(newData.iconReferance,data.iconReferance);
			Assert.AreEqual(newData.value,data.value);
			Assert.AreEqual(newData.name,data.name);
			Assert.AreEqual(newData.maxStack,data.maxStack);
			Assert.AreEqual(newData.consumableType,data.consumableType);
            
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

    }
}
