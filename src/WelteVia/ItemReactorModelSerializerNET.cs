/*
 * Converts an ItemReactorModel to and from a uLink BitStream and checks the round trip with an
 * NUnit test. The serializer writes the shared item fields through ItemModelSerializerNET first,
 * then a one-byte format version, then the reactor fields in a fixed order. The deserializer reads
 * the base fields, reads the version byte and dispatches to the reader for that version. DataTest
 * fills every field, serializes, reads the written bytes back through a second stream and compares
 * each field of the copy.
 */
using UnityEngine;

using System;


using NUnit.Framework;
using uLink;
using ObvoVan;
using BitStream = uLink.BitStream;

namespace WelteVia
{
    [TestFixture]
    public class ItemReactorModelSerializerNET {
        /// <summary>
        /// Format version written after the base item fields. BitStreamDeserializer only accepts
        /// versions it has a branch for, so a new value here needs a matching reader.
        /// </summary>
        const byte V = 1;
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
            // V1
            ItemReactorModel val = (ItemReactorModel)instance;
            ItemModelSerializerNET.BitStreamSerializer (stream, val);
            stream.WriteByte  (V);
            // The reactor fields follow the version byte. Their order here must match
            // BitStreamDeserializer1 exactly, because the stream carries no field names.
            stream.WriteByte  (val.maxBoosters);
            // Floats are widened to double on the wire and narrowed back on read. A float to
            // double to float round trip returns the same value, so 2.5f comes back as 2.5f.
            stream.WriteDouble((double)val.mass);
            stream.WriteDouble((double)val.capacity);
            SerializerNET.WriteFloatsSafe(stream, val.powerGeneration);
        }
        
        public static object BitStreamDeserializer(BitStream stream, params object[] args) {
            ItemReactorModel val = new ItemReactorModel();
            // The base fields come before the version byte because the serializer writes them
            // first.
            ItemModelSerializerNET.BitStreamDeserializer (val, stream);
            byte v = stream.ReadByte ();
            
            if (v == 1) return BitStreamDeserializer1(val, stream);
            
            // Any version byte other than 1 ends here with an exception.
            throw new UnityException("Unknown version " + v);
        }
        
        private static ItemReactorModel BitStreamDeserializer1(ItemReactorModel model, BitStream stream) {
            model.maxBoosters  = stream.ReadByte   ();
            model.mass         = (float)stream.ReadDouble();
            model.capacity     = (float)stream.ReadDouble();
            model.powerGeneration = SerializerNET.ReadFloatsSafe(stream);
            return model;
        }
        
        [Test]
        public static void DataTest()
        {
            ItemReactorModel model = new ItemReactorModel();
            model.name             = "Name";
            model.description      = "Description";
            model.type             = "Type";
            model.quality          = "Quality";
            model.iconReferance    = "IconReferance";
            model.value            = 100;
            model.name             = "Name";
            model.maxStack         = 1;
            model.maxBoosters      = 3;
            model.mass             = 10;
            model.capacity         = 2.5f;
            
            model.powerGeneration  = new float[]{1.1f, 1.2f, 1.3f};
            
            BitStream stream = new BitStream(true);
            BitStreamSerializer(stream, model);
            // The second stream is built over the bytes the first one wrote, so reading starts at
            // the first written field.
            BitStream stream2 = new BitStream(stream._data, true);
            ItemReactorModel model2 = (ItemReactorModel)BitStreamDeserializer(stream2);

            Assert.AreEqual(model2.name            , model.name            );
            Assert.AreEqual(model2.description     , model.description     );
            Assert.AreEqual(model2.type            , model.type            );
            Assert.AreEqual(model2.quality         , model.quality         );
            Assert.AreEqual(model2.iconReferance   , model.iconReferance   );
            Assert.AreEqual(model2.value           , model.value           );
            Assert.AreEqual(model2.name            , model.name            );
            Assert.AreEqual(model2.maxStack        , model.maxStack        );
            Assert.AreEqual(model2.maxBoosters     , model.maxBoosters     );
            Assert.AreEqual(model2.mass            , model.mass            );
            Assert.AreEqual(model2.capacity        , model.capacity        );
            // NUnit compares arrays element by element, so this checks all three power values.
            Assert.AreEqual(model2.powerGeneration , model.powerGeneration );
            Assert.AreEqual(model2.ToString()      , model.ToString()      );
        }
    }
}
