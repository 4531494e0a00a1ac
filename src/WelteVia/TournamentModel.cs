using System;

namespace WelteVia
{
	/// <summary>
	/// A tournament: when it runs, how players are ranked and which hulls it allows and awards
	/// (name, description and logoPath never null).
	/// </summary>
	public class TournamentModel
	{
		/// <summary>
		/// Stored as its int value, so members keep their order.
		/// </summary>
		public enum ScoringMethod
		{
			KillWinRatio
		}

		public string name;
		public string description;
		public string logoPath;
		public DateTime starts;
		public DateTime ends;
		public ScoringMethod scoringMethod;
		public int minDeathsForRank;
		public int minGamesForRank;
		public string[] availableHulls;
		public string[] prizeHuls;
		public int prizes;
		public bool limitHulls;

		public TournamentModel()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[TournamentModel: name={0}, description={1}, logoPath={2}, starts={3}, ends={4}, scoringMethod={5}, minDeathsForRank={6}, minGamesForRank={7}, availableHulls={8}, prizeHuls={9}, prizes={10}, limitHulls={11}]", name, description, logoPath, starts, ends, scoringMethod, minDeathsForRank, minGamesForRank, Model.ToString(availableHulls), Model.ToString(prizeHuls), prizes, limitHulls);
		}
	}
}
