/*
 * Converts TournamentStatsModel to and from a BitStream: a version byte, the game count, A_B and
 * B_C, then two nullable arrays written through SerializerDB helpers. BitStreamDeserializer1 reads
 * them back in the same order, and DataTest checks a round trip.
 */
using uGameDB;
using NUnit.Framework;

namespace WelteVia {
	[TestFixture]
	public class TournamentStatsModelSerializerDB {
		private const byte V = 1;

		public static void BitStreamSerializer(BitStream stream, object instance, params object[] args) {
				TournamentStatsModel data = (TournamentStatsModel) instance;
				stream.WriteByte(V); //v1
		
				stream.WriteInt32(data.games); //v1
				// A_B and B_C are widened to doubles on write and cast back to float on read.
				stream.WriteDouble(data.A_B); //v1
				stream.WriteDouble(data.B_C); //v1
				// bestRanks and bestPlayers may be null. Each helper writes a presence flag and,
				// when it is set, a length followed by the elements.
				SerializerDB.WriteFloatsSafe(stream, data.bestRanks); //v1
				SerializerDB.WriteStringsSafe(stream, data.bestPlayers); //v1
		}

		public static object BitStreamDeserializer(BitStream stream, params object[] args) {
				byte v = stream.ReadByte();
				
				if (v == 1) return BitStreamDeserializer1(stream); //v1
				
				throw new UnityEngine.UnityException("Unknown version " + v);
		}

		private static TournamentStatsModel BitStreamDeserializer1(BitStream stream) {
			TournamentStatsModel model = new TournamentStatsModel(){
				games = stream.ReadInt32() , //v1
				A_B = (float) stream.ReadDouble() , //v1
				B_C = (float) stream.ReadDouble() , //v1
				bestRanks = WelteVia.SerializerDB.ReadFloatsSafe(stream), //v1
				bestPlayers = WelteVia.SerializerDB.ReadStringsSafe(stream), //v1
			};
			return model;
		}
		
		
		[Test]
		public static void DataTest() {
			TournamentStatsModel data = new TournamentStatsModel();
			data.games = 1;
			data.A_B = 2.5f;
			data.B_C = 3f;
			data.bestRanks = new float[] {0.1f, 0.2f};
			data.bestPlayers = new string[] {"p1", "p2"};

			BitStream stream = new BitStream(true);
			BitStreamSerializer(stream, data);

			BitStream reader = new BitStream(stream._data, true);
			TournamentStatsModel copy = (TournamentStatsModel) BitStreamDeserializer(reader);

			Assert.AreEqual(copy.games, data.games);
			Assert.AreEqual(copy.A_B, data.A_B);
			Assert.AreEqual(copy.B_C, data.B_C);
			// NUnit compares these arrays element by element, so 0.1f and 0.2f must come back
			// exactly after the double round trip.
			Assert.AreEqual(copy.bestRanks, data.bestRanks);
			Assert.AreEqual(copy.bestPlayers, data.bestPlayers);
		}
	}
}
