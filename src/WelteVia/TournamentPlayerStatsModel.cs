namespace WelteVia
{
	/// <summary>
	/// One player's standing in a tournament.
	/// </summary>
	public class TournamentPlayerStatsModel
	{
		/// <summary>
		/// Stored as its int value, so members keep their order.
		/// </summary>
		public enum Rank
		{
			A,B,C,D,E
		}

		public int games;
		public int kills;
		public int deaths;
		public int position;
		public float rankPosition;
		public Rank rank;

		public TournamentPlayerStatsModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[TournamentPlayerStatsModel: games={0}, kills={1}, deaths={2}, position={3}, rankPosition={4}, rank={5}]", games, kills, deaths, position, rankPosition, rank);
		}
	}
}
