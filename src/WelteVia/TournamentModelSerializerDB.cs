/*
 * Converts TournamentModel to and from a BitStream as a version byte followed by the text fields,
 * the two dates, the scoring settings, the two hull lists and the prize fields, in a fixed order.
 * The deserializer dispatches on the version byte to BitStreamDeserializer1, which reads the
 * fields back in exactly that order. DataTest round-trips one populated instance and compares each
 * field.
 */
using System;
using uGameDB;
using NUnit.Framework;

namespace WelteVia {
	[TestFixture]
	public class TournamentModelSerializerDB {
		private const byte V = 1;

		public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
				TournamentModel data = (TournamentModel) instance;
				stream.WriteByte(V); //v1
		
				// The three text fields use plain WriteString with no presence flag, while the two
				// hull lists go through WriteStringsSafe and may be null.
				stream.WriteString(data.name); //v1
				stream.WriteString(data.description); //v1
				stream.WriteString(data.logoPath); //v1
				stream.WriteDateTime(data.starts); //v1
				stream.WriteDateTime(data.ends); //v1
				// The scoring method enum is stored as its Int32 value and cast back on read, so
				// the enum's numeric values are part of the stored format.
				stream.WriteInt32((int) data.scoringMethod); //v1
				stream.WriteInt32(data.minDeathsForRank); //v1
				stream.WriteInt32(data.minGamesForRank); //v1
				SerializerDB.WriteStringsSafe(stream, data.availableHulls); //v1
				SerializerDB.WriteStringsSafe(stream, data.prizeHuls); //v1
				stream.WriteInt32(data.prizes); //v1
				stream.WriteBoolean(data.limitHulls); //v1
		}

		public static TournamentModel BitStreamDeserializer(BitStream stream, params object[] args) {
				byte v = stream.ReadByte();
				
				if (v == 1) return BitStreamDeserializer1(stream); 
				
				throw new UnityEngine.UnityException("Unknown version " + v);
		}

		private static TournamentModel BitStreamDeserializer1(BitStream stream) {
			TournamentModel model = new TournamentModel(){
				name = stream.ReadString() , 
				description = stream.ReadString() , 
				logoPath = stream.ReadString() , 
				starts = stream.ReadDateTime() , 
				ends = stream.ReadDateTime() , 
				scoringMethod = (TournamentModel.ScoringMethod) stream.ReadInt32() , 
				minDeathsForRank = stream.ReadInt32() , 
				minGamesForRank = stream.ReadInt32() , 
				availableHulls = WelteVia.SerializerDB.ReadStringsSafe(stream), 
				prizeHuls = WelteVia.SerializerDB.ReadStringsSafe(stream), 
				prizes = stream.ReadInt32() , 
				limitHulls = stream.ReadBoolean() , 
			};
			return model;
		}
		
		
		[Test]
		public static void DataTest() {
			TournamentModel data = new TournamentModel();
			data.name = "name";
			data.description = "descriptoin";
			data.logoPath = "logo";
			// new DateTime() is the minimum DateTime, so these dates fall one and two days after
			// it, giving WriteDateTime and ReadDateTime known values.
			data.starts = new DateTime().AddDays(1);
			data.ends = new DateTime().AddDays(2);
			data.scoringMethod = TournamentModel.ScoringMethod.KillWinRatio;
			data.minDeathsForRank = 5;
			data.minGamesForRank = 6;
			data.availableHulls = new string[] {"H1", "H2"};
			data.prizeHuls = new string[] {"H3", "H4"};
			data.prizes = 10;
			data.limitHulls = false;

			BitStream stream = new BitStream(true);
			BitStreamSerializer(stream, data);

			BitStream reader = new BitStream(stream._data, true);
			TournamentModel copy = BitStreamDeserializer(reader);

			Assert.AreEqual(copy.name, data.name);
			Assert.AreEqual(copy.description, data.description);
			Assert.AreEqual(copy.logoPath, data.logoPath);
			Assert.AreEqual(copy.starts, data.starts);
			Assert.AreEqual(copy.ends, data.ends);
			Assert.AreEqual(copy.scoringMethod, data.scoringMethod);
			Assert.AreEqual(copy.minDeathsForRank, data.minDeathsForRank);
			Assert.AreEqual(copy.minGamesForRank, data.minGamesForRank);
			// NUnit's AreEqual compares arrays element by element, so this checks the contents and
			// not reference identity.
			Assert.AreEqual(copy.availableHulls, data.availableHulls);
			Assert.AreEqual(copy.prizeHuls, data.prizeHuls);
			Assert.AreEqual(copy.prizes, data.prizes);
			Assert.AreEqual(copy.limitHulls, data.limitHulls);
			Assert.AreEqual(copy.ToString(), data.ToString());
		}
	}
}
