/*
 * Converts a PlayerModel to and from a uLink BitStream and checks the round trip with an NUnit
 * test. The serializer always writes format version 5, starting with the version byte, because a
 * player has no base model fields. Each reader from version 2 upward calls the reader for the
 * version before it and then reads the fields that version appended. A version N stream therefore
 * holds the version N-1 layout followed by the new fields, and reader 5 goes through readers 4, 3
 * and 2 in turn. Version 1 is a separate, shorter layout.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using NUnit.Framework;
using uLink;
using ObvoVan;
using BitStream = uLink.BitStream;

namespace WelteVia
{
    [TestFixture]
    public class PlayerModelSerializerNET {
        /// <summary>
        /// Current layout. Version 3 added the values dictionary, 4 added credits, kills, deaths
        /// and tournaments, and 5 added playedTime, rank and positionInRank.
        /// </summary>
        const byte V = 5;
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
            // V5
            PlayerModel val = (PlayerModel)instance;
            stream.WriteByte(V);
            SerializerNET.WriteStringSafe(stream, val.handle);
            SerializerNET.WriteStringSafe(stream, val.email);
            stream.WriteBoolean(val.subscribed);
            SerializerNET.WriteStringSafe(stream, val.firstName);
            SerializerNET.WriteStringSafe(stream, val.lastName);
            // Items
            SerializerNET.WriteUnknowns2Safe(stream, val.items);
            SerializerNET.WriteUnknownsSafe (stream, val.itemBoxes);
            SerializerNET.WriteUnknownsSafe (stream, val.bays);
            // Values
            stream.WriteInt32(val.values.Count);
            foreach (KeyValuePair<string, long> pair in val.values) {
                stream.WriteString(pair.Key);
                stream.WriteInt64(pair.Value);
            }
            
            stream.WriteInt64(val.credits);
            stream.WriteInt64(val.kills);
            stream.WriteInt64(val.deaths);
            // ToArray is called on tournaments directly, so serializing a model whose tournaments
            // list is null throws NullReferenceException.
            SerializerNET.WriteStringsSafe(stream, val.tournaments.ToArray());
            stream.WriteInt64(val.playedTime);
            // Rank travels as its underlying int32, so the member numbers of PlayerModel.Rank
            // decide how stored streams read back.
            stream.WriteInt32((int)val.rank);
            stream.WriteInt64(val.positionInRank);
        }
        
        public static object BitStreamDeserializer(BitStream stream, params object[] args) {
            byte v = stream.ReadByte ();
            
            // Version 1 streams are logged through Debug.Log after reading, and no other version
            // is.
            if (v == 1) {
                PlayerModel player = BitStreamDeserializer1(stream);
                Debug.Log(player.ToString());
                return player;
                }
            if (v == 2) return BitStreamDeserializer2(stream);
            if (v == 3) return BitStreamDeserializer3(stream);
            if (v == 4) return BitStreamDeserializer4(stream);
            if (v == 5) return BitStreamDeserializer5(stream);

            throw new UnityException("Unknown version " + v);
        }
                
        private static PlayerModel BitStreamDeserializer1(BitStream stream) {
            PlayerModel val = new WelteVia.PlayerModel();
            // Version 1 reads its strings with the generic Read<string> rather than
            // ReadStringSafe, because that layout was written with a different string encoding
            // than later versions.
            val.handle      = stream.Read<string>();
            val.email       = stream.Read<string>();
            val.subscribed  = stream.ReadBoolean();
            return val;
        }
        
        private static PlayerModel BitStreamDeserializer2(BitStream stream) {
            PlayerModel val = new WelteVia.PlayerModel();
            val.handle      = SerializerNET.ReadStringSafe(stream);
            val.email       = SerializerNET.ReadStringSafe(stream);
            val.subscribed  = stream.ReadBoolean();
            val.firstName   = SerializerNET.ReadStringSafe(stream);
            val.lastName    = SerializerNET.ReadStringSafe(stream);
            // The item collections close the version 2 layout, so version 3 data starts right
            // after the bays.
            val.items       = SerializerNET.ReadUnknowns2Safe <StackItemModel>(stream);
            val.itemBoxes   = SerializerNET.ReadUnknownsSafe  <BoxItemModel  >(stream);
            val.bays        = SerializerNET.ReadUnknownsSafe  <BayModel      >(stream);
            return val;
        }
        
        /// <summary>
        /// Version 3 is the version 2 layout followed by the values dictionary, so this method
        /// reads version 2 first.
        /// </summary>
        private static PlayerModel BitStreamDeserializer3(BitStream stream) {
            PlayerModel val = BitStreamDeserializer2(stream);
            
            int count = stream.ReadInt32();
            for (int i = 0; i < count; i++) {
                string key  = stream.ReadString();
                long   value= stream.ReadInt64 ();
                // Entries are stored through SetLong, in the order they appear on the stream.
                val.SetLong(key, value);
            }
            return val;
        }
        
        private static PlayerModel BitStreamDeserializer4(BitStream stream) {
            PlayerModel val = BitStreamDeserializer3(stream);
            
            val.credits   = stream.ReadInt64();
            val.kills     = stream.ReadInt64();
            val.deaths    = stream.ReadInt64();
            // A null tournament list becomes an empty list, so code reading a version 4 or later
            // model never finds tournaments null.
            string[] list = SerializerNET.ReadStringsSafe(stream);
            if (list != null)
                 val.tournaments = new List<string>(list);
            else val.tournaments = new List<string>();
            
            return val;
        }

        /// <summary>
        /// Top of the chain. It reads through version 4, which reads through 3 and 2, and then
        /// reads the three fields version 5 appended.
        /// </summary>
        private static PlayerModel BitStreamDeserializer5(BitStream stream) {
            PlayerModel val = BitStreamDeserializer4(stream);
            val.playedTime     = stream.ReadInt64();
            val.rank           = (PlayerModel.Rank)stream.ReadInt32();
            val.positionInRank = stream.ReadInt64();
            return val;
        }
                
        [Test]
        public static void DataTest()
        {
            PlayerModel model = new PlayerModel();
            model.handle      = "Handle";
            model.email       = "Email";
            model.subscribed  = true;
            model.firstName   = "FrstName";
            model.lastName    = "LastName";
            // A 1 by 0 array checks that the two-dimensional shape survives even with no elements.
            model.items       = new StackItemModel[1,0];
            model.itemBoxes   = new BoxItemModel[0];
            model.bays        = new BayModel[2];
            // Both keys hold 1000, so the test checks only that each key is restored, not that
            // different values stay apart.
            model.SetLong("test1000", 1000);
            model.SetLong("test5000", 1000);
            model.credits     = 5;
            model.kills       = 6;
            model.deaths      = 7;
            model.tournaments = new List<string>(new string[]{"T1", "T2"});
            model.playedTime  = 8;
            model.rank        = PlayerModel.Rank.D;
            model.positionInRank = 9;
            model.passwordChangeKey = "PASS";
            
            BitStream stream = new BitStream(true);
            BitStreamSerializer(stream, model);
            BitStream stream2 = new BitStream(stream._data, true);
            PlayerModel model2 = (PlayerModel)BitStreamDeserializer(stream2);

            Assert.AreEqual(model2.handle, model.handle);
            Assert.AreEqual(model2.email, model.email);
            Assert.AreEqual(model2.subscribed, model.subscribed);
            Assert.AreEqual(model2.firstName, model.firstName);
            Assert.AreEqual(model2.lastName, model.lastName);
            Assert.AreEqual(model2.items, model.items);
            Assert.AreEqual(model2.itemBoxes, model.itemBoxes);
            Assert.AreEqual(model2.bays, model.bays);
            Assert.AreEqual(model2.GetLong("test1000"), model.GetLong("test1000"));
            Assert.AreEqual(model2.GetLong("test5000"), model.GetLong("test5000"));
            Assert.AreEqual(model2.credits, model.credits);
            Assert.AreEqual(model2.kills, model.kills);
            Assert.AreEqual(model2.deaths, model.deaths);
            Assert.AreEqual(model2.tournaments, model.tournaments);
            Assert.AreEqual(model2.playedTime, model.playedTime);
            Assert.AreEqual(model2.rank, model.rank);
            Assert.AreEqual(model2.positionInRank, model.positionInRank);
            // passwordChangeKey is not part of any layout, so after the round trip it must differ
            // from the value set on the original.
            Assert.AreNotEqual(model2.passwordChangeKey, model.passwordChangeKey); // We don't serialize this
            
            Assert.AreEqual(model2.ToString(), model.ToString());
        }
    }
}
