/*
 * Writes and reads the fields every item shares: name, description, type, quality, icon reference,
 * value and stack size, preceded by a version byte. Unlike the subtype serializers, these methods
 * work on a model supplied by the caller rather than creating one. Subtype deserializers therefore
 * construct their own model and let this class fill the shared part before they read their own
 * block. DataTest round-trips a plain ItemModel.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemModelSerializerDB
    {
        /// <summary>
        /// Version of the shared block. Every subtype deserializer relies on the base deserializer
        /// consuming exactly this byte and the fields after it.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, ItemModel model)
        {
            stream.WriteByte(V);
            // The five strings go through the Safe helper in a fixed order. The reader must call
            // ReadStringSafe in the same order.
            SerializerDB.WriteStringSafe(stream, model.name);
            SerializerDB.WriteStringSafe(stream, model.description);
            SerializerDB.WriteStringSafe(stream, model.type);
            SerializerDB.WriteStringSafe(stream, model.quality);
            SerializerDB.WriteStringSafe(stream, model.iconReferance);
            // value goes out as a 32-bit int and maxStack as one byte, so the reader must use
            // Read<int> and then Read<byte>.
            stream.WriteInt32(model.value);
            stream.WriteByte(model.maxStack);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamDeserializer(ItemModel model, uGameDB.BitStream stream)
        {
            // Returns after filling the model, which leaves the caller's stream positioned at the
            // subtype's version byte. Any other version throws before any model field is touched.
            byte v = stream.ReadByte();
            if (v == 1)
            {
                BitStreamDeserializer1(model, stream);
                return;
            }

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Version-1 reader: five strings, then the int and the byte, matching BitStreamSerializer
        /// slot for slot.
        /// </summary>
        private static void BitStreamDeserializer1(ItemModel model, uGameDB.BitStream stream)
        {
            model.name = SerializerDB.ReadStringSafe(stream);
            model.description = SerializerDB.ReadStringSafe(stream);
            model.type = SerializerDB.ReadStringSafe(stream);
            model.quality = SerializerDB.ReadStringSafe(stream);
            model.iconReferance = SerializerDB.ReadStringSafe(stream);
            model.value = stream.Read<int>();
            model.maxStack = stream.Read<byte>();
        }

        //████████ ███████ ███████ ████████
        //   ██    ██      ██         ██
        //   ██    █████   ███████    ██
        //   ██    ██           ██    ██
        //   ██    ███████ ███████    ██

        [Test]
        public static void DataTest()
        {
            ItemModel model1 = new ItemModel();
            model1.name = "Name";
            model1.description = "Description";
            model1.type = "Type";
            model1.quality = "Quality";
            model1.iconReferance = "IconReferance";
            model1.value = 100;
            model1.name = "Name";
            model1.maxStack = 1;

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            // This overload takes no args array because it is called directly with a typed model.
            BitStreamSerializer(stream1,model1);
            
            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            // The deserializer fills an existing model rather than returning one, so the test
            // creates model2 first.
            ItemModel model2 = new ItemModel();
            BitStreamDeserializer(model2,stream2);

            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.description, model1.description);
            Assert.AreEqual(model2.type, model1.type);
            Assert.AreEqual(model2.quality, model1.quality);
            Assert.AreEqual(model2.iconReferance, model1.iconReferance);
            Assert.AreEqual(model2.value, model1.value);
            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.maxStack, model1.maxStack);

            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
