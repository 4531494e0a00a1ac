/*
 * Serializes a BoxItemModel to a uLink BitStream as the version byte V, the type string, the
 * unlocked flag and the StackItemModel list, then reads that layout back in the same order. An
 * NUnit test round-trips a sample box. The reader recognises only version 1.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class BoxItemModelSerializerNET
    {
        const byte V = 1;

        public BoxItemModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            BoxItemModel model = (BoxItemModel) instance;
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.type);
            stream.WriteBoolean(model.unlocked);
            SerializerNET.WriteObjectsSafe(stream, model.items);
        }

        /// <summary>
        /// Reads the version byte first; any value but 1 throws a UnityException that names the
        /// value.
        /// </summary>
        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        static BoxItemModel BitStreamDeserializer1(BitStream stream) {
            return new BoxItemModel {
                type = SerializerNET.ReadStringSafe(stream),
                unlocked = stream.ReadBoolean(),
                items = SerializerNET.ReadObjectsSafe<StackItemModel>(stream)
			};
		}

		/// <summary>
		/// items is not assigned before serializing, so the round trip compares the list only in
		/// the state a new BoxItemModel has.
		/// </summary>
		[Test]
		static public void DataTest(){
            BoxItemModel data = new BoxItemModel();
			data.type = "Type";
			data.unlocked = true;

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            BoxItemModel newData = (BoxItemModel)BitStreamDeserializer(afterStream);
			
			Assert.AreEqual(newData.type,data.type);
			Assert.AreEqual(newData.unlocked,data.unlocked);
			Assert.AreEqual(newData.items,data.items);
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

	}
}
