// Stand-in for the Unity engine's Social API (sign-in and achievements): the local user signs in on request, and the
// achievement progress reported while signed in is kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; internal set; }

			public void Authenticate (Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
					callback(true);
			}
		}

		static LocalUser s_User = new LocalUser();
		internal static readonly List<KeyValuePair<string, double>> reported = new List<KeyValuePair<string, double>>();

		public static ILocalUser localUser { get { return s_User; } }

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (s_User.authenticated)
				reported.Add(new KeyValuePair<string, double>(achievementID, progress));
			if (callback != null)
				callback(s_User.authenticated);
		}

		internal static void Reset ()
		{
			s_User = new LocalUser();
			reported.Clear();
		}
	}
}
