/*
 * Writes and reads a reactor item as the shared item block followed by a versioned reactor block:
 * a booster count, mass, capacity and a float array of power generation values. The serializer
 * delegates the shared part to ItemModelSerializerDB before writing its own version byte. The
 * deserializer follows the same order, picks a reader by version and throws a UnityException for
 * anything but 1. DataTest checks the round trip, including the array contents.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemReactorModelSerializerDB
    {
        /// <summary>
        /// Reactor block version. A new value needs its own reader branch in BitStreamDeserializer.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemReactorModel model = (ItemReactorModel)instance;

            // Writing the shared block first keeps the reactor version byte where the reader
            // expects it.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);

            stream.WriteByte(V);
            stream.WriteByte(model.maxBoosters);
            // mass and capacity travel as doubles and the reader narrows them with (float). For
            // example, 2.5f goes out as 2.5 and returns as 2.5f.
            stream.WriteDouble(model.mass);
            stream.WriteDouble(model.capacity);
            // The array is last in the block, so ReadFloatsSafe must read it at this same final
            // position.
            SerializerDB.WriteFloatsSafe(stream, model.powerGeneration);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemReactorModel model = new ItemReactorModel();

            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // Reactor version byte, which follows the shared block already consumed above.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Reads the version-1 reactor layout in write order and returns the model the caller
        /// created.
        /// </summary>
        private static ItemReactorModel BitStreamDeserializer1(ItemReactorModel model, uGameDB.BitStream stream)
        {
            model.maxBoosters = stream.Read<byte>();
            model.mass = (float)stream.Read<double>();
            model.capacity = (float)stream.Read<double>();
            model.powerGeneration = SerializerDB.ReadFloatsSafe(stream);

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
            ItemReactorModel model1 = new ItemReactorModel();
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
            model1.capacity = 2.5f;
            model1.powerGeneration = new float[]{1.1f,1.2f,1.3f};

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            BitStreamSerializer(stream1, model1, null);

            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            // Casting the object result back to ItemReactorModel works because
            // BitStreamDeserializer builds that type.
            ItemReactorModel model2 = (ItemReactorModel)BitStreamDeserializer(stream2, null);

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
            // NUnit compares arrays element by element, so {1.1f, 1.2f, 1.3f} must come back with
            // each value intact.
            Assert.AreEqual(model2.powerGeneration, model1.powerGeneration);

            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
