/*
 * Round-trips an engine item through a uGameDB.BitStream. The serializer first hands the stream to
 * ItemModelSerializerDB, which writes the shared item block with its own version byte. It then
 * appends this class's version byte and the engine fields. The deserializer reads in exactly that
 * order, so the two methods must change together. Reading dispatches on the engine version byte to
 * a per-version reader, and an unknown value aborts with a UnityException. DataTest fills every
 * field, writes it, reads it back from the written bytes and compares field by field.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemEngineModelSerializerDB
    {
        /// <summary>
        /// Format version stamped after the base item block. The deserializer only accepts 1, so
        /// raising this needs a matching BitStreamDeserializerN branch there, or newly written
        /// engines become unreadable.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemEngineModel model = (ItemEngineModel)instance;

            // The base block goes first because BitStreamDeserializer reads it before this class's
            // version byte. Swapping these steps would misalign every later read.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);

            stream.WriteByte(V);
            stream.WriteByte(model.maxBoosters);
            // Numeric fields are widened to double on the wire and narrowed back with (float) on
            // read. A float value survives that trip unchanged: 1.5f is written as 1.5 and returns
            // as 1.5f.
            stream.WriteDouble(model.mass);
            // Arrays go through the SerializerDB helper. ReadFloatsSafe must read them back in
            // this same slot, first impulsePower, then thrust.
            SerializerDB.WriteFloatsSafe(stream, model.impulsePower);
            SerializerDB.WriteFloatsSafe(stream, model.thrust);
            stream.WriteString(model.boostType);
            stream.WriteDouble(model.boost);
            stream.WriteDouble(model.boostPowerConsumption);
            stream.WriteDouble(model.boostTime);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemEngineModel model = new ItemEngineModel();

            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // This is the second version byte in the stream; the base deserializer consumed the
            // first one just above. A value such as 2 reaches the throw only after the base block
            // has already been read.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Reads the version-1 layout in the order BitStreamSerializer writes it: a byte, a double,
        /// two float arrays, a string, then three doubles. It fills the model the caller created
        /// and returns that same model.
        /// </summary>
        private static ItemEngineModel BitStreamDeserializer1(ItemEngineModel model, uGameDB.BitStream stream)
        {
            model.maxBoosters = stream.Read<byte>();
            model.mass = (float)stream.Read<double>();
            model.impulsePower = SerializerDB.ReadFloatsSafe(stream);
            model.thrust = SerializerDB.ReadFloatsSafe(stream);
            model.boostType = stream.ReadString();
            model.boost = (float)stream.Read<double>();
            model.boostPowerConsumption = (float)stream.Read<double>();
            model.boostTime = (float)stream.Read<double>();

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
            ItemEngineModel model1 = new ItemEngineModel();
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
            model1.impulsePower = new float[] { 1.1f, 1.2f, 1.3f };
            model1.thrust = new float[] { 2.1f, 2.2f, 2.3f };
            model1.boostType = "AfterBurner";
            model1.boost = 1.5f;
            model1.boostPowerConsumption = 2.5f;
            model1.boostTime = 3;

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            // args is never read, so passing null is harmless.
            BitStreamSerializer(stream1, model1, null);

            // Builds a reading stream over the bytes the first stream wrote, so the deserializer
            // starts at the base block's version byte.
            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            ItemEngineModel model2 = (ItemEngineModel)BitStreamDeserializer(stream2, null);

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
            // NUnit compares arrays element by element, so this checks the three stored values
            // rather than the array reference.
            Assert.AreEqual(model2.impulsePower, model1.impulsePower);
            Assert.AreEqual(model2.thrust, model1.thrust);
            Assert.AreEqual(model2.boostType, model1.boostType);
            Assert.AreEqual(model2.boost, model1.boost);
            Assert.AreEqual(model2.boostPowerConsumption, model1.boostPowerConsumption);
            Assert.AreEqual(model2.boostTime, model1.boostTime);

            // Final check on the text form of the rebuilt model.
            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
