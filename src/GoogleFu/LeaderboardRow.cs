/*
 * Holds one leaderboard id, such as "leaderboard_mission1" for Mission1.
 */
namespace GoogleFu
{
	[System.Serializable]
	public class LeaderboardRow
	{
		public string _GOOGLEPLAY;

		public LeaderboardRow (string __GOOGLEPLAY)
		{
			_GOOGLEPLAY = __GOOGLEPLAY;
		}
	}
}
