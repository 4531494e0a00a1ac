/*
 * Converts TournamentPlayerStatsModel to and from a BitStream as a version byte followed by games,
 * kills, deaths, rank position, rank and position; DataTest round-trips one instance and compares
 * each field.
 */
using uGameDB;
using NUnit.Framework;

namespace WelteVia {
	[TestFixture]
	public class TournamentPlayerStatsModelSerializerDB {
		private const byte V = 1;

		public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
				TournamentPlayerStatsModel data = (TournamentPlayerStatsModel) instance;
				stream.WriteByte(V); //v1
		
				stream.WriteInt32(data.games); //v1
				stream.WriteInt32(data.kills); //v1
				stream.WriteInt32(data.deaths); //v1
				// rankPosition is written as a double and narrowed to float on read, which is
				// exact for a float source such as the test's 0.5f.
				stream.WriteDouble(data.rankPosition); //v1
				// The rank enum is stored as its Int32 value. The cast on read does no range
				// check, so undefined integers pass through unchanged.
				stream.WriteInt32((int) data.rank); //v1
				stream.WriteInt32(data.position); //v1
		}

		public static object BitStreamDeserializer(BitStream stream, params object[] args) {
				byte v = stream.ReadByte();
				
				// Only version 1 is accepted; any other leading byte throws.
				if (v == 1) return BitStreamDeserializer1(stream); //v1
				
				throw new UnityEngine.UnityException("Unknown version " + v);
		}

		private static TournamentPlayerStatsModel BitStreamDeserializer1(BitStream stream) {
			TournamentPlayerStatsModel model = new TournamentPlayerStatsModel(){
				games = stream.ReadInt32() , //v1
				kills = stream.ReadInt32() , //v1
				deaths = stream.ReadInt32() , //v1
				rankPosition = (float) stream.ReadDouble() , //v1
				rank = (TournamentPlayerStatsModel.Rank) stream.ReadInt32() , //v1
				position = stream.ReadInt32() , //v1
			};
			return model;
		}
		
		
		[Test]
		public static void DataTest() {
			TournamentPlayerStatsModel data = new TournamentPlayerStatsModel();
			data.games = 1;
			data.kills = 2;
			data.deaths = 3;
			data.rankPosition = 0.5f;
			data.rank = TournamentPlayerStatsModel.Rank.B;
			data.position = 6;

			BitStream stream = new BitStream(true);
			BitStreamSerializer(stream, data);

			BitStream reader = new BitStream(stream._data, true);
			TournamentPlayerStatsModel copy = (TournamentPlayerStatsModel) BitStreamDeserializer(reader);

			Assert.AreEqual(copy.games, data.games);
			Assert.AreEqual(copy.kills, data.kills);
			Assert.AreEqual(copy.deaths, data.deaths);
			Assert.AreEqual(copy.rankPosition, data.rankPosition);
			Assert.AreEqual(copy.rank, data.rank);
			Assert.AreEqual(copy.position, data.position);
		}
	}
}
