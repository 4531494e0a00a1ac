/*
 * Writes and reads a DecalPlacementModel (decal name, then position, rotation and scale vectors)
 * behind a version byte, and round-trips a sample under NUnit. The reader builds the object with
 * an initializer whose assignments run in source order, matching the order written.
 */
using uGameDB;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
	[TestFixture]
	public class DecalPlacementModelSerializerDB
	{
		private const byte V = 1;
		public static void BitStreamSerializer(BitStream  stream, object instance, params object[] args)
		{
			var i = (DecalPlacementModel) instance;
			stream.WriteByte(V);
			SerializerDB.WriteStringSafe(stream, i.decal);
			stream.WriteVector3(i.position);
			stream.WriteVector3(i.rotation);
			stream.WriteVector3(i.scale);
		}

		public static object BitStreamDeserializer(BitStream  stream, params object[] args)
		{
			// Only version 1 exists; any other leading byte throws a UnityException naming it.
			byte version = stream.ReadByte();
			if(version == 1)
			{
				return BitStreamDeserializer1(stream);
			} else throw new UnityException("Unknown version "+version);
		}

		private static DecalPlacementModel BitStreamDeserializer1(BitStream  stream)
		{
			return new DecalPlacementModel ()
			{
				decal = SerializerDB.ReadStringSafe(stream),
				position = stream.Read<Vector3>(),
				rotation = stream.Read<Vector3>(),
				scale = stream.Read<Vector3>()
			};
		}
		
		[Test]
		public static void DataTest()
		{
			var i = new DecalPlacementModel();
			i.decal="Secal";
			// Distinct components on each axis make a swapped or misordered vector show up in the
			// assertions.
			i.position = new Vector3(1.1f,1.2f,1.3f);
			i.rotation = new Vector3(2.1f,2.2f,2.3f);
			i.scale = new Vector3(3.1f,3.2f,3.3f);

			BitStream bitStream = new BitStream (true);
			BitStreamSerializer (bitStream, i);
			BitStream bitDeStream = new BitStream (bitStream._data, true);
			var j = (DecalPlacementModel) BitStreamDeserializer (bitDeStream);

			Assert.AreEqual(j.decal, i.decal);
			Assert.AreEqual(j.position, i.position);
			Assert.AreEqual(j.rotation, i.rotation);
			Assert.AreEqual(j.scale, i.scale);
			Assert.AreEqual (j.ToString (), i.ToString ());
		}
	}
}
