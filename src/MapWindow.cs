/*
 * Drives the mission map window. While the window is shown it keeps the star-count label current.
 * The start button's click runs StartGameLoading, which retracts the description panel and this
 * window, opens the loading screen and loads the scene of the mission selected in ProgressManager.
 * It then saves progress and hides the window. Start waits for ProgressManager before wiring that
 * click, and OnDestroy removes the handler. UpdateMissionButtons refreshes every
 * MissionSelectButton under this window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapWindow : MonoBehaviour {

	// the purpose of this enum is to determine which mission set to show when enabling a panel.
	public enum MissionType
	{
		CAMPAIGN = 0,
		BONUS
	}
	[System.Serializable]
	public class MedalObjective {
		public UILabel description;
		public UISprite medalIcon;
	}
	[System.Serializable]
	public class MissionSelection {
		public MissionType missionType;
		public MissionFaction faction;
		public GameObject missionPanel;
	}

	public UIButton startMission;

	public DescriptionPanel descriptionPanel;
	public UILabel medalsLabel;	
	public GameObject[] campaignMissionsSet;

	public MissionSelection[]	missionSets;
	public GameObject			backButton;

	private MissionSelection						currentMissionSetSelection;
	private MissionSelectButton[]					ngCampaingBtns;

	private string sceneToLoad;
	public int currentStarCount;

	private ProgressManager.MissionType				missionType;
	private List<ProgressManager.MissionConfig.Mission>				selectedMissionSet;

	//need to access the tween component
	private TweenPosition tweenPosition;
	
	void UpdateLabels(UITweener tween)
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Refreshes the star count every frame, and both null checks let this run before
		// ProgressManager exists.
		if (medalsLabel != null && ProgressManager.singleton != null)
			medalsLabel.text = ProgressManager.singleton.GetCurrentStarCount().ToString();
	}
    void OnEnable()
    {
        NGUIManager.singleton.ShowWindow("HangarMenu", false);
        medalsLabel.text = ProgressManager.singleton.GetCurrentStarCount().ToString();
        // Once the game session has ended, the back button's ShowWindow is disabled, so its
        // OnClick returns without acting.
        if (SessionManager.Instance.CurrentSessionState == SessionManager.GameState.GameSessionEnded)
        {
            backButton.GetComponent<ShowWindow>().enabled = false;
        }
        else
        {
            backButton.GetComponent<ShowWindow>().enabled = true;
        }
    }
	void Awake()
	{
		tweenPosition = GetComponent<TweenPosition> ();		
	}
	
	IEnumerator Start()
	{
		// Polls once per frame until ProgressManager has been created, because the click handler
		// and mission data depend on it.
		while( ProgressManager.singleton == null)
			yield return null;

        if (startMission)
            UIEventListener.Get(startMission.gameObject).onClick += StartGame;
		
		yield break;
	}
	public List<ProgressManager.MissionConfig.Mission> CurrentMissionSet
	{
		get { return selectedMissionSet; }
	}
	void OnDestroy()
	{
		if( startMission )
			UIEventListener.Get(startMission.gameObject).onClick -= StartGame;
	}

	void StartGame(GameObject go)
	{
        if (SessionManager.Instance != null)
        {
            // The session's bucks are added to the bank before the mission loads.
            ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, SessionManager.Instance.GetCurrentBucks());
        }

        // Coroutines can only be started on an active object, so the window is reactivated if
        // hidden.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(StartGameLoading());

	}
	
	void DisableDescWindow(UITweener tween)
	{
	    tween.gameObject.SetActive(false);
	}
	
	IEnumerator StartGameLoading()
	{
		TweenPosition descTweenPosition = descriptionPanel.GetComponent<TweenPosition>();
		
		if( descTweenPosition != null )
		{
			descTweenPosition.Play(false);
		}
		
		// Waits while the description panel's tween component is still enabled, then hides the
		// panel.
		while( descTweenPosition != null && descTweenPosition.enabled)
		{
			yield return null;
		}
		descriptionPanel.gameObject.SetActive(false);

		tweenPosition.Play (false);
        SoundManager.singleton.StopMusic();
        SoundManager.singleton.Play("MissionIntro");
        
        NGUIManager.singleton.CloseAllActiveWindows();
		LoadingScreen loadingScreen = (LoadingScreen)NGUIManager.singleton.ShowWindow("LoadingScreen",true);
		if( loadingScreen)
		{
			// Will signify the background and which window to load
			loadingScreen.LevelLoaded(false);
			
			//Tween position for the loadingscreen itself.
			TweenPosition loadingTween = loadingScreen.GetComponent<TweenPosition>();
			loadingTween.Play(true);
		}
        // Gives the loading screen one second to tween in before the level load starts.
        yield return new WaitForSeconds(1);

        SoundManager.singleton.ClearPool();

        // Asynchronous loading is used only with a Pro license; otherwise LoadLevel loads the
        // scene synchronously.
        if (Application.HasProLicense())
        {
            AsyncOperation asyncOP = Application.LoadLevelAsync(ProgressManager.singleton.selectedMission.sceneToLoad);
            while (!asyncOP.isDone)
            {
                yield return null;
            }
        }
        else
        {
            Application.LoadLevel(ProgressManager.singleton.selectedMission.sceneToLoad);
        }



        ProgressManager.singleton.Save();
		System.GC.Collect();
				
		// Loaded level needs to be set correctly so level one wont show loading again
		loadingScreen.LevelLoaded(true);
		
        sceneToLoad = null;

        // An available ad is shown unless both CanShowAds and IsMission5Passed are stored as 1.
        if (PlayerPrefs.GetInt("CanShowAds") == 1 && PlayerPrefs.GetInt("IsMission5Passed") == 1)
        {
        }
        else
        {
            if (UnityEngine.Advertisements.Advertisement.availableCount > 0)
            {
                UnityEngine.Advertisements.Advertisement.Show();
            }
        }
        
        // Hide this window
		gameObject.SetActive(false);
		
	}
	public void UpdateMissionButtons()
	{
		// Passing true includes inactive children, so buttons on hidden panels are refreshed too.
		MissionSelectButton[] btns = GetComponentsInChildren<MissionSelectButton>(true);	
		foreach( MissionSelectButton btn in btns)
		{
			btn.UpdateMissions();
		}
		
		UpdateLabels (null);
	}
	string GetStarDescription(ProgressManager.StarType type, string passValue)
	{
		// Returns the first matching entry's description with passValue appended, for example
		// "Finish under " plus "60" gives "Finish under 60". Returns null when no entry matches.
		foreach( ProgressManager.StarTypesStrings starTypeStr in ProgressManager.singleton.starDescriptions )
		{
			if(starTypeStr.starType == type)
			{
                string desc = starTypeStr.description;
                desc += passValue;
                return desc;
			}
		}
		
		return null; 
	}
}
