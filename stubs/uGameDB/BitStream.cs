// Stand-in for uGameDB's BitStream and BitStreamCodec: a byte buffer written and read in order, with typed
// Write*/Read* pairs and WriteObject/ReadObject/Read<T> through a codec registry keyed by type. Values carry
// no type tag, even in type-safe streams: Read<T> reads exactly what the typed writer for T wrote.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace uGameDB
{
	public class BitStream
	{
		readonly MemoryStream buffer;
		readonly BinaryWriter writer;
		readonly BinaryReader reader;

		/// <summary>A stream for writing.</summary>
		public BitStream() : this(true)
		{
		}

		public BitStream(bool isTypeSafe)
		{
			buffer = new MemoryStream();
			writer = new BinaryWriter(buffer);
		}

		/// <summary>A stream reading the given bytes.</summary>
		public BitStream(byte[] data) : this(data, true)
		{
		}

		public BitStream(byte[] data, bool isTypeSafe)
		{
			buffer = new MemoryStream(data, false);
			reader = new BinaryReader(buffer);
		}

		/// <summary>The bytes written so far (or the bytes being read).</summary>
		public byte[] _data { get { return buffer.ToArray(); } }

		public void WriteByte(byte value) { writer.Write(value); }
		public void WriteBoolean(bool value) { writer.Write(value); }
		public void WriteInt32(int value) { writer.Write(value); }
		public void WriteInt64(long value) { writer.Write(value); }
		public void WriteDouble(double value) { writer.Write(value); }
		public void WriteString(string value) { writer.Write(value); }
		public void WriteDateTime(DateTime value) { writer.Write(value.ToBinary()); }
		public void WriteVector3(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }

		public byte ReadByte() { return reader.ReadByte(); }
		public bool ReadBoolean() { return reader.ReadBoolean(); }
		public int ReadInt32() { return reader.ReadInt32(); }
		public long ReadInt64() { return reader.ReadInt64(); }
		public double ReadDouble() { return reader.ReadDouble(); }
		public string ReadString() { return reader.ReadString(); }
		public DateTime ReadDateTime() { return DateTime.FromBinary(reader.ReadInt64()); }
		public Vector3 ReadVector3() { return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }

		/// <summary>Writes the value with the codec of its runtime type.</summary>
		public void WriteObject(object value, params object[] codecOptions)
		{
			BitStreamCodec.Find(value.GetType()).serializer(this, value, codecOptions);
		}

		/// <summary>Writes the value with the codec of the given type.</summary>
		public void WriteObject(RuntimeTypeHandle typeHandle, object value, params object[] codecOptions)
		{
			BitStreamCodec.Find(Type.GetTypeFromHandle(typeHandle)).serializer(this, value, codecOptions);
		}

		public object ReadObject(RuntimeTypeHandle typeHandle, params object[] codecOptions)
		{
			return BitStreamCodec.Find(Type.GetTypeFromHandle(typeHandle)).deserializer(this, codecOptions);
		}

		public T Read<T>(params object[] codecOptions)
		{
			return (T)ReadObject(typeof(T).TypeHandle, codecOptions);
		}
	}

	public class BitStreamCodec
	{
		public delegate object Deserializer(BitStream stream, params object[] codecOptions);
		public delegate void Serializer(BitStream stream, object value, params object[] codecOptions);

		public readonly Deserializer deserializer;
		public readonly Serializer serializer;

		BitStreamCodec(Deserializer deserializer, Serializer serializer)
		{
			this.deserializer = deserializer;
			this.serializer = serializer;
		}

		static readonly Dictionary<Type, BitStreamCodec> codecs = new Dictionary<Type, BitStreamCodec>();

		static BitStreamCodec()
		{
			Add<byte>((s, o) => s.ReadByte(), (s, v, o) => s.WriteByte((byte)v));
			Add<bool>((s, o) => s.ReadBoolean(), (s, v, o) => s.WriteBoolean((bool)v));
			Add<int>((s, o) => s.ReadInt32(), (s, v, o) => s.WriteInt32((int)v));
			Add<double>((s, o) => s.ReadDouble(), (s, v, o) => s.WriteDouble((double)v));
			Add<string>((s, o) => s.ReadString(), (s, v, o) => s.WriteString((string)v));
			Add<Vector3>((s, o) => s.ReadVector3(), (s, v, o) => s.WriteVector3((Vector3)v));
		}

		/// <summary>Registers (or replaces) the codec of T.</summary>
		public static void Add<T>(Deserializer deserializer, Serializer serializer)
		{
			codecs[typeof(T)] = new BitStreamCodec(deserializer, serializer);
		}

		/// <summary>Registers T and T[]; an array is its Int32 length, then each element.</summary>
		public static void AddAndMakeArray<T>(Deserializer deserializer, Serializer serializer)
		{
			Add<T>(deserializer, serializer);
			Add<T[]>(delegate(BitStream s, object[] o)
			{
				T[] array = new T[s.ReadInt32()];
				for (int i = 0; i < array.Length; i++)
					array[i] = (T)deserializer(s, o);
				return array;
			}, delegate(BitStream s, object v, object[] o)
			{
				T[] array = (T[])v;
				s.WriteInt32(array.Length);
				foreach (T element in array)
					serializer(s, element, o);
			});
		}

		internal static BitStreamCodec Find(Type type)
		{
			BitStreamCodec codec;
			if (!codecs.TryGetValue(type, out codec))
				throw new InvalidOperationException("No BitStreamCodec for " + type);
			return codec;
		}
	}
}
