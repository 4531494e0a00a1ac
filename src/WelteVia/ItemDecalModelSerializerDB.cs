/*
 * Serializes an ItemDecalModel as the ItemModel base fields, then a subclass version byte and
 * prefabName, and reads them back in the same order into a new model; an NUnit test round-trips a
 * sample.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class ItemDecalModelSerializerDB
	{
		private const byte V = 1;
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			ItemDecalModel i = (ItemDecalModel)instance;
			ItemModelSerializerDB.BitStreamSerializer(stream, i);
			stream.WriteByte(V);
			// Adding a field here needs a new version value and a reader branch that reads it
			// after prefabName.
			SerializerDB.WriteStringSafe(stream, i.prefabName);
		}

		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			var model = new ItemDecalModel();
			// The base reader fills the inherited fields in place and must run before the subclass
			// version byte is read.
			ItemModelSerializerDB.BitStreamDeserializer(model, stream);
			byte version = stream.ReadByte();
			if(version == 1)
			{
				return BitStreamDeserializer1(model, stream);
			} else throw new UnityException("Unknown version "+version);
		}

		private static ItemDecalModel BitStreamDeserializer1(ItemDecalModel model, BitStream  stream)
		{
			model.prefabName = SerializerDB.ReadStringSafe(stream);
			return model;
		}

		[Test]
		public static void DataTest()
		{
			var i = new ItemDecalModel();
			i.prefabName="PrefabName";

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			var j = (ItemDecalModel) BitStreamDeserializer (bitDeStream);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.description, i.description);
			Assert.AreEqual(j.type, i.type);
			Assert.AreEqual(j.quality, i.quality);
			Assert.AreEqual(j.iconReferance, i.iconReferance);
			Assert.AreEqual(j.value, i.value);
			Assert.AreEqual(j.name, i.name);
			Assert.AreEqual(j.maxStack, i.maxStack);
			Assert.AreEqual(j.prefabName, i.prefabName);
			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
