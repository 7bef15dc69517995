/*
 * Pause window: showing it freezes game time, and its three buttons resume play, reload the
 * current level behind the loading screen, or return to the menu scene. Each of these three paths
 * sets timeScale back to 1.
 */
using UnityEngine;
using System.Collections;

public class HUDPause : WindowBehaviour
{
	public GameObject restartLevel_btn;
	public GameObject backToMenuButton;
	public GameObject resumeGameButton;
	
	public override void OnShow()
	{
		// A timeScale of zero stops all scaled time, including HUD animations, until resume,
		// restart or back to menu sets it back to 1.
		Time.timeScale = 0;
	}
	// Use this for initialization
	void Start ()
	{
		if (this.restartLevel_btn != null)
		{
			UIEventListener.Get(this.restartLevel_btn).onClick += this.RestartLevel;
		}

		// The menu and resume buttons are found by name as UIBehaviour elements, whose events
		// relay NGUI clicks.
		UIBehaviour menuBtn = FindElement ("MainMenu_btn");
		UIBehaviour resumeBtn = FindElement ("Resume_btn");

		if (menuBtn != null) {
			menuBtn.OnClickEvent+=ToMainMenu;
		}
		if (resumeBtn != null) {
			resumeBtn.OnClickEvent+=ResumeGame;
		}
	}

	void ToMainMenu (UIBehaviour element)
	{
		NGUIManager.singleton.CloseAllActiveWindows ();
		NGUIManager.singleton.ShowWindow ("HangarMenu", true);
		Application.LoadLevelAsync ("Menu");
		Time.timeScale = 1;
	}

	public void ResumeGame(UIBehaviour element)
	{

		Show (false);
		NGUIManager.singleton.ShowWindow ("HUD", true);
		Time.timeScale = 1;		
	}
	void RestartLevel(GameObject go)
	{
		StartCoroutine (StartLevelRestart ());
		// Set right after the coroutine starts, which runs here only up to its first wait. The
		// one-second WaitForSeconds below therefore counts in unfrozen time; at a timeScale of 0
		// it would never finish.
		Time.timeScale =1;
	}	

	System.Collections.IEnumerator StartLevelRestart ()
	{
		LoadingScreen loadingScreen = NGUIManager.singleton.ShowWindow ("LoadingScreen", true) as LoadingScreen;
		if (loadingScreen)
		{
			// Marks the level as not ready, so the loading screen ignores taps until the reload
			// completes.
			loadingScreen.LevelLoaded(false);
			TweenPosition loadingTween = loadingScreen.GetComponent<TweenPosition>();
			loadingTween.Play (true);
		}

		yield return new WaitForSeconds(1f);

		// Uses an async load where the Pro license allows it, and a blocking load otherwise.
		if(Application.HasProLicense())
		{
			AsyncOperation asyncOP = Application.LoadLevelAsync (Application.loadedLevel);
			while(!asyncOP.isDone)
			{
				yield return 0;
			}
		}else
		{
			Application.LoadLevel(Application.loadedLevel);
		}

		
		loadingScreen.LevelLoaded(true);
		
		Show(false);
	}
}
