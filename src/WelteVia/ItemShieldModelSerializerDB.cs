/*
 * Writes and reads a shield item in a uGameDB.BitStream. The layout is the shared item block from
 * ItemModelSerializerDB, then a shield version byte, a booster count byte and five values stored
 * as doubles. BitStreamDeserializer builds the model, fills the shared fields, checks the shield
 * version and reads the rest in the order it was written. Any version other than 1 throws a
 * UnityException. DataTest fills every field, round-trips the model and compares each field.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemShieldModelSerializerDB
    {
        /// <summary>
        /// Shield block version. Only 1 has a reader, so a new value needs a new branch.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemShieldModel model = (ItemShieldModel)instance;

            // The shared block must precede the shield version byte, because the deserializer
            // reads it first.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);

            stream.WriteByte(V);
            // One byte for maxBoosters, then five doubles in a fixed order: mass, capacity,
            // charge, fullChargePowerCost, delay.
            stream.WriteByte(model.maxBoosters);
            stream.WriteDouble(model.mass);
            stream.WriteDouble(model.capacity);
            stream.WriteDouble(model.charge);
            stream.WriteDouble(model.fullChargePowerCost);
            stream.WriteDouble(model.delay);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemShieldModel model = new ItemShieldModel();

            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // Shield version byte, reached after the shared fields are already filled.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Uses ReadByte and ReadDouble directly rather than Read&lt;T&gt;. The widths must still
        /// match the writes: one byte, then five doubles.
        /// </summary>
        private static ItemShieldModel BitStreamDeserializer1(ItemShieldModel model, uGameDB.BitStream stream)
        {
            model.maxBoosters = stream.ReadByte();
            model.mass = (float)stream.ReadDouble();
            model.capacity = (float)stream.ReadDouble();
            model.charge = (float)stream.ReadDouble();
            model.fullChargePowerCost = (float)stream.ReadDouble();
            model.delay = (float)stream.ReadDouble();

            return model;
        }

        //████████ ███████ ███████ ████████
        //   ██    ██      ██         ██
        //   ██    █████   ███████    ██
        //   ██    ██           ██    ██
        //   ██    ███████ ███████    ██

        [Test]
        public static void DataTest()
        {
            ItemShieldModel model1 = new ItemShieldModel();
            model1.name = "Name";
            model1.description = "Description";
            model1.type = "Type";
            model1.quality = "Quality";
            model1.iconReferance = "IconReferance";
            model1.value = 100;
            model1.name = "Name";
            model1.maxStack = 1;
            model1.maxBoosters = 3;
            model1.mass = 10;
            model1.capacity = 100;
            model1.charge = 5;
            // .95f is not exact in binary, but widening it to double and narrowing it back yields
            // the same float, so the equality assertion holds.
            model1.fullChargePowerCost = .95f;
            model1.delay = 2.5f;

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            BitStreamSerializer(stream1, model1, null);

            // Reads from the bytes the first stream produced, beginning with the shared block's
            // version byte.
            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            ItemShieldModel model2 = (ItemShieldModel)BitStreamDeserializer(stream2, null);

            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.description, model1.description);
            Assert.AreEqual(model2.type, model1.type);
            Assert.AreEqual(model2.quality, model1.quality);
            Assert.AreEqual(model2.iconReferance, model1.iconReferance);
            Assert.AreEqual(model2.value, model1.value);
            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.maxStack, model1.maxStack);
            Assert.AreEqual(model2.maxBoosters, model1.maxBoosters);
            Assert.AreEqual(model2.mass, model1.mass);
            Assert.AreEqual(model2.capacity, model1.capacity);
            Assert.AreEqual(model2.charge, model1.charge);
            Assert.AreEqual(model2.fullChargePowerCost, model1.fullChargePowerCost);
            Assert.AreEqual(model2.delay, model1.delay);

            // Final comparison of the two shields' text forms.
            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
