// Stand-in for uLink's BitStream and BitStreamCodec: a byte buffer written and read in order, with typed
// Write*/Read* pairs and WriteObject/ReadObject/Read<T> through a codec registry keyed by type. Values carry
// no type tag: a reader must ask for what the writer wrote.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace uLink
{
	public class BitStream
	{
		readonly MemoryStream buffer;
		readonly BinaryWriter writer;
		readonly BinaryReader reader;

		/// <summary>A stream for writing.</summary>
		public BitStream(bool isTypeSafe)
		{
			buffer = new MemoryStream();
			writer = new BinaryWriter(buffer);
		}

		/// <summary>A stream reading the given bytes.</summary>
		public BitStream(byte[] data, bool isTypeSafe)
		{
			buffer = new MemoryStream(data, false);
			reader = new BinaryReader(buffer);
		}

		public bool isWriting { get { return writer != null; } }

		/// <summary>The bytes written so far (or the bytes being read).</summary>
		public byte[] _data { get { return buffer.ToArray(); } }

		public void WriteByte(byte value) { writer.Write(value); }
		public void WriteBoolean(bool value) { writer.Write(value); }
		public void WriteInt32(int value) { writer.Write(value); }
		public void WriteInt64(long value) { writer.Write(value); }
		public void WriteSingle(float value) { writer.Write(value); }
		public void WriteDouble(double value) { writer.Write(value); }
		public void WriteString(string value) { writer.Write(value); }

		public byte ReadByte() { return reader.ReadByte(); }
		public bool ReadBoolean() { return reader.ReadBoolean(); }
		public int ReadInt32() { return reader.ReadInt32(); }
		public long ReadInt64() { return reader.ReadInt64(); }
		public float ReadSingle() { return reader.ReadSingle(); }
		public double ReadDouble() { return reader.ReadDouble(); }
		public string ReadString() { return reader.ReadString(); }

		/// <summary>Writes the value with the codec of its runtime type.</summary>
		public void WriteObject(object value, params object[] codecOptions)
		{
			BitStreamCodec.Find(value.GetType()).serializer(this, value, codecOptions);
		}

		public object ReadObject(RuntimeTypeHandle typeHandle, params object[] codecOptions)
		{
			return BitStreamCodec.Find(Type.GetTypeFromHandle(typeHandle)).deserializer(this, codecOptions);
		}

		public T Read<T>(params object[] codecOptions)
		{
			return (T)ReadObject(typeof(T).TypeHandle, codecOptions);
		}

		/// <summary>Writes the value when writing, reads it back when reading.</summary>
		public void Serialize<T>(ref T value, params object[] codecOptions)
		{
			if (isWriting)
				WriteObject(value, codecOptions);
			else
				value = Read<T>(codecOptions);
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
			Add<float>((s, o) => s.ReadSingle(), (s, v, o) => s.WriteSingle((float)v));
			Add<string>((s, o) => s.ReadString(), (s, v, o) => s.WriteString((string)v));
			Add<Vector3>((s, o) => new Vector3(s.ReadSingle(), s.ReadSingle(), s.ReadSingle()),
				(s, v, o) => { Vector3 a = (Vector3)v; s.WriteSingle(a.x); s.WriteSingle(a.y); s.WriteSingle(a.z); });
			Add<Quaternion>((s, o) => new Quaternion(s.ReadSingle(), s.ReadSingle(), s.ReadSingle(), s.ReadSingle()),
				(s, v, o) => { Quaternion q = (Quaternion)v; s.WriteSingle(q.x); s.WriteSingle(q.y); s.WriteSingle(q.z); s.WriteSingle(q.w); });
			Add<Color>((s, o) => new Color(s.ReadSingle(), s.ReadSingle(), s.ReadSingle(), s.ReadSingle()),
				(s, v, o) => { Color c = (Color)v; s.WriteSingle(c.r); s.WriteSingle(c.g); s.WriteSingle(c.b); s.WriteSingle(c.a); });
			Add<NetworkPlayer>((s, o) => new NetworkPlayer(s.ReadInt32()), (s, v, o) => s.WriteInt32(((NetworkPlayer)v).id));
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
