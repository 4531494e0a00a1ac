/*
 * Provides the helpers that the per-model serializers use to write and read nullable values on a
 * BitStream, plus codec registration. Each Write helper emits a Boolean presence flag, then for
 * arrays an Int32 length (two for rectangular arrays), then each element through the matching
 * single-value helper. Each Read helper consumes the same sequence and returns null or default
 * when the flag is false. The Unknown variants also store each element's runtime type name so the
 * concrete subtype can be rebuilt. Both sides must call matching helpers in the same order, since
 * nothing in the stream marks field boundaries.
 */
namespace WelteVia {
	using uGameDB;
	using System;
	using NUnit.Framework;

	public class SerializerDB {
		/// <summary>
		/// Every type except PlayerModel is registered through AddAndMakeArray; PlayerModel is
		/// registered through Add. DataTest in PlayerModelSerializerDB calls this before its round
		/// trip.
		/// </summary>
		public static void InitSerializer() {
			BitStreamCodec.AddAndMakeArray<BayModel>(BayModelSerializerDB.BitStreamDeserializer, BayModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<BoxItemModel>(BoxItemModelSerializerDB.BitStreamDeserializer, BoxItemModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<DecalPlacementModel>(DecalPlacementModelSerializerDB.BitStreamDeserializer, DecalPlacementModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemAccountConsumable>(ItemAccountConsumableSerializerDB.BitStreamDeserializer, ItemAccountConsumableSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemBoosterModel>(ItemBoosterModelSerializerDB.BitStreamDeserializer, ItemBoosterModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemDecalModel>(ItemDecalModelSerializerDB.BitStreamDeserializer, ItemDecalModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemEngineModel>(ItemEngineModelSerializerDB.BitStreamDeserializer, ItemEngineModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemHullModel>(ItemHullModelSerializerDB.BitStreamDeserializer, ItemHullModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemPaintModel>(ItemPaintModelSerializerDB.BitStreamDeserializer, ItemPaintModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemReactorModel>(ItemReactorModelSerializerDB.BitStreamDeserializer, ItemReactorModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemShieldModel>(ItemShieldModelSerializerDB.BitStreamDeserializer, ItemShieldModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<ItemWeaponModel>(ItemWeaponModelSerializerDB.BitStreamDeserializer, ItemWeaponModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.Add<PlayerModel>(PlayerModelSerializerDB.BitStreamDeserializer, PlayerModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<StackItemModel>(StackItemModelSerializerDB.BitStreamDeserializer, StackItemModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<TournamentPlayerStatsModel>(TournamentPlayerStatsModelSerializerDB.BitStreamDeserializer, TournamentPlayerStatsModelSerializerDB.BitStreamSerializer); 
			BitStreamCodec.AddAndMakeArray<TournamentModel>(TournamentModelSerializerDB.BitStreamDeserializer, TournamentModelSerializerDB.BitStreamSerializer); 
		}

		/// <summary>
		/// Goes through WriteUnknownSafe, so the bytes carry a presence flag and the item's type
		/// name ahead of its data. A null item yields only the false flag.
		/// </summary>
		public static byte[] SerializerItemModel(ItemModel item) {
			BitStream writer = new BitStream(true);
			WriteUnknownSafe(writer, item);
			return writer._data;
		}

		/// <summary>
		/// Reverses SerializerItemModel. The stored type name must resolve to ItemModel or a
		/// subtype, otherwise ReadUnknownSafe throws.
		/// </summary>
		public static ItemModel DeserializerItemModel(byte[] data) {
			BitStream reader = new BitStream(data, true);
			return ReadUnknownSafe<ItemModel>(reader);
		}

		/// <summary>
		/// Each float is widened to a double on write and narrowed back by ReadFloatsSafe. Values
		/// come back unchanged because every float is exactly representable as a double.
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
					instance[i0] = (float) stream.ReadDouble();
				}
				return instance;
			}
			return null;
		}
		/// <summary>
		/// Writes the row count, then the column count, then the elements in row-major order.
		/// Example: a 2 by 3 array becomes the flag, 2, 3, then six nullable strings.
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
				// C# evaluates dimension expressions left to right, so rows are read before
				// columns, matching the order WriteStrings2Safe wrote them.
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

		/// <summary>
		/// Each string gets its own presence flag, so null and non-null values both round-trip. A
		/// value written with plain WriteString has no flag and cannot be read back with
		/// ReadStringSafe.
		/// </summary>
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
		/// Unlike WriteUnknownSafe, no type name is stored, so the reader must name the exact type
		/// to decode through Read&lt;type&gt;.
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
			return default(type);
		}

		/// <summary>
		/// The full type name comes before the payload, and the payload is written through the
		/// runtime type's handle. A subclass instance is therefore encoded by its own codec rather
		/// than by the codec of the declared type.
		/// </summary>
		public static void WriteUnknownSafe(BitStream stream, object instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteString(instance.GetType().FullName);
				stream.WriteObject(instance.GetType().TypeHandle, instance);
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type ReadUnknownSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				string typeName = stream.Read<System.String>();
				// Type.GetType with a bare full name finds only types in the calling assembly or
				// the core library. An unresolved name gives null and hits the same exception as a
				// type not assignable to type.
				System.Type actual = typeName != null ? System.Type.GetType(typeName) : null;
				if (actual == null || !typeof(type).IsAssignableFrom(actual)) {
					throw new UnityEngine.UnityException("Unexpected type " + typeName);
				}
				return (type) stream.ReadObject(actual.TypeHandle);
			}
			return default(type);
		}

		/// <summary>
		/// Each element carries its own flag and type name, so one array can mix subtypes and hold
		/// nulls.
		/// </summary>
		public static void WriteUnknownsSafe(BitStream stream, object[] instance) {
			if (instance != null) {
				stream.WriteBoolean(true);
				stream.WriteInt32(instance.Length);
				for(int i0 = 0;i0< instance.Length;i0++) {
					WriteUnknownSafe(stream, instance[i0]);
				}
			} else {
				stream.WriteBoolean(false);
			}
		}

		public static type[] ReadUnknownsSafe<type> (BitStream stream) {
			if (stream.ReadBoolean()) {
				type[] instance = new type[stream.ReadInt32()];
				for(int i0 = 0;i0< instance.Length;i0++) {
					instance[i0] = ReadUnknownSafe<type>(stream);
				}
				return instance;
			}
			return null;
		}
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
				// Dimensions are read left to right, as in ReadStrings2Safe. A 1 by 0 array reads
				// both lengths and then no elements.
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
