/*
 * Writes and reads a hull item as a base item block followed by a versioned hull block in a
 * uGameDB.BitStream. ItemModelSerializerDB handles the shared fields and their own version byte.
 * This class then adds its version byte, a prefab name, a booster count, five double-encoded
 * values and a script string. BitStreamDeserializer mirrors that order, picks a reader by the hull
 * version byte and throws a UnityException for any value other than 1. DataTest checks a full
 * round trip field by field.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemHullModelSerializerDB
    {
        /// <summary>
        /// Hull format version. Writing a new number without a matching reader branch would make
        /// every newly written hull unreadable.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemHullModel model = (ItemHullModel)instance;

            // Must come before the hull version byte because the reader consumes the base block
            // first.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);

            stream.WriteByte(V);
            // prefabName uses the Safe string helper, while specialScript below uses the stream's
            // own WriteString. Each must be read back by its own counterpart, ReadStringSafe or
            // ReadString, in the same slot.
            SerializerDB.WriteStringSafe(stream, model.prefabName);
            stream.WriteByte(model.maxBoosters);
            // Five values go out as doubles in a fixed order: mass, hitPoints, rollSpeed,
            // pitchSpeed, yawSpeed.
            stream.WriteDouble(model.mass);
            stream.WriteDouble(model.hitPoints);
            stream.WriteDouble(model.rollSpeed);
            stream.WriteDouble(model.pitchSpeed);
            stream.WriteDouble(model.yawSpeed);
            stream.WriteString(model.specialScript);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemHullModel model = new ItemHullModel();

            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // Version byte of the hull block, read after the base block has already filled the
            // shared fields.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Reads the version-1 hull layout in write order. Each (float) cast narrows a stored
        /// double; for example, rollSpeed is written as 1.5 and returns as 1.5f. The trailing
        /// string is read with ReadString to match WriteString.
        /// </summary>
        private static ItemHullModel BitStreamDeserializer1(ItemHullModel model, uGameDB.BitStream stream)
        {
            model.prefabName = SerializerDB.ReadStringSafe(stream);
            model.maxBoosters = stream.Read<byte>();
            model.mass = (float)stream.Read<double>();
            model.hitPoints = (float)stream.Read<double>();
            model.rollSpeed = (float)stream.Read<double>();
            model.pitchSpeed = (float)stream.Read<double>();
            model.yawSpeed = (float)stream.Read<double>();
            model.specialScript = stream.ReadString();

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
            ItemHullModel model1 = new ItemHullModel();
            model1.name = "Name";
            model1.description = "Description";
            model1.type = "Type";
            model1.quality = "Quality";
            model1.iconReferance = "IconReferance";
            model1.value = 100;
            model1.name = "Name";
            model1.maxStack = 1;
            model1.prefabName = "PrefabName";
            model1.maxBoosters = 3;
            model1.mass = 10;
            model1.hitPoints = 100;
            model1.rollSpeed = 1.5f;
            model1.pitchSpeed = 2.5f;
            model1.yawSpeed = 3.5f;
            model1.specialScript = "TestSpeacial";

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            BitStreamSerializer(stream1, model1, null);

            // Reads back from the raw bytes of the written stream, starting at the base version
            // byte.
            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            ItemHullModel model2 = (ItemHullModel)BitStreamDeserializer(stream2, null);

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
            // Values such as 100, 1.5f, 2.5f and 3.5f compare equal because widening a float to
            // double and narrowing it back returns the same float.
            Assert.AreEqual(model2.hitPoints, model1.hitPoints);
            Assert.AreEqual(model2.rollSpeed, model1.rollSpeed);
            Assert.AreEqual(model2.pitchSpeed, model1.pitchSpeed);
            Assert.AreEqual(model2.yawSpeed, model1.yawSpeed);
            Assert.AreEqual(model2.specialScript, model1.specialScript);

            // Final comparison of the rebuilt hull's text form.
            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
