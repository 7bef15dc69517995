// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform). No sign-in and no UI: it keeps the id of the
// leaderboard last asked for.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public string LeaderboardShown { get; set; }

		public void ShowLeaderboardUI(string leaderboardId)
		{
			LeaderboardShown = leaderboardId;
		}
	}
}
