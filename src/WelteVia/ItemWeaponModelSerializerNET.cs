/*
 * Converts an ItemWeaponModel to and from a uLink BitStream and checks the round trip with an
 * NUnit test. After the shared item fields from ItemModelSerializerNET, the serializer always
 * writes format version 2, followed by strings, a byte, int32 values and floats widened to double
 * in a fixed order. The deserializer reads the base fields, then the version byte, and can still
 * read version 1 streams. For version 1 it fills the two fields that format lacks with fixed
 * defaults and skips the slot that version 2 uses for the weapon type. DataTest round-trips a
 * fully filled model through the current format.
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
    public class ItemWeaponModelSerializerNET {
        /// <summary>
        /// Current weapon format. Version 2 differs from version 1 in two places: an int32 weapon
        /// type replaces a string after maxBoosters, and an int32 projectile count is added at the
        /// end.
        /// </summary>
        const byte V = 2;
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
            // V2
            ItemWeaponModel val = (ItemWeaponModel)instance;
            ItemModelSerializerNET.BitStreamSerializer (stream, val);
            // The version byte sits between the base item fields and the weapon fields, so the
            // deserializer can read the base fields before it knows the version.
            stream.WriteByte  (V);
            SerializerNET.WriteStringSafe(stream, val.prefabName);
            stream.WriteByte  (val.maxBoosters);
            // The enum is sent as its underlying int32 and cast back on read. Reordering or
            // renumbering WeaponType members would change how streams already written are read.
            stream.WriteInt32 ((int)val.weaponType);
            SerializerNET.WriteStringSafe(stream, val.projectilePrefabName);
            SerializerNET.WriteStringSafe(stream, val.flarePrefabName);
            SerializerNET.WriteStringSafe(stream, val.hitPrefabPrefabName);
            stream.WriteDouble((double)val.powerConsumption);
            stream.WriteDouble((double)val.damage);
            stream.WriteDouble((double)val.accuracy);
            stream.WriteDouble((double)val.fireRate);
            stream.WriteDouble((double)val.velocity);
            stream.WriteDouble((double)val.maxCharge);
            stream.WriteInt32 (val.clipSize);
            stream.WriteDouble((double)val.clipReloadTime);
            // The last field of version 2. A new field belongs after it, together with a new
            // version number and reader, so that older streams keep their layout.
            stream.WriteInt32 (val.projectilesPerShort);
        }
        
        public static object BitStreamDeserializer(BitStream stream, params object[] args) {
            ItemWeaponModel val = new ItemWeaponModel();
            ItemModelSerializerNET.BitStreamDeserializer (val, stream);
            byte v = stream.ReadByte ();
            
            // Dispatch on the version byte. Version 1 and version 2 streams share the base fields
            // and differ only in what follows.
            if (v == 1) return BitStreamDeserializer1(val, stream);
            if (v == 2) return BitStreamDeserializer2(val, stream);
            
            throw new UnityException("Unknown version " + v);
        }
        
        /// <summary>
        /// Reads the older layout, in which the slot after maxBoosters holds a string rather than
        /// the int32 weapon type.
        /// </summary>
        private static ItemWeaponModel BitStreamDeserializer1(ItemWeaponModel model, BitStream stream) {
            model.prefabName      = SerializerNET.ReadStringSafe(stream);
            model.maxBoosters     = stream.ReadByte   ();
            // The version 1 string in the weapon type slot is read and thrown away, only to move
            // the stream past it to projectilePrefabName.
            SerializerNET.ReadStringSafe(stream);
            // Version 1 carries no usable weapon type, so every weapon read from it becomes
            // Regular.
            model.weaponType      = ItemWeaponModel.WeaponType.Regular;
            model.projectilePrefabName = SerializerNET.ReadStringSafe(stream);
            model.flarePrefabName = SerializerNET.ReadStringSafe(stream);
            model.hitPrefabPrefabName = SerializerNET.ReadStringSafe(stream);
            model.powerConsumption = (float)stream.ReadDouble();
            model.damage          = (float)stream.ReadDouble();
            model.accuracy        = (float)stream.ReadDouble();
            model.fireRate        = (float)stream.ReadDouble();
            model.velocity        = (float)stream.ReadDouble();
            model.maxCharge       = (float)stream.ReadDouble();
            model.clipSize        = stream.ReadInt32();
            model.clipReloadTime  = (float)stream.ReadDouble();
            // Version 1 has no projectile count, so one projectile per shot is assumed.
            model.projectilesPerShort = 1;
            return model;
        }
        
        /// <summary>
        /// Reads the current layout in exactly the order BitStreamSerializer writes it.
        /// </summary>
        private static ItemWeaponModel BitStreamDeserializer2(ItemWeaponModel model, BitStream stream) {
            model.prefabName      = SerializerNET.ReadStringSafe(stream);
            model.maxBoosters     = stream.ReadByte   ();
            // The int32 is cast straight to the enum. For example, a value written from
            // WeaponType.Charge comes back as Charge.
            model.weaponType      = (ItemWeaponModel.WeaponType)stream.ReadInt32();
            model.projectilePrefabName = SerializerNET.ReadStringSafe(stream);
            model.flarePrefabName = SerializerNET.ReadStringSafe(stream);
            model.hitPrefabPrefabName = SerializerNET.ReadStringSafe(stream);
            model.powerConsumption = (float)stream.ReadDouble();
            model.damage          = (float)stream.ReadDouble();
            model.accuracy        = (float)stream.ReadDouble();
            model.fireRate        = (float)stream.ReadDouble();
            model.velocity        = (float)stream.ReadDouble();
            model.maxCharge       = (float)stream.ReadDouble();
            model.clipSize        = stream.ReadInt32();
            model.clipReloadTime  = (float)stream.ReadDouble();
            model.projectilesPerShort = stream.ReadInt32();
            return model;
        }
        
        [Test]
        public static void DataTest()
        {
            ItemWeaponModel model = new ItemWeaponModel();
            model.name             = "Name";
            model.description      = "Description";
            model.type             = "Type";
            model.quality          = "Quality";
            model.iconReferance    = "IconReferance";
            model.value            = 100;
            model.name             = "Name";
            model.maxStack         = 1;
            model.prefabName       = "PrefabName";
            model.maxBoosters      = 3;
            // Charge is used here, so the round trip goes through the version 2 path rather than
            // ending on the Regular default that version 1 would supply.
            model.weaponType       = ItemWeaponModel.WeaponType.Charge;
            model.projectilePrefabName = "ProjectilePrefabName";
            model.flarePrefabName  = "FlarePrefabName";
            model.hitPrefabPrefabName = "HitPrefabPrefabName";
            model.powerConsumption = 10f;
            model.damage           = 1.5f;
            model.accuracy         = 2.5f;
            model.fireRate         = 10f;
            model.velocity         = 1.5f;
            model.maxCharge        = 2.5f;
            model.clipSize         = 10;
            model.clipReloadTime   = 2.5f;
            // A count other than 1 makes sure the value is read from the stream and is not the
            // version 1 default.
            model.projectilesPerShort = 11;
            
            BitStream stream = new BitStream(true);
            BitStreamSerializer(stream, model);
            // The reader is built over the writer's bytes, so the copy starts at the base item
            // fields.
            BitStream stream2 = new BitStream(stream._data, true);
            ItemWeaponModel model2 = (ItemWeaponModel)BitStreamDeserializer(stream2);

            Assert.AreEqual(model2.name            , model.name            );
            Assert.AreEqual(model2.description     , model.description     );
            Assert.AreEqual(model2.type            , model.type            );
            Assert.AreEqual(model2.quality         , model.quality         );
            Assert.AreEqual(model2.iconReferance   , model.iconReferance   );
            Assert.AreEqual(model2.value           , model.value           );
            Assert.AreEqual(model2.name            , model.name            );
            Assert.AreEqual(model2.maxStack        , model.maxStack        );
            Assert.AreEqual(model2.prefabName      , model.prefabName      );
            Assert.AreEqual(model2.flarePrefabName , model.flarePrefabName );
            Assert.AreEqual(model2.hitPrefabPrefabName, model.hitPrefabPrefabName);
            Assert.AreEqual(model2.maxBoosters     , model.maxBoosters     );
            Assert.AreEqual(model2.prefabName      , model.prefabName      );
            Assert.AreEqual(model2.projectilePrefabName, model.projectilePrefabName );
            Assert.AreEqual(model2.powerConsumption, model.powerConsumption);
            Assert.AreEqual(model2.damage          , model.damage          );
            Assert.AreEqual(model2.accuracy        , model.accuracy        );
            Assert.AreEqual(model2.fireRate        , model.fireRate        );
            Assert.AreEqual(model2.velocity        , model.velocity        );
            Assert.AreEqual(model2.maxCharge       , model.maxCharge       );
            Assert.AreEqual(model2.clipSize        , model.clipSize        );
            Assert.AreEqual(model2.clipReloadTime  , model.clipReloadTime  );
            Assert.AreEqual(model2.projectilesPerShort  , model.projectilesPerShort  );
            // The ToString comparison also covers any fields that ToString prints but that are not
            // asserted one by one above.
            Assert.AreEqual(model2.ToString()      , model.ToString()      );
        }
    }
}
