using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// The leaderboard sheet: one row per mission scene, named after the scene.
	/// </summary>
	public sealed class Leaderboard
	{
		public static readonly Leaderboard Instance = new Leaderboard ();

		private Dictionary<string, LeaderboardRow> rows = new Dictionary<string, LeaderboardRow> ();

		private Leaderboard ()
		{
			foreach (string name in new string[] { "Mission1", "Mission2", "Mission3", "Mission4", "Mission5", "Bonus1", "Bonus2" })
				rows[name] = new LeaderboardRow ("leaderboard_" + name.ToLower ());
		}

		/// <summary>
		/// The row of that scene, or null.
		/// </summary>
		public LeaderboardRow GetRow (string rowName)
		{
			LeaderboardRow row;
			rows.TryGetValue (rowName, out row);
			return row;
		}
	}
}
