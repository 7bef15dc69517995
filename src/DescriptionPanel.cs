/*
 * Fills a mission detail panel from the mission chosen in ProgressManager, and opens that
 * mission's Google Play leaderboard when asked. Each time the panel is enabled, a coroutine waits
 * until a mission is selected. It then writes the mission's title, description and objectives into
 * the labels and sets up the three medal rows. The medal rows and the mission's star list are read
 * at indexes 0 to 2, so both must hold at least three entries in the same order.
 */
using UnityEngine;

public class DescriptionPanel : MonoBehaviour
{
	public UILabel missionTitleLabel;
	public UILabel missionDescLabel;
	public UILabel mainObjectiveLabel;
	public UILabel secondaryObjectiveLabel;
	public UILabel ThirdObjectiveLabel;
	/// <summary>
	/// One entry per medal row; entry i shows star i of the selected mission.
	/// </summary>
	public MedalObjective[] medalObjectives;
	public UIButton showLeaderBoard;

	[System.Serializable]
	public class MedalObjective
	{
		public UILabel descriptionLabel;
		public UISprite medalIconSprite;
	}

	void Awake()
	{
		// Wired once in Awake; each click on the button runs HandleLeaderboard.
		UIEventListener.Get (this.showLeaderBoard.gameObject).onClick += HandleLeaderboard;
	}

	void HandleLeaderboard (GameObject go)
	{
		// The leaderboard row is looked up by the mission's scene name, and the row's Google Play
		// id picks the board to open.
		GoogleFu.LeaderboardRow leaderboardRow = GoogleFu.Leaderboard.Instance.GetRow (ProgressManager.singleton.selectedMission.sceneToLoad);
		GooglePlayGames.PlayGamesPlatform.Instance .ShowLeaderboardUI (leaderboardRow._GOOGLEPLAY);
	}

	void OnEnable()
	{
		// The coroutine restarts on every enable, so the panel refreshes each time it is shown
		// after the selection changed.
		StartCoroutine (UpdateInfo ());
	}

	System.Collections.IEnumerator UpdateInfo()
	{
		// Polls once a frame; the labels keep their old text until a mission has been selected.
		while (ProgressManager.singleton.selectedMission == null)
		{
			yield return 0;
		}

		ProgressManager.MissionConfig.Mission selectedMission = ProgressManager.singleton.selectedMission;
		if (selectedMission != null)
		{
			missionDescLabel.text = selectedMission.description;

			missionTitleLabel.text = selectedMission.title;
			mainObjectiveLabel.text = selectedMission.mainObjectives;
			secondaryObjectiveLabel.text = selectedMission.secondaryObjectives;

			medalObjectives [0].descriptionLabel.text = ProgressManager.singleton.GetStarDescription (selectedMission.stars [0].starType, selectedMission.stars [0].starPassValue);
			medalObjectives [1].descriptionLabel.text = ProgressManager.singleton.GetStarDescription (selectedMission.stars [1].starType, selectedMission.stars [1].starPassValue);
			medalObjectives [2].descriptionLabel.text = ProgressManager.singleton.GetStarDescription (selectedMission.stars [2].starType, selectedMission.stars [2].starPassValue);

			medalObjectives [0].medalIconSprite.spriteName = GetStarIcon (selectedMission.stars [0].starType);
			medalObjectives [1].medalIconSprite.spriteName = GetStarIcon (selectedMission.stars [1].starType);
			medalObjectives [2].medalIconSprite.spriteName = GetStarIcon (selectedMission.stars [2].starType);
		
		
			// Earned medals are drawn in white and unearned ones in gray.
			if (!selectedMission.stars [0].isPassed)
			{
				medalObjectives [0].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives [0].medalIconSprite.color = Color.white;
			}
		
			if (!selectedMission.stars [1].isPassed)
			{
				medalObjectives [1].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives [1].medalIconSprite.color = Color.white;
			}
		
			if (!selectedMission.stars [2].isPassed)
			{
				medalObjectives [2].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives [2].medalIconSprite.color = Color.white;
			}
		}
	}

	string GetStarIcon (ProgressManager.StarType starType)
	{
		// Sprite names follow the star type's enum name, so DONT_DIE maps to
		// "Icon_Medal_DONT_DIE"; a new star type needs an atlas sprite with the matching name.
		return "Icon_Medal_" + starType.ToString ();
	}
}
