/*
 * Holds a player's account details, counters, named long values, rank, item bank and bays. Named
 * values live in a dictionary read through GetLong and written through SetLong.
 */
using System.Collections.Generic;

namespace WelteVia
{
	public class PlayerModel
	{
		private const int ITEM_BANK_SIZE = 100;

		//Acocunt
		public string handle;
		public string email;
		public bool subscribed;
		public string firstName;
		public string lastName;

		public long credits;
		public long kills;
		public long deaths;
		public long playedTime;

		public string passwordChangeKey;

		//Inventory
		public List<string> tournaments = new List<string>();
		public Dictionary<string,long> values = new Dictionary<string,long>();

		public enum Rank {A,B,C,D,E};

		public Rank rank;
		public long positionInRank;

		/// <summary>
		/// Item bank is a single row of 100 stack slots, created empty (all null) with the model.
		/// </summary>
		public StackItemModel[,] items = new StackItemModel[1,ITEM_BANK_SIZE];
		public BoxItemModel[] itemBoxes;

		public BayModel[] bays = new BayModel[0];

		public PlayerModel ()
		{
		}

		public long GetLong(string name)
		{
			// A missing name reads as 0, so unset counters need no initialization.
			if(values.ContainsKey(name))return values[name];
			return 0;
		}

		public void SetLong(string name, long value)
		{
			// Removing first makes SetLong an overwrite, since Dictionary.Add throws on an
			// existing key.
			if(values.ContainsKey(name))
				values.Remove(name); 
			values.Add(name, value);
		}

		public override string ToString ()
		{
			return string.Format ("[PlayerModel: handle={0}, email={1}, subscribed={2}, firstName={3}, lastName={4}, credits={5}, items={6}, itemBoxes={7}, bays={8}, values={9}, tournaments={10}, playedTime={11}, rank={12}, positionInRank={13}]", handle, email, subscribed, firstName, lastName, credits, items, Model.ToString(itemBoxes), Model.ToString(bays), Model.ToString(values), Model.ToString(tournaments), playedTime, rank, positionInRank);
		}
	}
}
