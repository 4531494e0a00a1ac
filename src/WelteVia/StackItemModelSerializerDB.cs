/*
 * Converts StackItemModel to and from a BitStream as a version byte followed by the item name and
 * quantity; DataTest round-trips one instance to check both fields.
 */
using System;
using uGameDB;
using NUnit.Framework;

namespace WelteVia {
	[TestFixture]
	public class StackItemModelSerializerDB {
		private const byte V = 1;

		public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
				StackItemModel data = (StackItemModel) instance;
				stream.WriteByte(V); //v1
		
				// itemName is written with plain WriteString and no presence flag, and the reader
				// takes it back with Read<String> at the same position.
				stream.WriteString(data.itemName); //v1
				stream.WriteInt32(data.qty); //v1
		}

		public static object BitStreamDeserializer(BitStream stream, params object[] args) {
				byte v = stream.ReadByte();
				
				// Only version 1 exists. Any other leading byte throws instead of misreading the
				// fields that follow.
				if (v == 1) return BitStreamDeserializer1(stream); //v1
				
				throw new UnityEngine.UnityException("Unknown version " + v);
		}

		private static StackItemModel BitStreamDeserializer1(BitStream stream) {
			StackItemModel model = new StackItemModel(){
				itemName = stream.Read<System.String>() , //v1
				qty = stream.Read<System.Int32>() , //v1
			};
			return model;
		}
		
		
		[Test]
		public static void DataTest() {
			StackItemModel data = new StackItemModel();
			data.itemName = "ItemName";
			data.qty = 5;

			BitStream stream = new BitStream(true);
			BitStreamSerializer(stream, data);

			BitStream reader = new BitStream(stream._data, true);
			StackItemModel copy = (StackItemModel) BitStreamDeserializer(reader);

			Assert.AreEqual(copy.itemName, data.itemName);
			Assert.AreEqual(copy.qty, data.qty);
			Assert.AreEqual(copy.ToString(), data.ToString());
		}
	}
}
