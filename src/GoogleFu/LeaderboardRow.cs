namespace GoogleFu
{
	[System.Serializable]
	public class LeaderboardRow
	{
		public string _APPLEID;
		public string _GOOGLEPLAY;

		public LeaderboardRow (string __APPLEID, string __GOOGLEPLAY)
		{
			_APPLEID = __APPLEID;
			_GOOGLEPLAY = __GOOGLEPLAY;
		}
	}
}
