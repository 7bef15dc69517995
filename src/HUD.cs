/*
 * Drives the in-game HUD: score, bucks, lives, multiplier, wave progress, respawn timer and three
 * medal objective icons. Start is a coroutine that waits for the UI camera, the level load and the
 * player ship. It then moves the session from PreWarmUp to WarmUp with the mission intro, and it
 * reads each medal's threshold. Once a ship is known, Update refreshes every element each frame,
 * and the pause button swaps the HUD for the pause window. OnDisable clears isStarted, so the next
 * OnShow runs the setup again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class HUD : WindowBehaviour
{
	public bool enableKeysInEditor = true;
	public GameObject respawnTimer;
	public UISprite respawnFill;
	List<GameObject> lifes= new List<GameObject>();
	
	public UILabel scoreLabel;
	public UILabel bucksLabel;
	public UILabel lifesLabel;
	public MultiplierElement multiplierLabel;
	/// <summary>
	/// The last integer multiplier seen; a change in it triggers the multiplier pulse in Update.
	/// </summary>
	int currentMultiplier=1;
	public UILabel survivalTimerLabel;
	public MissionBeginText missionBeginText;
	public UIPanel missionNumberAnimation;
	public UISprite multiplierSlider;
	public UISlider waveMeter;
	public UILabel waveLabel;
	public GameObject waveStartingInfo;
	public UIGrid lifesGrid;
	public GameObject pause_btn;
	public UISprite pickupAnimationSprite;
	private UISprite pickupAnimationInstance;

	private Stats playerStats;
	private PlayerShip playerShip;
	/// <summary>
	/// Guards the one-time part of Start, and is cleared in OnDisable so the HUD sets itself up
	/// again when it is shown again.
	/// </summary>
	private bool isStarted=false;
	private GameObject specialPickupObject;

	public UISprite firstObjectiveIcon, secondObjectiveIcon, thirdObjectiveIcon;
	public UISprite firstObjectiveIconBG, secondObjectiveIconBG, thirdObjectiveIconBG;

	/// <summary>
	/// Pass values of the three medals. Start fills them only for star types that are measured
	/// against a number; other types leave them at 0, and CheckStarPassValue does not read them.
	/// </summary>
	float firstObjective, secondObjective, thirdObjective;
	
	System.Collections.IEnumerator Start ()
	{
		// Only the setup inside this block is guarded; the objective icons and thresholds below
		// are refreshed on every run of Start.
		if (!this.isStarted)
		{		
			// Waits frame by frame, because the UI camera may not exist yet right after a scene
			// load.
			while (UICamera.current == null)
			{
				yield return 0;
			}
			// Multi-touch stays on during play; HangarMenu turns it off when it is enabled.
			UICamera.current.allowMultiTouch = true;
			currentMultiplier = (int)SessionManager.Instance.GetScoreMultiplier();

			if (waveStartingInfo) {
				waveStartingInfo.SetActive(false);	
			}

			// Set before the waits below, so an OnShow that arrives during them does not start a
			// second setup.
			this.isStarted = true;

			// Holds the rest of the setup until the level has finished loading and the session has
			// a player ship.
			while (Application.isLoadingLevel || SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null)
			{
				yield return new WaitForEndOfFrame();
			}		
		
			this.playerShip = SessionManager.Instance.PlayerShip;
			if (this.playerShip != null)
			{
				// Clears any leftover movement direction, so the ship starts at rest.
				this.playerShip.SetMoveDir (Vector3.zero);
			}

			if(SessionManager.Instance.CurrentSessionState != SessionManager.GameState.Game_MainMenu)
			{
				// On the first show of a mission, the state advances to WarmUp and the intro plays
				// from its start; otherwise an intro that was hidden resumes from where it
				// stopped.
				if(SessionManager.Instance.CurrentSessionState == SessionManager.GameState.PreWarmUp)
				{
					SessionManager.Instance.CurrentSessionState = SessionManager.GameState.WarmUp;
					
					if(missionBeginText)
					{
						missionBeginText.gameObject.SetActive(true);
						missionBeginText.PlayAnimation();
					}
				}
				else if(missionBeginText && !missionBeginText.gameObject.activeSelf)
				{
					missionBeginText.gameObject.SetActive(true);
					missionBeginText.ContinuePlay();
				}
				// Every pass through setup adds the pause handler again, so the one added before
				// is taken off first.
				if (this.pause_btn != null)
				{
					UIEventListener.Get(this.pause_btn).onClick -= this.ShowPauseMenu;
					UIEventListener.Get(this.pause_btn).onClick += this.ShowPauseMenu;
				}
				if(respawnTimer)
				{
					respawnTimer.gameObject.SetActive(false);
				}
				// The mission number panel appears only while the session is still in WarmUp.
				if(missionNumberAnimation && SessionManager.Instance.CurrentSessionState == SessionManager.GameState.WarmUp && !missionNumberAnimation.gameObject.activeSelf)
				{
					missionNumberAnimation.gameObject.SetActive(true);
				}
			}
		}

		// Keyed on the session's starting state, so a session that starts in the main menu skips
		// the objective setup.
		if(SessionManager.Instance != null && SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
		{
			ProgressManager.MissionConfig.Mission selectedMission = ProgressManager.singleton.selectedMission;
			if (firstObjectiveIcon != null && firstObjectiveIconBG != null )
			{
				
				firstObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[0].starType);
				// The background sprite shows the same icon and the foreground starts full; Update
				// then sets the foreground fill from live progress.
				firstObjectiveIconBG.spriteName = firstObjectiveIcon.spriteName;
				firstObjectiveIcon.fillAmount = 1;
			}
			
			if (secondObjectiveIcon != null && secondObjectiveIconBG != null)
			{
				secondObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[1].starType);
				secondObjectiveIconBG.spriteName = secondObjectiveIcon.spriteName;
				secondObjectiveIcon.fillAmount = 1;
			}
			if (thirdObjectiveIcon != null && thirdObjectiveIconBG != null)
			{
				thirdObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[2].starType);
				thirdObjectiveIconBG.spriteName = thirdObjectiveIcon.spriteName;
				thirdObjectiveIcon.fillAmount = 1;
			}

			// Only these five types have a numeric pass value, and star i goes into the matching
			// threshold field.
			for(int i=0;i<selectedMission.stars.Length;++i)
			{
				if(selectedMission.stars[i].starType == ProgressManager.StarType.NO_DAMAGE_TO_COLONY ||
					selectedMission.stars[i].starType == ProgressManager.StarType.NO_DAMAGE_TO_SHIELD_GENERATOR || selectedMission.stars[i].starType == ProgressManager.StarType.NO_DAMAGE_TO_SHIELD ||
				   	selectedMission.stars[i].starType == ProgressManager.StarType.PASS_LEVEL_X_TIME ||
				   	selectedMission.stars[i].starType == ProgressManager.StarType.SCORE_AT_LEAST)
				{
					if(i==0)
					{
						firstObjective = Convert.ToSingle(selectedMission.stars[0].starPassValue);
					}else if(i==1)
					{
						secondObjective = Convert.ToSingle(selectedMission.stars[1].starPassValue);
					}else if(i==2)
					{
						thirdObjective = Convert.ToSingle(selectedMission.stars[2].starPassValue);
					}
				}
			}
		}
	}

	string GetStarIcon (ProgressManager.StarType starType)
	{
		return "Icon_Medal_" + starType.ToString ();
	}

	/// <summary>
	/// Sets a medal's fill to show progress. DONT_DIE and NO_TOWERS drop to 0 once failed and
	/// otherwise keep their fill; the other types compute the fill from the threshold every frame.
	/// </summary>
	void CheckStarPassValue(UISprite ObjectiveMedal, ProgressManager.StarType starType, float objective)
	{
		if(starType== ProgressManager.StarType.DONT_DIE)
		{
			
			if(SessionManager.Instance.DidPlayerDied)
			{
				DisableObjective(ObjectiveMedal);
			}
		}else if(starType== ProgressManager.StarType.NO_TOWERS)
		{
			
			if(SessionManager.Instance.DidPlayerUsedDefeces)
			{
				DisableObjective(ObjectiveMedal);
			}
		}else if(starType== ProgressManager.StarType.SCORE_AT_LEAST)
		{
			// Rises with the score toward the target: a score of 500 against a target of 2000
			// gives 0.25.
			ObjectiveMedal.fillAmount = SessionManager.Instance.GetCurrentScore()/objective;
		}
		else if(starType== ProgressManager.StarType.NO_DAMAGE_TO_COLONY)
		{
			DestroyableObject colony = SessionManager.Instance.CurrentPlanet.colony; 
			if(colony != null)
			{
				// The threshold is a percentage of max health, and the fill measures health above
				// it. With max 200 and objective 50 the threshold is 100, so health 150 gives 0.5
				// and full health gives 1.
				ObjectiveMedal.fillAmount = (colony.GetStats().health - colony.GetStats().GetMaxHealth()*(objective/100f))/(colony.GetStats().GetMaxHealth()*(objective/100f));
			}
		}else if(starType== ProgressManager.StarType.NO_DAMAGE_TO_SHIELD_GENERATOR || starType== ProgressManager.StarType.NO_DAMAGE_TO_SHIELD)
		{
			DestroyableObject shieldgenerator = SessionManager.Instance.CurrentPlanet.shieldGenerator; 
			if(shieldgenerator != null)
			{
				ObjectiveMedal.fillAmount = (shieldgenerator.GetStats().health - shieldgenerator.GetStats().GetMaxHealth()*(objective/100f))/(shieldgenerator.GetStats().GetMaxHealth()*(objective/100f));
			}
		}
		else if(starType== ProgressManager.StarType.PASS_LEVEL_X_TIME)
		{
			// Counts down over the allowed time: a limit of 120 and a session time of 30 give
			// 0.75.
			ObjectiveMedal.fillAmount = (objective - SessionManager.Instance.SessionTime)/objective;
		}
	}

	
	void DisableObjective(UISprite objective)
	{
		objective.fillAmount = 0;
	}
	
	/// <summary>
	/// Shows the wave announcement and replays its animation. In a fixed wave list, an index at or
	/// past the wave count is announced as the final wave.
	/// </summary>
	public void ShowNextWaveAnimation(int index)
	{
		if(waveStartingInfo)
		{
			if(!waveStartingInfo.activeSelf)
			{
				waveStartingInfo.SetActive(true);
			}
		
			if (!WaveManager.Instance.infiniteMode.enabled)
			{
				if(index < WaveManager.Instance.waves.Count)
				{
					UILabel label = waveStartingInfo.GetComponent<UILabel>();
					if(label)
					{
						label.text = "Wave "+index+" Approaching";
					}
				}else
				{
					UILabel label = waveStartingInfo.GetComponent<UILabel>();
					if(label)
					{
						label.text = "Final Wave is Approaching";
					}
				}
			}	
			else
			{
				UILabel label = waveStartingInfo.GetComponent<UILabel>();
				label.text = "Wave "+WaveManager.Instance.TotalWaves;
			}
			// Rewinding first lets the animation replay even if it is still running from the last
			// wave.
			waveStartingInfo.animation.Rewind();
			waveStartingInfo.animation.Play();
		}
	}

	/// <summary>
	/// Re-runs the setup coroutine when the window is shown after OnDisable has reset isStarted.
	/// </summary>
	public override void OnShow()
	{
		if(!isStarted)
		{
			StartCoroutine(Start());
		}
	}
	
	void ShowPauseMenu(GameObject go)
	{
		NGUIManager.singleton.ShowWindow("HUDPause", true);
		// Hides the HUD while the pause window is up; HUDPause shows it again on resume.
		Show(false);
	}

	void OnDestroy()
	{
		if (this.pause_btn != null)
		{
			UIEventListener.Get(this.pause_btn).onClick -= this.ShowPauseMenu;
		}
	}

	void OnDisable()
	{
		isStarted = false;
		if(respawnTimer)
		{
			respawnTimer.gameObject.SetActive(false);
		}
		if(missionBeginText)
		{
			missionBeginText.gameObject.SetActive(false);
		}
		if(missionNumberAnimation)
		{
			missionNumberAnimation.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing updates until Start has found the player ship, and nothing updates in the main
		// menu.
		if(SessionManager.Instance == null || playerShip == null || SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu)
		{
			return;
		}
		// A medal icon is hidden when its star was already earned; otherwise it is tracked every
		// frame.
		if(!ProgressManager.singleton.selectedMission.stars[0].isAlreadyEarned)
		{

			if(!firstObjectiveIcon.cachedGameObject.activeSelf)
			{
				firstObjectiveIcon.cachedGameObject.SetActive(true);
				firstObjectiveIconBG.cachedGameObject.SetActive(true);
			}
			CheckStarPassValue(firstObjectiveIcon, ProgressManager.singleton.selectedMission.stars[0].starType, firstObjective);
		}else
		{
			firstObjectiveIcon.cachedGameObject.SetActive(false);
			firstObjectiveIconBG.cachedGameObject.SetActive(false);
		}
		
		if(!ProgressManager.singleton.selectedMission.stars[1].isAlreadyEarned)
		{
			if(!secondObjectiveIcon.cachedGameObject.activeSelf)
			{
				secondObjectiveIcon.cachedGameObject.SetActive(true);
				secondObjectiveIconBG.cachedGameObject.SetActive(true);
			}
			CheckStarPassValue(secondObjectiveIcon, ProgressManager.singleton.selectedMission.stars[1].starType, secondObjective);
		}else
		{
			secondObjectiveIcon.cachedGameObject.SetActive(false);
			secondObjectiveIconBG.cachedGameObject.SetActive(false);
		}
		
		if(!ProgressManager.singleton.selectedMission.stars[2].isAlreadyEarned)
		{
			if(!thirdObjectiveIcon.cachedGameObject.activeSelf)
			{
				thirdObjectiveIcon.cachedGameObject.SetActive(true);
				thirdObjectiveIconBG.cachedGameObject.SetActive(true);
			}
			CheckStarPassValue(thirdObjectiveIcon, ProgressManager.singleton.selectedMission.stars[2].starType, thirdObjective);
		}else
		{
			thirdObjectiveIcon.cachedGameObject.SetActive(false);
			thirdObjectiveIconBG.cachedGameObject.SetActive(false);
		}
		
		// Fetched lazily, because the ship's Stats is read only by the respawn timer block below.
		if (playerStats == null)
		{
			playerStats = this.playerShip.GetComponent<Stats> ();
		}
		
		// The pulse plays once for each change of the integer multiplier.
		if(currentMultiplier != (int)SessionManager.Instance.GetScoreMultiplier())
		{
			currentMultiplier = (int)SessionManager.Instance.GetScoreMultiplier();
			multiplierLabel.StartTween();
		}

		if(lifesLabel)
		{
			lifesLabel.text = "X "+playerShip.GetStats().CurrentLifes.ToString();
		}
		if(WaveManager.Instance != null)
		{
			if(waveMeter)
			{
				int currentWave = WaveManager.Instance.CurrentWave();
				// Wave number n reads the entry at index n-1; a value of 0 leaves the meter
				// unchanged.
				if(currentWave > 0)
				{
					float percantageCompleted = Convert.ToSingle(WaveManager.Instance.waves[currentWave-1].CurrentKillCount)/Convert.ToSingle(WaveManager.Instance.waves[currentWave-1].maxEnemys);
					// Eases toward the kill ratio instead of jumping. For 5 kills out of 20 the
					// target is 0.25, and each frame the bar covers a share of the gap equal to
					// twice the frame time.
					waveMeter.value = Mathf.Lerp(waveMeter.value, percantageCompleted, Time.deltaTime*2f);
				}
			}
			

			if (waveLabel)
			{
				if (WaveManager.Instance.winLoseConfig.timerCondition == WaveManager.WinLoseConfig.TimeBased.WIN_BY_TIMER)
				{
					// Shows remaining survival time as minutes and seconds, 125 seconds as "2:05".
					waveLabel.text = "Time Left: " + string.Format ("{0}:{1:00}", (int)(WaveManager.Instance.winLoseConfig.survivalTimer - WaveManager.Instance.winLoseConfig.survivalTimerTick) / 60, (int)(WaveManager.Instance.winLoseConfig.survivalTimer - WaveManager.Instance.winLoseConfig.survivalTimerTick) % 60);
				}
				else 
				{
					if (!WaveManager.Instance.infiniteMode.enabled)
					{
						waveLabel.text = "Wave " + WaveManager.Instance.CurrentWave () + "/" + WaveManager.Instance.waves.Count;
					}
					else
					{
						waveLabel.text = "Waves " + WaveManager.Instance.TotalWaves;
					}	
				}
			}
		}
	
		if (this.scoreLabel != null)
		{
			this.scoreLabel.text = SessionManager.Instance.GetCurrentScore().ToString();
		}
		
		if (this.bucksLabel != null)
		{
			this.bucksLabel.text = SessionManager.Instance.GetCurrentBucks().ToString();
		}
		if (this.multiplierLabel != null)
		{
			multiplierLabel.label.text = SessionManager.Instance.GetScoreMultiplier ().ToString ();
			// Shows progress toward the next multiplier step as the score gained divided by the
			// score needed.
			multiplierLabel.progressSlider.fillAmount = SessionManager.Instance.GetMultiplayerScoreDelta() / SessionManager.Instance.GetScoreToNextMultiplayer();
		}
			
		// Respawn Timer UI
		if(respawnTimer)
		{
			// if player ship is dead then activate the respawn timer UI
			if(playerStats.health <= 0 && !respawnTimer.gameObject.activeSelf)
			{
				respawnTimer.gameObject.SetActive(true);
			}
			else if(playerStats.health > 0 && respawnTimer.gameObject.activeSelf)
			{
				respawnTimer.gameObject.SetActive(false);
			}
			// if respawn timer UI is active then update the filledbar fill amount
			if(respawnTimer.gameObject.activeSelf)
			{
				// While the ship is dead, the fill comes from its regeneration progress.
				respawnFill.fillAmount = playerShip.RegenerateValue();
			}
		}
	}
}
