// Stand-in for GameAnalytics (GA). Nothing is sent anywhere: Events keeps every event, in order, as
// "name", "name=value" (design) or "name currency amount" (business).
using System.Collections.Generic;
using System.Globalization;

public static class GA
{
	public static readonly List<string> Events = new List<string>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Events.Add(eventName);
			}

			public static void NewEvent(string eventName, float value)
			{
				Events.Add(eventName + "=" + value.ToString(CultureInfo.InvariantCulture));
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Events.Add(eventName + " " + currency + " " + amount);
			}
		}
	}
}
