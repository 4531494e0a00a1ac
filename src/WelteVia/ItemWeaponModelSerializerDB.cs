/*
 * Writes and reads a weapon item; this is the only serializer here with two readable formats.
 * Writing always produces version 2. The layout is the shared item block from
 * ItemModelSerializerDB, then the version byte, prefab and effect names, the weapon type as an
 * int, numeric stats as doubles and ints, and projectilesPerShort. Reading fills the shared block,
 * then dispatches on the weapon version byte. Version 1 data is read with its older layout and
 * given a default weapon type and projectile count; version 2 reads every field. Any other value
 * throws a UnityException. DataTest round-trips a version 2 record.
 */
using NUnit.Framework;
using System;
using uGameDB;
using UnityEngine;

namespace WelteVia
{
    [TestFixture]
    public class ItemWeaponModelSerializerDB
    {
        /// <summary>
        /// Current weapon format. BitStreamSerializer stamps 2, while BitStreamDeserializer still
        /// accepts 1 for older data.
        /// </summary>
        const byte V = 2;

        //███████ ███████ ██████  ██ ████████  █████  ██      ██ ███████ ███████
        //██      ██      ██   ██ ██    ██    ██   ██ ██      ██    ███  ██
        //███████ █████   ██████  ██    ██    ███████ ██      ██   ███   █████
        //     ██ ██      ██   ██ ██    ██    ██   ██ ██      ██  ███    ██
        //███████ ███████ ██   ██ ██    ██    ██   ██ ███████ ██ ███████ ███████

        public static void BitStreamSerializer(uGameDB.BitStream stream, object instance, params object[] args)
        {
            ItemWeaponModel model = (ItemWeaponModel)instance;

            // The shared block is written first, so the weapon version byte sits where the reader
            // expects it.
            ItemModelSerializerDB.BitStreamSerializer(stream, model);

            stream.WriteByte(V);
            SerializerDB.WriteStringSafe(stream, model.prefabName);
            stream.WriteByte(model.maxBoosters);
            // The enum is stored as its underlying int and the reader casts it back by number.
            // Renumbering WeaponType members would therefore change what stored values decode to.
            stream.WriteInt32((int)model.weaponType);
            SerializerDB.WriteStringSafe(stream, model.projectilePrefabName);
            SerializerDB.WriteStringSafe(stream, model.flarePrefabName);
            SerializerDB.WriteStringSafe(stream, model.hitPrefabPrefabName);
            // Float stats are widened to doubles and counts are written as 32-bit ints. The reader
            // must use the same widths in the same order.
            stream.WriteDouble(model.powerConsumption);
            stream.WriteDouble(model.damage);
            stream.WriteDouble(model.accuracy);
            stream.WriteDouble(model.fireRate);
            stream.WriteDouble(model.velocity);
            stream.WriteDouble(model.maxCharge);
            stream.WriteInt32(model.clipSize);
            stream.WriteDouble(model.clipReloadTime);
            // This is the last field of version 2. Version 1 data has nothing here, which is why
            // BitStreamDeserializer1 sets the value itself.
            stream.WriteInt32(model.projectilesPerShort);
        }

        //██████  ███████ ███████ ███████ ██████  ██  █████  ██      ██ ███████ ███████
        //██   ██ ██      ██      ██      ██   ██ ██ ██   ██ ██      ██    ███  ██
        //██   ██ █████   ███████ █████   ██████  ██ ███████ ██      ██   ███   █████
        //██   ██ ██           ██ ██      ██   ██ ██ ██   ██ ██      ██  ███    ██
        //██████  ███████ ███████ ███████ ██   ██ ██ ██   ██ ███████ ██ ███████ ███████

        public static object BitStreamDeserializer(uGameDB.BitStream stream, params object[] args)
        {
            ItemWeaponModel model = new ItemWeaponModel();

            ItemModelSerializerDB.BitStreamDeserializer(model, stream);

            // Weapon version byte, read after the shared fields. It selects between the two
            // layouts below.
            byte v = stream.ReadByte();
            if (v == 1)
                return BitStreamDeserializer1(model, stream);
            if (v == 2)
                return BitStreamDeserializer2(model, stream);

            throw new UnityException("Unknown version " + v);
        }

        /// <summary>
        /// The version-1 layout differs from version 2 in two places: a string sits where the
        /// weapon type int now is, and there is no trailing projectilesPerShort.
        /// </summary>
        private static ItemWeaponModel BitStreamDeserializer1(ItemWeaponModel model, uGameDB.BitStream stream)
        {
            model.prefabName = SerializerDB.ReadStringSafe(stream);
            model.maxBoosters = stream.Read<byte>();
            // Consumes the version-1 string in that slot and drops it, keeping the stream aligned
            // for projectilePrefabName.
            SerializerDB.ReadStringSafe(stream);
            // Version 1 carries no weapon type, so it is fixed to Regular.
            model.weaponType = ItemWeaponModel.WeaponType.Regular;            
            model.projectilePrefabName = SerializerDB.ReadStringSafe(stream);
            model.flarePrefabName = SerializerDB.ReadStringSafe(stream);
            model.hitPrefabPrefabName = SerializerDB.ReadStringSafe(stream);
            model.powerConsumption = (float)stream.Read<double>();
            model.damage = (float)stream.Read<double>();
            model.accuracy = (float)stream.Read<double>();
            model.fireRate = (float)stream.Read<double>();
            model.velocity = (float)stream.Read<double>();
            model.maxCharge = (float)stream.Read<double>();
            model.clipSize = stream.ReadInt32();
            model.clipReloadTime = (float)stream.Read<double>();
            // Version 1 stores no count, so 1 is used.
            model.projectilesPerShort = 1;
            
            return model;
        }

        /// <summary>
        /// Current layout, read in exactly the order BitStreamSerializer writes it.
        /// </summary>
        private static ItemWeaponModel BitStreamDeserializer2(ItemWeaponModel model, uGameDB.BitStream stream)
        {
            model.prefabName = SerializerDB.ReadStringSafe(stream);
            model.maxBoosters = stream.Read<byte>();
            // Turns the stored int back into the enum by its numeric value, so whatever number
            // Instant has returns as Instant.
            model.weaponType = (ItemWeaponModel.WeaponType)stream.ReadInt32();
            model.projectilePrefabName = SerializerDB.ReadStringSafe(stream);
            model.flarePrefabName = SerializerDB.ReadStringSafe(stream);
            model.hitPrefabPrefabName = SerializerDB.ReadStringSafe(stream);
            model.powerConsumption = (float)stream.Read<double>();
            model.damage = (float)stream.Read<double>();
            model.accuracy = (float)stream.Read<double>();
            model.fireRate = (float)stream.Read<double>();
            model.velocity = (float)stream.Read<double>();
            model.maxCharge = (float)stream.Read<double>();
            model.clipSize = stream.ReadInt32();
            model.clipReloadTime = (float)stream.Read<double>();
            // Read last, matching the final WriteInt32 in BitStreamSerializer.
            model.projectilesPerShort = stream.ReadInt32();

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
            ItemWeaponModel model1 = new ItemWeaponModel();
            model1.name = "Name";
            model1.description = "Description";
            model1.type = "Type";
            model1.quality = "Quality";
            model1.iconReferance = "IconReferance";
            model1.value = 100;
            model1.name = "Name";
            model1.maxStack = 1;

            // Instant and a projectile count of 11 differ from the version-1 defaults, Regular and
            // 1. Passing these assertions therefore shows that the version-2 reader ran.
            model1.weaponType = ItemWeaponModel.WeaponType.Instant; 
            model1.prefabName = "PrefabName";
            model1.maxBoosters = 3;            
            model1.projectilePrefabName = "ProjectilePrefabName";
            model1.flarePrefabName = "FlarePrefabName";
            model1.hitPrefabPrefabName = "HitPrefabPrefabName";
            model1.powerConsumption = 10;
            model1.damage = 1.5f;
            model1.accuracy = 2.5f;
            model1.fireRate = 10f;                        
            model1.velocity = 1.5f;
            model1.maxCharge = 2.5f;
            model1.clipSize = 10;
            model1.clipReloadTime = 2.5f;
            model1.projectilesPerShort = 11;

            uGameDB.BitStream stream1 = new uGameDB.BitStream();
            BitStreamSerializer(stream1, model1, null);

            // Reads back from the bytes the first stream wrote, so the version byte seen is V,
            // which is 2.
            uGameDB.BitStream stream2 = new uGameDB.BitStream(stream1._data);
            ItemWeaponModel model2 = (ItemWeaponModel)BitStreamDeserializer(stream2, null);

            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.description, model1.description);
            Assert.AreEqual(model2.type, model1.type);
            Assert.AreEqual(model2.quality, model1.quality);
            Assert.AreEqual(model2.weaponType, model1.weaponType);
            Assert.AreEqual(model2.iconReferance, model1.iconReferance);
            Assert.AreEqual(model2.value, model1.value);
            Assert.AreEqual(model2.name, model1.name);
            Assert.AreEqual(model2.maxStack, model1.maxStack);
            Assert.AreEqual(model2.prefabName, model1.prefabName);
            Assert.AreEqual(model2.flarePrefabName, model1.flarePrefabName);
            Assert.AreEqual(model2.hitPrefabPrefabName, model1.hitPrefabPrefabName);
            Assert.AreEqual(model2.maxBoosters, model1.maxBoosters);
            Assert.AreEqual(model2.prefabName, model1.prefabName);            
            Assert.AreEqual(model2.projectilePrefabName, model1.projectilePrefabName);
            Assert.AreEqual(model2.powerConsumption, model1.powerConsumption);
            Assert.AreEqual(model2.damage, model1.damage);
            Assert.AreEqual(model2.accuracy, model1.accuracy);
            Assert.AreEqual(model2.fireRate, model1.fireRate);
            Assert.AreEqual(model2.velocity, model1.velocity);
            Assert.AreEqual(model2.maxCharge, model1.maxCharge);
            Assert.AreEqual(model2.clipSize, model1.clipSize);
            Assert.AreEqual(model2.projectilesPerShort, model1.projectilesPerShort);
            Assert.AreEqual(model2.clipReloadTime, model1.clipReloadTime);

            // Final comparison of the two weapons' text forms.
            Assert.AreEqual(model2.ToString(), model1.ToString());
        }
    }
}
