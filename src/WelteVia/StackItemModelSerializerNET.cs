/*
 * Writes a StackItemModel to a uLink BitStream as a version byte, the item name and the quantity.
 * The deserializer reads the version byte and then the fields in that same order.
 */
using uLink;
using UnityEngine;

namespace WelteVia
{
    /// <summary>
    /// Same layout as StackItemModelSerializerDB: version, itemName as a plain string (never null),
    /// qty as an Int32.
    /// </summary>
    public class StackItemModelSerializerNET
    {
        const byte V = 1;

        public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) 
        {
            StackItemModel model = (StackItemModel) instance;
            stream.WriteByte(V);
            stream.WriteString(model.itemName);
            stream.WriteInt32(model.qty);
        }

        public static object BitStreamDeserializer(BitStream stream, params object[] args) 
        {
            byte v = stream.ReadByte();
            if (v == 1)
            {
                return BitStreamDeserializer1(stream);
            }
            // Any version byte other than 1 throws, so a stream written with another layout fails
            // here instead of being misread.
            throw new UnityException("Unknown version " + v);
        }

        static StackItemModel BitStreamDeserializer1(BitStream stream) {
            // Member initializers run in written order, so itemName is read before qty, matching
            // the order the serializer writes them.
            return new StackItemModel {
                itemName = stream.ReadString(),
                qty = stream.ReadInt32(),
            };
        }
    }
}
