/*
 * Registers a BitStream codec with uLink for each WelteVia model, and supplies paired Write and
 * Read helpers for nullable strings, arrays, vectors and nested objects, plus a byte-array round
 * trip for any ItemModel. Each Read must consume exactly what its Write produced, in the same
 * order; one field out of step misreads everything after it. The Object helpers hand an element to
 * the codec for its type, while the Unknown helpers first write the runtime type name so that a
 * subclass comes back as itself. The object helpers depend on the codecs InitSerializer registers.
 */
namespace WelteVia {
	using uLink;
	using UnityEngine;

	/// <summary>
	/// The uLink twin of SerializerDB: the same helpers and the same format over uLink's BitStream
	/// (presence flag first, Int32 lengths, floats as doubles, Unknown = type name then the codec's value).
	/// </summary>
	public class SerializerNET {
		/// <summary>
		/// Registers each model's codec with uLink's BitStreamCodec, so models can be sent as RPC
		/// arguments and written by WriteObject; repeat calls replace the same codecs.
		/// </summary>
		public static void InitSerializer() {
			// Each call pairs a model type with its deserializer, then its serializer; a model
			// left out cannot pass through WriteObject or Read<T>.
			BitStreamCodec.AddAndMakeArray<BayModel>(BayModelSerializerNET.BitStreamDeserializer, BayModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<BoxItemModel>(BoxItemModelSerializerNET.BitStreamDeserializer, BoxItemModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<DecalPlacementModel>(DecalPlacementModelSerializerNET.BitStreamDeserializer, DecalPlacementModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemAccountConsumable>(ItemAccountConsumableSerializerNET.BitStreamDeserializer, ItemAccountConsumableSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemBoosterModel>(ItemBoosterModelSerializerNET.BitStreamDeserializer, ItemBoosterModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemDecalModel>(ItemDecalModelSerializerNET.BitStreamDeserializer, ItemDecalModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemEngineModel>(ItemEngineModelSerializerNET.BitStreamDeserializer, ItemEngineModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemHullModel>(ItemHullModelSerializerNET.BitStreamDeserializer, ItemHullModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemPaintModel>(ItemPaintModelSerializerNET.BitStreamDeserializer, ItemPaintModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemReactorModel>(ItemReactorModelSerializerNET.BitStreamDeserializer, ItemReactorModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemShieldModel>(ItemShieldModelSerializerNET.BitStreamDeserializer, ItemShieldModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<ItemWeaponModel>(ItemWeaponModelSerializerNET.BitStreamDeserializer, ItemWeaponModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.Add<PlayerModel>(PlayerModelSerializerNET.BitStreamDeserializer, PlayerModelSerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<PlayerListEntry>(PlayerListEntrySerializerNET.BitStreamDeserializer, PlayerListEntrySerializerNET.BitStreamSerializer);
			BitStreamCodec.AddAndMakeArray<StackItemModel>(StackItemModelSerializerNET.BitStreamDeserializer, StackItemModelSerializerNET.BitStreamSerializer);
		}

		/// <summary>
		/// Uses the Unknown format, so a hull or an engine comes back as its own subclass; the
		/// returned array is the stream's buffer.
		/// </summary>
		public static byte[] SerializerItemModel(ItemModel item) {
			BitStream writer = new BitStream(true);
			WriteUnknownSafe(writer, item);
			return writer._data;
		}

		public static ItemModel DeserializerItemModel(byte[] data) {
			BitStream reader = new BitStream(data, true);
			// Accepts any type name that resolves to ItemModel or a subclass; any other name
			// throws.
			return ReadUnknownSafe<ItemModel>(reader);
		}

		/// <summary>
		/// For { 1.5f, 2f } the stream holds true, 2, 1.5, 2.0; an empty array writes true, 0; null
		/// writes only false.
		/// </summary>
		public static void WriteFloatsSafe(BitStream stream, float[] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.GetLength(0));
				for(int i0 = 0;i0< instance.GetLength(0);i0++) {
					stream.WriteDouble(instance[i0]);
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static float[] ReadFloatsSafe(BitStream stream) {
			if (stream.ReadBoolean()) {
				float[] instance = new float[stream.ReadInt32()];
				for(int i0 = 0;i0< instance.Length;i0++) {
					// Floats widen to double on write and narrow back here, so each value returns
					// unchanged.
					instance[i0] = (float) stream.ReadDouble();
				}
				return instance;
			}
			return null;
		}

		/// <summary>
		/// Writes the flag, the row count, the column count, then cells row by row, each with its
		/// own flag: a 2 by 3 array goes out as [0,0], [0,1], [0,2], [1,0], [1,1], [1,2].
		/// </summary>
		public static void WriteStrings2Safe(BitStream stream, string[,] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.GetLength(0));
				stream.WriteInt32(instance.GetLength(1));
				for(int i0 = 0;i0< instance.GetLength(0);i0++) {
					for(int i1 = 0;i1< instance.GetLength(1);i1++) {
						WriteStringSafe(stream, instance[i0,i1]);
					}
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static string[,] ReadStrings2Safe(BitStream stream) {
			if (stream.ReadBoolean()) {
				// C# evaluates the two ReadInt32 calls left to right, so the first is the row
				// count, matching the write order; swapping them would transpose the sizes.
				string[,] instance = new string[stream.ReadInt32(),stream.ReadInt32()];
				for(int i0 = 0;i0< instance.GetLength(0);i0++) {
					for(int i1 = 0;i1< instance.GetLength(1);i1++) {
						instance[i0,i1] = ReadStringSafe(stream);
					}
				}
				return instance;
			}
			return null;
		}

		public static void WriteStringsSafe(BitStream stream, string[] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.Length);
				for(int i0 = 0;i0< instance.Length;i0++) {
					// Each element has its own flag, so null entries inside the array survive the
					// round trip.
					WriteStringSafe(stream, instance[i0]);
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static string[] ReadStringsSafe(BitStream stream) {
			if (stream.ReadBoolean()) {
				string[] instance = new string[stream.ReadInt32()];
				for(int i0 = 0;i0< instance.Length;i0++) {
					instance[i0] = ReadStringSafe(stream);
				}
				return instance;
			}
			return null;
		}

		public static void WriteStringSafe(BitStream stream, string instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteString(instance);
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static string ReadStringSafe(BitStream stream) {
			if (stream.ReadBoolean()) {
				return stream.ReadString();
			}
			return null;
		}

		/// <summary>
		/// A Vector3 cannot be null, so the flag is always true; it keeps the flag-first layout of
		/// the other pairs.
		/// </summary>
		public static void WriteVector3Safe(BitStream stream, Vector3 instance) {
			stream.WriteBoolean(true);
			stream.WriteDouble(instance.x);
			stream.WriteDouble(instance.y);
			stream.WriteDouble(instance.z);
		}

		public static Vector3 ReadVector3Safe(BitStream stream) {
			if (stream.ReadBoolean()) {
				return new Vector3((float) stream.ReadDouble(), (float) stream.ReadDouble(), (float) stream.ReadDouble());
			}
			return Vector3.zero;
		}

		public static void WriteObjectsSafe(BitStream stream, object[] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.Length);
				for(int i0 = 0;i0< instance.Length;i0++) {
					WriteObjectSafe(stream, instance[i0]);
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type[] ReadObjectsSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				type[] instance = new type[stream.ReadInt32()];
				for(int i0 = 0;i0< instance.Length;i0++) {
					instance[i0] = ReadObjectSafe<type>(stream);
				}
				return instance;
			}
			return null;
		}

		/// <summary>
		/// The codec is chosen by the instance's runtime type and no type name is written, so the
		/// reader's type argument must be that same type; a subclass needs the Unknown helpers.
		/// </summary>
		public static void WriteObjectSafe(BitStream stream, object instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteObject(instance);
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type ReadObjectSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				return stream.Read<type>();
			}
			// A false flag gives null for classes and the zero value for structs.
			return default(type);
		}

		public static void WriteUnknownSafe(BitStream stream, object instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				// FullName carries no assembly name, so Type.GetType on the reading side finds the
				// type only in the executing assembly or mscorlib.
				stream.WriteString(instance.GetType().FullName);
				stream.WriteObject(instance);
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type ReadUnknownSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				string typeName = stream.Read<System.String>();
				System.Type actual = typeName != null ? System.Type.GetType(typeName) : null;
				// With type = ItemModel, the name WelteVia.ItemHullModel passes;
				// WelteVia.BayModel, or a name that does not resolve, throws before any field is
				// read.
				if (actual == null || !typeof(type).IsAssignableFrom(actual)) {
					throw new UnityEngine.UnityException("Unexpected type " + typeName);
				}
				// Reads with the codec of the named type, not of type, so subclass fields are read
				// in full.
				return (type) stream.ReadObject(actual.TypeHandle);
			}
			return default(type);
		}

		public static void WriteUnknownsSafe(BitStream stream, object[] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.Length);
				for(int i0 = 0;i0< instance.Length;i0++) {
					// Each element carries its own type name, so one ItemModel[] can hold a hull
					// and a weapon together.
					WriteUnknownSafe(stream, instance[i0]);
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type[] ReadUnknownsSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				// A length of 0 gives an empty array, distinct from the null a false flag returns.
				type[] instance = new type[stream.ReadInt32()];
				for(int i0 = 0;i0< instance.Length;i0++) {
					instance[i0] = ReadUnknownSafe<type>(stream);
				}
				return instance;
			}
			return null;
		}

		/// <summary>
		/// Same row-by-row layout as WriteStrings2Safe, with each cell in the Unknown format.
		/// </summary>
		public static void WriteUnknowns2Safe(BitStream stream, object[,] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.GetLength(0));
				stream.WriteInt32(instance.GetLength(1));
				for(int i0 = 0;i0< instance.GetLength(0);i0++) {
					for(int i1 = 0;i1< instance.GetLength(1);i1++) {
						WriteUnknownSafe(stream, instance[i0,i1]);
					}
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type[,] ReadUnknowns2Safe<type>(BitStream stream) {
			if (stream.ReadBoolean()) {
				type[,] instance = new type[stream.ReadInt32(),stream.ReadInt32()];
				for(int i0 = 0;i0< instance.GetLength(0);i0++) {
					for(int i1 = 0;i1< instance.GetLength(1);i1++) {
						instance[i0,i1] = ReadUnknownSafe<type>(stream);
					}
				}
				return instance;
			}
			return null;
		}
	}
}
