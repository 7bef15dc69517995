using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// The leaderboard sheet: one row per mission scene, named after the scene.
	/// </summary>
	public sealed class Leaderboard
	{
		private static Leaderboard instance = new Leaderboard ();

		public static Leaderboard Instance
		{
			get { return instance; }
		}

		public List<LeaderboardRow> Rows = new List<LeaderboardRow> ();
		private List<string> rowNames = new List<string> ();

		private Leaderboard ()
		{
			for (int i = 1; i <= 5; ++i)
				Add ("Mission" + i, Configuration.LEADERBOARDID.PG_CAMPAIGN + i);
			for (int i = 1; i <= 2; ++i)
				Add ("Bonus" + i, Configuration.LEADERBOARDID.PG_BONUS + i);
		}

		private void Add (string name, string appleID)
		{
			rowNames.Add (name);
			Rows.Add (new LeaderboardRow (appleID, "leaderboard_" + name.ToLower ()));
		}

		/// <summary>
		/// The row of that scene, or null.
		/// </summary>
		public LeaderboardRow GetRow (string rowName)
		{
			int index = rowNames.IndexOf (rowName);
			return index < 0 ? null : Rows[index];
		}
	}
}
