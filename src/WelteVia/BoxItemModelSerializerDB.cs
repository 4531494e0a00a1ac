/*
 * Writes and reads a BoxItemModel as a version byte followed by type, unlocked and the stack item
 * list, and round-trips one under NUnit. Only version 1 is understood; any other byte throws.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class BoxItemModelSerializerDB
	{
		private const byte V = 1;
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			BoxItemModel i = (BoxItemModel)instance;
			stream.WriteByte(V);
			SerializerDB.WriteStringSafe(stream, i.type);
			stream.WriteBoolean(i.unlocked);
			SerializerDB.WriteObjectsSafe(stream, i.items);
		}

		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			byte version = stream.ReadByte();
			if(version == 1)
			{
				return BitStreamDeserializer1(stream);
			} else throw new UnityException("Unknown version "+version);
		}

		private static BoxItemModel BitStreamDeserializer1(BitStream  stream)
		{
			BoxItemModel b = new BoxItemModel();
			b.type = SerializerDB.ReadStringSafe(stream);
			// Reads the flag with generic Read<bool>, which must consume exactly what WriteBoolean
			// wrote for the following item list to stay aligned.
			b.unlocked = stream.Read<bool>();
			b.items = SerializerDB.ReadObjectsSafe<StackItemModel>(stream);
			return b;
		}

	    [Test]
	    public static void DataTest()
	    {
			var i = new BoxItemModel();
			i.type="Type";
			// items is left unset, so the test does not exercise item list contents.
			i.unlocked = true;

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			BoxItemModel j = (BoxItemModel) BitStreamDeserializer (bitDeStream);
			Assert.AreEqual(j.type, i.type);
			Assert.AreEqual(j.unlocked, i.unlocked);
			Assert.AreEqual(j.items, i.items);

			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
