/*
 * Serializes an ItemAccountConsumable by first writing the shared ItemModel fields through
 * ItemModelSerializerDB, then its own version byte and consumableType. Reading mirrors this: a new
 * model is filled by the base reader, after which the next byte read is this class's version, then
 * the subclass field follows. The base part and the subclass part thus carry separate versions.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class ItemAccountConsumableSerializerDB
	{
		private const byte V = 1;
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			ItemAccountConsumable i = (ItemAccountConsumable)instance;
			// Base fields must precede the version byte; swapping these two calls would
			// desynchronize the reader.
			ItemModelSerializerDB.BitStreamSerializer(stream, i);
			stream.WriteByte(V);
			SerializerDB.WriteStringSafe(stream, i.consumableType);
		}
		
		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			var model = new ItemAccountConsumable();
			ItemModelSerializerDB.BitStreamDeserializer(model, stream);
			byte version = stream.ReadByte();
			if(version == 1)
			{
				return BitStreamDeserializer1(model, stream);
			} else throw new UnityException("Unknown version "+version);
		}

		private static ItemAccountConsumable BitStreamDeserializer1(ItemAccountConsumable model, BitStream  stream)
		{
			model.consumableType = SerializerDB.ReadStringSafe(stream);
			return model;
		}

		[Test]
		public static void DataTest()
		{
			var i = new ItemAccountConsumable();
			i.name="Name";
			i.description="Description";
			i.type="Type";
			i.quality="Quality";
			i.iconReferance="IconReferance";
			i.value=100;
			i.name="Name";
			i.maxStack=1;
			i.consumableType = "ConsumableType";

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			// The deserializer takes no model; it creates its own and returns it as object.
			var j = (ItemAccountConsumable) BitStreamDeserializer (bitDeStream);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.description, i.description);
			Assert.AreEqual(j.type, i.type);
			Assert.AreEqual(j.quality, i.quality);
			Assert.AreEqual(j.iconReferance, i.iconReferance);
			Assert.AreEqual(j.value, i.value);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.maxStack, i.maxStack);
			Assert.AreEqual(j.consumableType, i.consumableType);
			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
