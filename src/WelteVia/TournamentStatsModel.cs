namespace WelteVia
{
	/// <summary>
	/// A tournament's standings: games played, the A/B and B/C rank thresholds and the best ranks
	/// with their players, index by index.
	/// </summary>
	public class TournamentStatsModel
	{
		public int games;
		public float A_B;
		public float B_C;
		public float[] bestRanks;
		public string[] bestPlayers;

		public TournamentStatsModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[TournamentStatsModel: games={0}, A_B={1}, B_C={2}, bestRanks={3}, bestPlayers={4}]", games, A_B, B_C, Model.ToString(bestRanks), Model.ToString(bestPlayers));
		}
	}
}
