/*
 * Converts an ItemShieldModel to and from a uLink BitStream and checks the round trip with an
 * NUnit test. The shared item fields go first through ItemModelSerializerNET, then a one-byte
 * format version, then six shield fields: one byte and five floats carried as doubles. On read,
 * the deserializer reads the base fields, takes the version byte and hands the rest of the stream
 * to the reader for that version. DataTest fills every field with distinct values, round-trips the
 * model through the written bytes and asserts that each field matches.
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
    public class ItemShieldModelSerializerNET {
        /// <summary>
        /// Version 1 is the only shield layout. It is written after the base fields, and the
        /// deserializer refuses any other value.
        /// </summary>
        const byte V = 1;
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
            // V1
            ItemShieldModel val = (ItemShieldModel)instance;
            // The shared item fields must be written before the version byte, because
            // BitStreamDeserializer reads them in that order before it looks at the version.
            ItemModelSerializerNET.BitStreamSerializer (stream, val);
            stream.WriteByte  (V);
            stream.WriteByte  (val.maxBoosters);
            // Each float is written as an 8-byte double. A float survives the widening and the
            // cast back exactly, so values such as 0.95f compare equal after the round trip.
            stream.WriteDouble((double)val.mass);
            stream.WriteDouble((double)val.capacity);
            stream.WriteDouble((double)val.charge);
            stream.WriteDouble((double)val.fullChargePowerCost);
            stream.WriteDouble((double)val.delay);
        }
        
        public static object BitStreamDeserializer(BitStream stream, params object[] args) {
            ItemShieldModel val = new ItemShieldModel();
            ItemModelSerializerNET.BitStreamDeserializer (val, stream);
            byte v = stream.ReadByte ();
            
            // The version byte picks the reader. Only 1 is known, and every other value falls
            // through to the exception.
            if (v == 1) return BitStreamDeserializer1(val, stream);
            
            throw new UnityException("Unknown version " + v);
        }
        
        private static ItemShieldModel BitStreamDeserializer1(ItemShieldModel model, BitStream stream) {
            // The reads follow the serializer's write order field for field. Swapping any two of
            // them would put one field's bytes into another field.
            model.maxBoosters  = stream.ReadByte   ();
            model.mass         = (float)stream.ReadDouble();
            model.capacity     = (float)stream.ReadDouble();
            model.charge       = (float)stream.ReadDouble();
            model.fullChargePowerCost = (float)stream.ReadDouble();
            model.delay        = (float)stream.ReadDouble();
            return model;
        }
        
        [Test]
        public static void DataTest()
        {
            ItemShieldModel model = new ItemShieldModel();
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
            model.capacity         = 100;
            model.charge           = 5;
            model.fullChargePowerCost = 0.95f;
            model.delay            = 2.5f;
            
            BitStream stream = new BitStream(true);
            BitStreamSerializer(stream, model);
            // The copy is read from the first stream's written bytes, so it sees exactly what
            // BitStreamSerializer produced, starting with the base fields.
            BitStream stream2 = new BitStream(stream._data, true);
            ItemShieldModel model2 = (ItemShieldModel)BitStreamDeserializer(stream2);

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
            Assert.AreEqual(model2.charge          , model.charge          );
            Assert.AreEqual(model2.fullChargePowerCost, model.fullChargePowerCost);
            Assert.AreEqual(model2.delay           , model.delay           );
            // The ToString comparison also covers any fields that ToString prints but that are not
            // asserted one by one above.
            Assert.AreEqual(model2.ToString()      , model.ToString()      );
        }
    }
}
