/*
 * Writes a DecalPlacementModel as the version byte V, the decal name and three Vector3 values for
 * position, rotation and scale, then reads them back in that same order. Only version 1 is
 * recognised; any other leading byte throws a UnityException. The NUnit test round-trips a single
 * placement.
 */
using uLink;
using UnityEngine;
using NUnit.Framework;

namespace WelteVia
{
    [TestFixture]
    public class DecalPlacementModelSerializerNET
    {
        const byte V = 1;

        public DecalPlacementModelSerializerNET()
        {
        }

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            DecalPlacementModel model = (DecalPlacementModel) instance;
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, model.decal);
            // Position, rotation and scale all use the same Vector3 helper. Swapping two of these
            // writes would still compile, and it would only show up as wrong values after reading.
            SerializerNET.WriteVector3Safe(stream, model.position);
            SerializerNET.WriteVector3Safe(stream, model.rotation);
            SerializerNET.WriteVector3Safe(stream, model.scale);
        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(stream);
            }
            throw new UnityException("Unknown version " + v);
        }

        static DecalPlacementModel BitStreamDeserializer1(BitStream stream) {
            return new DecalPlacementModel {
                decal = SerializerNET.ReadStringSafe(stream),
                position = SerializerNET.ReadVector3Safe(stream),
                rotation = SerializerNET.ReadVector3Safe(stream),
                scale = SerializerNET.ReadVector3Safe(stream),
			};
		}

		/// <summary>
		/// Each component gets its own test value, e.g. 1.1, 1.2 and 1.3 for position. A reader
		/// that swapped axes or vectors would therefore fail these asserts.
		/// </summary>
		[Test]
		static public void DataTest(){
            DecalPlacementModel data = new DecalPlacementModel();
            data.decal = "Secal";
            data.position = new Vector3(1.1f, 1.2f, 1.3f);
            data.rotation = new Vector3(2.1f, 2.2f, 2.3f);
            data.scale = new Vector3(3.1f, 3.2f, 3.3f);

			BitStream beforeStream = new BitStream(true);
			BitStreamSerializer(beforeStream,data);
			
			BitStream afterStream = new BitStream(beforeStream._data,true);
            DecalPlacementModel newData = (DecalPlacementModel)BitStreamDeserializer(afterStream);

            Assert.AreEqual(newData.decal, data.decal);
            Assert.AreEqual(newData.position, data.position);
            Assert.AreEqual(newData.rotation, data.rotation);
            Assert.AreEqual(newData.scale, data.scale);
			Assert.AreEqual(newData.ToString(),data.ToString());
		}

	}
}
