/*
 * Serializes a paint item as the shared item block plus a versioned block that holds only a prefab
 * name. Reading creates the model and lets ItemModelSerializerDB fill the shared fields. It then
 * checks the paint version byte and reads the prefab name; an unknown version throws a
 * UnityException. DataTest sets only the prefab name, so the shared fields travel with whatever
 * defaults a new ItemPaintModel has.
 */
using NUnit.Framework;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemPaintModelSerializerDB
    {
        /// <summary>
        /// Paint block version; BitStreamDeserializer only understands 1.
        /// </summary>
        const byte V = 1;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemPaintModel model = (ItemPaintModel)instance;
            
            // The base block goes first, matching the read order in BitStreamDeserializer.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);
            
            stream.WriteByte(V);
            // The prefab name is the whole paint block, read back by ReadStringSafe.
            SerializerDB.WriteStringSafe(stream, model.prefabName);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemPaintModel model = new ItemPaintModel();
            
            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // Read after the shared block. A value other than 1 throws with the shared fields
            // already consumed.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// Reads the single version-1 field into the caller's model and returns that same model.
        /// </summary>
        private static ItemPaintModel BitStreamDeserializer1(ItemPaintModel model, uGameDB.BitStream stream)
        {
            model.prefabName = SerializerDB.ReadStringSafe(stream);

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
            ItemPaintModel model1 = new ItemPaintModel();
            // Only the prefab name is set. The remaining assertions compare the default shared
            // fields of two fresh models after the round trip.
            model1.prefabName = "PrefabName";
           
            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            BitStreamSerializer(stream1, model1, null);

            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            ItemPaintModel model2 = (ItemPaintModel)BitStreamDeserializer(stream2, null);

            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.description, model1.description);
            Assert.AreEqual(model2.type, model1.type);
            Assert.AreEqual(model2.quality, model1.quality);
            Assert.AreEqual(model2.iconReferance, model1.iconReferance);
            Assert.AreEqual(model2.value, model1.value);
            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.maxStack, model1.maxStack);
            Assert.AreEqual(model2.prefabName, model1.prefabName);

            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
