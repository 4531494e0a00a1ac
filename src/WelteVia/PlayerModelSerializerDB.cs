/*
 * Converts PlayerModel to and from a versioned BitStream layout. The serializer always writes
 * version byte V first, then the field groups of versions 1 through 5 in that order. The
 * deserializer reads that byte and picks a per-version reader. From version 3 on, each reader
 * calls the one before it and then reads only the fields its version appended, so the read order
 * mirrors the write order. DataTest round-trips one fully populated model and compares the copy
 * field by field.
 */
using System;
using uGameDB;
using NUnit.Framework;

namespace WelteVia {
	[TestFixture]
	public class PlayerModelSerializerDB {
		/// <summary>
		/// Version byte written ahead of every record. Raising it means appending fields at the end
		/// of BitStreamSerializer and adding a reader that chains the previous one, since data
		/// stored under older versions must still decode.
		/// </summary>
		private const byte V = 5;

		public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
				PlayerModel data = (PlayerModel) instance;
				stream.WriteByte(V); //v1
		
				//v1
				SerializerDB.WriteStringSafe(stream, data.handle); //v1 
				SerializerDB.WriteStringSafe(stream, data.email); //v1 
				stream.WriteBoolean(data.subscribed); //v1 
				
				//v2
				SerializerDB.WriteStringSafe(stream, data.firstName); //v2
				SerializerDB.WriteStringSafe(stream, data.lastName); //v2
				SerializerDB.WriteUnknowns2Safe(stream, data.items); //v2 
				SerializerDB.WriteUnknownsSafe(stream, data.itemBoxes); //v2 
				SerializerDB.WriteUnknownsSafe(stream, data.bays); //v2 
				
				//v3
				stream.WriteInt32(data.values.Count); //v3 
				foreach (var item in data.values) { //v3
					stream.WriteString(item.Key); //v3
					stream.WriteInt64(item.Value); //v3
				}
				
				//v4
				stream.WriteInt64(data.credits);
				stream.WriteInt64(data.kills);
				stream.WriteInt64(data.deaths);
				// ToArray needs tournaments to be non-null here, because a null list throws before
				// anything of this group is written.
				SerializerDB.WriteStringsSafe(stream, data.tournaments.ToArray()); //v4 MANUAL

				//v5
				stream.WriteInt64(data.playedTime);
				// Rank is stored as its underlying Int32 and cast back in BitStreamDeserializer5,
				// so renumbering the enum changes the meaning of stored values.
				stream.WriteInt32((int)data.rank);
				stream.WriteInt64(data.positionInRank);
				SerializerDB.WriteStringSafe(stream, data.passwordChangeKey);
		}

		public static object BitStreamDeserializer(BitStream stream, params object[] args) {
				byte v = stream.ReadByte();
				
				// With V at 5, the serializer's own output always takes the last branch; the lower
				// branches decode data written under earlier layouts.
				if (v == 1) return BitStreamDeserializer1(stream); //v1
				if (v == 2) return BitStreamDeserializer2(stream); //v2
				if (v == 3) return BitStreamDeserializer3(stream); //v3
				if (v == 4) return BitStreamDeserializer4(stream); //v4 MANUAL
				if (v == 5) return BitStreamDeserializer5(stream);
				
				throw new UnityEngine.UnityException("Unknown version " + v);
		}

		private static PlayerModel BitStreamDeserializer1(BitStream stream) {
			PlayerModel model = new PlayerModel(){
				handle = stream.Read<System.String>() , //v1
				email = stream.Read<System.String>() , //v1
				subscribed = stream.Read<System.Boolean>() , //v1
			};
			return model;
		}

		private static PlayerModel BitStreamDeserializer2(BitStream stream) {
			PlayerModel model = new PlayerModel(){
				handle = SerializerDB.ReadStringSafe(stream), //v1 
				email = SerializerDB.ReadStringSafe(stream), //v1 
				subscribed = stream.Read<System.Boolean>(), //v1 
				firstName = SerializerDB.ReadStringSafe(stream), //v2
				lastName = SerializerDB.ReadStringSafe(stream), //v2
				items = SerializerDB.ReadUnknowns2Safe<WelteVia.StackItemModel>(stream), 
				itemBoxes = SerializerDB.ReadUnknownsSafe<WelteVia.BoxItemModel>(stream), 
				bays = SerializerDB.ReadUnknownsSafe<WelteVia.BayModel>(stream), //v2
			};
			return model;
		}
		private static PlayerModel BitStreamDeserializer3(BitStream stream) {
			// Version 3 data starts with the full version 2 layout, so the v2 reader consumes
			// those fields and leaves the stream at the values count.
			PlayerModel model = BitStreamDeserializer2(stream);
			var count = stream.ReadInt32(); //v3 
			for(int i =0;i<count;i++) {
				model.SetLong(stream.ReadString(), stream.ReadInt64());
			}
			return model;
		}
		private static PlayerModel BitStreamDeserializer4(BitStream stream) {
			PlayerModel model = BitStreamDeserializer3(stream);
			model.credits = stream.ReadInt64();
			model.kills = stream.ReadInt64();
			model.deaths = stream.ReadInt64();
			var history = SerializerDB.ReadStringsSafe(stream); //v4 MANUAL
			// A null array from ReadStringsSafe becomes an empty list, so a decoded model never
			// has tournaments set to null.
			if (history != null) {
				model.tournaments = new System.Collections.Generic.List<string>(history);
			} else {
				model.tournaments = new System.Collections.Generic.List<string>();
			}
			return model;
		}
		private static PlayerModel BitStreamDeserializer5(BitStream stream) {
			// Example: a version 5 stream is read as 5 → 4 → 3 → 2. Each level reads its own
			// fields after its predecessor returns, which matches the serializer's write order.
			PlayerModel model = BitStreamDeserializer4(stream);
			model.playedTime = stream.ReadInt64();
			model.rank = (PlayerModel.Rank)stream.ReadInt32();
			model.positionInRank = stream.ReadInt64();
			model.passwordChangeKey = SerializerDB.ReadStringSafe(stream);
			return model;
		}
		
		
		[Test]
		public static void DataTest() {
			SerializerDB.InitSerializer();

			PlayerModel data = new PlayerModel();
			data.handle = "Handle";
			data.email = "Email";
			data.subscribed = true;
			data.firstName = "FrstName";
			data.lastName = "LastName";
			// A 1 by 0 array checks that an empty two-dimensional grid keeps both of its
			// dimensions through WriteUnknowns2Safe and ReadUnknowns2Safe.
			data.items = new StackItemModel[1,0];
			data.itemBoxes = new BoxItemModel[0];
			data.bays = new BayModel[0];
			data.SetLong("test1000", 1000);
			data.SetLong("test5000", 1000);
			data.credits = 5;
			data.kills = 6;
			data.deaths = 7;
			data.tournaments = new System.Collections.Generic.List<string>(new string[] {"T1","T2"});
			data.playedTime = 8;
			data.rank = PlayerModel.Rank.D;
			data.positionInRank = 9;
			data.passwordChangeKey = "PASS";

			BitStream stream = new BitStream(true);
			BitStreamSerializer(stream, data);

			// The reader wraps the writer's _data buffer, so the copy decodes exactly the bytes
			// BitStreamSerializer produced, starting with the version byte.
			BitStream reader = new BitStream(stream._data, true);
			PlayerModel copy = (PlayerModel) BitStreamDeserializer(reader);

			Assert.AreEqual(copy.handle, data.handle);
			Assert.AreEqual(copy.email, data.email);
			Assert.AreEqual(copy.subscribed, data.subscribed);
			Assert.AreEqual(copy.firstName, data.firstName);
			Assert.AreEqual(copy.lastName, data.lastName);
			Assert.AreEqual(copy.items, data.items);
			Assert.AreEqual(copy.itemBoxes, data.itemBoxes);
			Assert.AreEqual(copy.bays, data.bays);
			Assert.AreEqual(copy.GetLong("test1000"), data.GetLong("test1000"));
			Assert.AreEqual(copy.GetLong("test5000"), data.GetLong("test5000"));
			Assert.AreEqual(copy.credits, data.credits);
			Assert.AreEqual(copy.kills, data.kills);
			Assert.AreEqual(copy.deaths, data.deaths);
			Assert.AreEqual(copy.playedTime, data.playedTime);
			Assert.AreEqual(copy.rank, data.rank);
			Assert.AreEqual(copy.positionInRank, data.positionInRank);
			Assert.AreEqual(copy.passwordChangeKey, data.passwordChangeKey);
			Assert.AreEqual(copy.tournaments, data.tournaments);
			Assert.AreEqual(copy.ToString(), data.ToString());
		}
	}
}
