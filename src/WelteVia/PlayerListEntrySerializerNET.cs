/*
 * Converts a PlayerListEntry to and from a uLink BitStream. The player handle and the color go
 * through the stream's generic object methods, the name goes through SerializerNET, and the team,
 * score and connection fields are written directly. The read order mirrors the write order
 * exactly.
 */
using UnityEngine;



using NUnit.Framework;
using uLink;
using ObvoVan;
using BitStream = uLink.BitStream;

namespace WelteVia
{
    public class PlayerListEntrySerializerNET {
        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
            // V1
            PlayerListEntry val = (PlayerListEntry)instance;
            stream.WriteObject(val.player, new object[0]);
            SerializerNET.WriteStringSafe(stream, val.name);
            // A presence flag written before the color. This serializer always writes true, and
            // the deserializer reads the color only when the flag is set, otherwise leaving its
            // default.
            stream.WriteBoolean(true);
            stream.WriteObject(val.color, new object[0]);
            stream.WriteInt32(val.team);
            stream.WriteInt32(val.kills);
            stream.WriteInt32(val.deaths);
            stream.WriteBoolean(val.connected);
        }
            
        public static object BitStreamDeserializer(BitStream stream, params object[] args) {
            PlayerListEntry val = new PlayerListEntry();
            val.player = (uLink.NetworkPlayer)stream.ReadObject(typeof(uLink.NetworkPlayer).TypeHandle, new object[0]);
            val.name   = SerializerNET.ReadStringSafe(stream);
            if (stream.ReadBoolean())
                val.color = (Color)stream.ReadObject(typeof(Color).TypeHandle, new object[0]);
            val.team   = stream.ReadInt32();
            val.kills  = stream.ReadInt32();
            val.deaths = stream.ReadInt32();
            val.connected = stream.ReadBoolean();
            return val;
        }
    }
}
