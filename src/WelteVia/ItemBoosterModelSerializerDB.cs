/*
 * Serializes an ItemBoosterModel as the ItemModel base fields, written by ItemModelSerializerDB,
 * followed by its own version byte and boosterType; reading runs in the same order into a fresh
 * model. The base and subclass parts are versioned independently, so each can change layout on its
 * own.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class ItemBoosterModelSerializerDB
	{
		private const byte V = 1;
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			ItemBoosterModel i = (ItemBoosterModel)instance;
			ItemModelSerializerDB.BitStreamSerializer(stream, i);
			stream.WriteByte(V);
			SerializerDB.WriteStringSafe(stream, i.boosterType);
		}

		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			var model = new ItemBoosterModel();
			ItemModelSerializerDB.BitStreamDeserializer(model, stream);
			// This byte is the subclass version, read after the base reader has consumed the base
			// fields; only 1 is accepted.
			byte version = stream.ReadByte();
			if(version == 1)
			{
				return BitStreamDeserializer1(model, stream);
			} else throw new UnityException("Unknown version "+version);
		}

		private static ItemBoosterModel BitStreamDeserializer1(ItemBoosterModel model, BitStream  stream)
		{
			model.boosterType = SerializerDB.ReadStringSafe(stream);
			return model;
		}

		[Test]
		public static void DataTest()
		{
			var i = new ItemBoosterModel();
			// Only boosterType is set, so base field assertions compare whatever defaults
			// ItemBoosterModel starts with.
			i.boosterType="BoosterType";

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			var j = (ItemBoosterModel) BitStreamDeserializer (bitDeStream);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.description, i.description);
			Assert.AreEqual(j.type, i.type);
			Assert.AreEqual(j.quality, i.quality);
			Assert.AreEqual(j.iconReferance, i.iconReferance);
			Assert.AreEqual(j.value, i.value);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.maxStack, i.maxStack);
			Assert.AreEqual(j.boosterType, i.boosterType);
			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
