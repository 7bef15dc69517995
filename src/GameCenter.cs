using UnityEngine;

/// <summary>
/// Achievements through the platform's social service. It lives on its own object, made on first
/// use, and asks the local user to sign in when it wakes; progress may be reported either way.
/// </summary>
public class GameCenter : MonoBehaviour
{
	private static GameCenter m_instance;

	public static GameCenter Instance
	{
		get
		{
			if (m_instance == null)
			{
				new GameObject ("GameCenter").AddComponent<GameCenter> ();
			}
			return m_instance;
		}
	}

	void Awake ()
	{
		m_instance = this;
		DontDestroyOnLoad (gameObject);
		Social.localUser.Authenticate (success => { });
	}

	public bool IsUserAuthenticated ()
	{
		return Social.localUser.authenticated;
	}

	public void ReportAchievementProgress (string id, double progress)
	{
		Social.ReportProgress (id, progress, success => { });
	}

	/// <summary>
	/// The Google Play id of that achievement row.
	/// </summary>
	public static string Achievement (GoogleFu.AchievementID.rowIds row)
	{
		return GoogleFu.AchievementID.Instance.GetRow (row)._GOOGLEPLAY;
	}
}
