/*
 * Runs one play session as a scene-wide singleton: it holds the game state, score, score
 * multipliers, session money and the player's defences and buildables, and it ends the session
 * with a win or fail screen. Awake registers the instance, applies the starting state and
 * purchased bonuses, and Start records the start time and hooks the recording thumbnail callback.
 * After that, Update runs the states: a countdown from WarmUp to GameStarted, a lost-lives check,
 * and a one-time end sequence. Other objects add points through AddHitScore and AddScore, and the
 * player ship's explosion event resets the multipliers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SessionManager : MonoBehaviour
{
            /// <summary>
            /// Each value is a distinct single bit, with PreWarmUp at 1 and WarmUp at 64, but this
            /// class only ever compares states by equality and never combines them.
            /// </summary>
            public enum GameState
    {
        PreWarmUp = 1, //Not Used usually
        WarmUp = 1 << 6, //Gives user some time to set up some stuff
        GameEnd_Win = 1 << 1,
        GameEnd_Lose = 1 << 2,
        GameStarted = 1 << 3,
        GameSessionEnded = 1 << 4,
        Game_MainMenu = 1 << 5,
    }
    /// <summary>
    /// Handlers receive the colony list by reference, so a handler can replace the list itself, not
    /// only change its contents.
    /// </summary>
    public delegate void OnCheckColonysHealth(ref List<Colony> colonyList);
    
    public event OnCheckColonysHealth CheckColonyEvent;

    public float preWarmupTime = 3.0f;
    /// <summary>
    /// Awake overwrites this through the CurrentSessionState setter with startingState, so the
    /// setter's time-scale side effect runs from the first frame.
    /// </summary>
    private GameState currentGameState = GameState.PreWarmUp;
    public GameState startingState = GameState.PreWarmUp;
    public Planet currentSessionPlanet;
    public WaveManager waveManager;
    public Transform playerSpawnPosition;
    public Ship decoyShip;

    private List<Colony> colonyList = new List<Colony>();
    private List<AI> enemyList = new List<AI>();
    private List<AI> removeEnemyList = new List<AI>();
    public List<DestroyableObject> playerDefences = new List<DestroyableObject>();
    private List<DestroyableObject> buildableWeaponList = new List<DestroyableObject>();

    /// <summary>
    /// Hit combo: hitScoreDelta fills with weighted hit points and must pass hitScoreMax times the
    /// current hit multiplier to raise it. For example, at multiplier 2 it must pass 10000. The
    /// multiplier stops at maxHitScoreMultiplier.
    /// </summary>
    private float hitScoreMax = 5000;
    private float hitScoreDelta = 0;
    private float maxHitScoreMultiplier = 5f;
    private int hitScoreMultiplier = 1;
    private float scoreMultiplierDelta = 0;
    private float lastMultiplierDeltaAdd = 0;
    public int levelIndex = 0;
    private bool isStarted = false;
    private PlayerShip m_PlayerShip = null;
    private Camera m_MainCamera = null;
    private SphereCollider m_CurrentPlanetShield = null;
    private Planet m_CurrentPlanet = null;
    private bool isSlowMoStarted;
    private float multiplierVelocity = 0;
    private bool isPlayerDied;
    bool didPlayerUsedSpecial;
    bool didPlayerUsedTower;
    float timeSessionStarted;
    float preWarmupTimer;
    float sessionTime;
    bool sessionTimerStarted;
    float startSessionTimer;
    public GameObject victoryElements;
    /// <summary>
    /// Seconds of scaled time between arming the WarmUp countdown and switching to GameStarted.
    /// </summary>
    private float startSessionTime = 3f;
    private ulong currentScoreMultiplier = 1;
    public int nextMultiplayerThreshold = 10000;
    ulong multiplierBoxDelta = 0;
    public int giveLifeBoxThreshold = 1000000;
    ulong lifeBoxDelta = 0;
    ulong healthBoxDelta = 0;
    ulong nextMultiplierAt = 10000;
    ulong currentSessionScore = 0;
    public ulong currentSessionBucks = 0;
    ulong canGiveMultiplayer = 0;
    TimedObjectRemover timedObjectRemover;
    private int moneyFactor = 1;
    private bool isCheckingStars;

    /// <summary>
    /// Prevents construction with new from other code; the engine still creates the component when
    /// it is added to an object.
    /// </summary>
    private SessionManager(){}
    /// <summary>
    /// Assigned in Awake, so Instance returns whichever session manager woke most recently.
    /// </summary>
    private static SessionManager m_Instance = null;
    SessionManager.GameState gameEndState = GameState.WarmUp;


    public bool IsStarted { get { return isStarted; } }

    /*Session End Stuff*/
    private int minMultiplier = 1;
    int totalEnemyCount = 0, killedEnemyCount = 0;

    string everyplayThumbnailPath;
    /// <summary>
    /// Uses Time.time, which stops advancing while timeScale is 0, so a PreWarmUp freeze is not
    /// counted.
    /// </summary>
    public float SessionTime { get { return Time.time - timeSessionStarted; } }
    public SessionManager.GameState SessionEndState { get { return gameEndState; } }

    public void DidUseDefendable(bool b) { didPlayerUsedTower = b; }
    public void DidUseSpecial(bool b) { didPlayerUsedSpecial = b; }
    public bool DidPlayerUsedDefeces { get { return didPlayerUsedTower; } }
    public static SessionManager Instance { get { return m_Instance; } }
    public string ThumbnailPath { get { return everyplayThumbnailPath; } }

    public int GetCurrentKillCount()
    {
        return currentKillCount;
    }

    /// <summary>
    /// The setter drives time and recording. PreWarmUp freezes time with timeScale 0, and every
    /// other state sets it back to 1, which also overrides any slow motion in progress. Recording
    /// starts on GameStarted if it is not already running, and a thumbnail is taken when the
    /// session ends while recording.
    /// </summary>
    public GameState CurrentSessionState
    {
        get
        {
            return currentGameState;
        }
        set
        {
            currentGameState = value;
            if (currentGameState == GameState.PreWarmUp)
            {
                Time.timeScale = 0;
            }
            else
            {
                if (Everyplay.IsRecordingSupported())
                {
                    if (value == GameState.GameStarted)
                    {
                        if (!Everyplay.IsRecording())
                        {
                            Everyplay.StartRecording();
                        }
                    }
                    else if (value == GameState.GameSessionEnded && Everyplay.IsRecording())
                    {
                        Everyplay.TakeThumbnail();
                    }
                }
                Time.timeScale = 1;
            }
        }
    }

    /// <summary>
    /// Detaches from the player ship's explosion event and, if a recording is running, stops it and
    /// drops the thumbnail callback.
    /// </summary>
    public void OnDestroy()
    {
        if (m_PlayerShip)
        {
            m_PlayerShip.OnShipExplosion -= CheckPlayerExplosion;
        }
        if (Everyplay.IsSupported() && Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
            Everyplay.ThumbnailReadyAtFilePath -= ThumbnailReadyAtFilePath;
        }
    }

    public Planet CurrentPlanet
    {
        get
        {
            return m_CurrentPlanet;
        }
        set
        {
            m_CurrentPlanet = value;
        }
    }

    /// <summary>
    /// The setter needs a non-null ship. Each assignment adds another explosion subscription, so
    /// assigning the same ship twice makes CheckPlayerExplosion run twice per explosion.
    /// </summary>
    public PlayerShip PlayerShip
    {
        get
        {
            return m_PlayerShip;
        }
        set
        {
            m_PlayerShip = value;
            m_PlayerShip.OnShipExplosion += CheckPlayerExplosion;
           
        }
    }

    public Camera MainCamera
    {
        get
        {
            return m_MainCamera;
        }
        set
        {
            m_MainCamera = value;
        }
    }

    public SphereCollider CurrentPlanetShield
    {
        get
        {
            return m_CurrentPlanetShield;
        }
        set
        {
            m_CurrentPlanetShield = value;
        }
    }

    #region PUBLIC METHODS

    public List<DestroyableObject> PlayerDefencesOnScene() 
    { 
        return playerDefences; 
    }
    
    /// <summary>
    /// Accepts only objects whose stats mark them as the player's, and skips duplicates. GetType is
    /// compared exactly, so only objects whose runtime type is PlayerShip itself are excluded;
    /// subclasses still pass.
    /// </summary>
    public void AddPlayerDefence(DestroyableObject obj)
    {
        if (obj.GetStats().isPlayer && obj.GetType() != typeof(PlayerShip) && !playerDefences.Contains(obj))
        {
            playerDefences.Add(obj);
        }
    }

    public void AddMaxEnemys(int enemysToAdd)
    {
    }

    /// <summary>
    /// Deactivates the enemy and counts it in killedEnemyCount, which is separate from
    /// currentKillCount, the counter raised by AddCurrentKillCount.
    /// </summary>
    public void DecreaseCurrentEnemys(AI ai) {
        ai.CachedGameObject.SetActive(false);
        killedEnemyCount++;
    }

    public int GetCurrentEnemyCount() {
        return currentEnemyCount;
    }

    private int  currentEnemyCount = 0;
    private int currentKillCount = 0;

    public void AddCurrentKillCount() {
        currentKillCount++;
    }

    /// <summary>
    /// Weights the hit by the hit multiplier before testing the threshold, so the hit that crosses
    /// it is scored at the new level. For example, at multiplier 1 with the delta at 4950, a
    /// 100-point hit gives 5050, which passes 5000. The delta resets, the multiplier becomes 2, and
    /// AddScore(200) runs, where the score multiplier is applied on top.
    /// </summary>
    public void AddHitScore(ulong score) {
        hitScoreDelta += score * (ulong)hitScoreMultiplier;
        if (hitScoreDelta > hitScoreMax * (hitScoreMultiplier)) {
            hitScoreDelta = 0;
            if (hitScoreMultiplier < maxHitScoreMultiplier) {
                hitScoreMultiplier++;
            }
        }
        AddScore(score* (ulong)hitScoreMultiplier);
    }

    /// <summary>
    /// moneyFactor is 2 when the double-money product is owned, so 50 bucks adds 100.
    /// </summary>
    public void AddBucks(ulong bucks) {
        currentSessionBucks += bucks * (ulong)moneyFactor;
    }

    public void ResetCurrentSessionBucks() {
        currentSessionBucks = 0;
    }

    ulong lastMultiplierBoxMultiplier = 1;
    /// <summary>
    /// Rules decides from the score earned since the last multiplier box and the multiplier at that
    /// time. On a yes, the counter restarts and the current multiplier becomes the new reference.
    /// </summary>
    public bool CanGiveMultiplayer() {
        var canGive = Rules.Instance.CanGiveMultiplier(multiplierBoxDelta, lastMultiplierBoxMultiplier);
        if (canGive == true) {
            multiplierBoxDelta = 0;
            lastMultiplierBoxMultiplier = currentScoreMultiplier;
        }

        return canGive;
    }

    /// <summary>
    /// Rules decides from the score gathered since the last life box, and a yes restarts that
    /// count.
    /// </summary>
    public bool CanGiveLife() {
        var canGive = Rules.Instance.CanGiveLifeBox(lifeBoxDelta);
        if (canGive == true) {
            lifeBoxDelta = 0;
        }
        return canGive;
    }

    /// <summary>
    /// Reads the player ship's current and maximum shield, so PlayerShip must already be set.
    /// </summary>
    public bool GiveHealthBox() {
        var canGive = Rules.Instance.CanGiveHealthBox(PlayerShip.GetStats().shield, PlayerShip.GetStats().GetMaxShieldValue());
        if (canGive == true) {
            healthBoxDelta = 0;
        }
        return canGive;
    }

    public void ResetCanGiveLife() {
        lifeBoxDelta = 0;
    }

    /// <summary>
    /// The multiplied score goes into the session total and three counters. When
    /// scoreMultiplierDelta passes Rules.multiplierDelta times the current multiplier, it resets to
    /// zero, dropping any excess, and the multiplier rises while below Rules.maxMultiplier. For
    /// example, with multiplierDelta 1000 at multiplier 2, a score of 600 adds 1200, and the step
    /// needs more than 2000.
    /// </summary>
    public void AddScore(ulong score) {
        currentSessionScore += score * currentScoreMultiplier;
        scoreMultiplierDelta += score * currentScoreMultiplier;
        multiplierBoxDelta += score * currentScoreMultiplier;
        lifeBoxDelta += score * currentScoreMultiplier;
        if (scoreMultiplierDelta > (ulong)Rules.Instance.multiplierDelta * currentScoreMultiplier) {
            scoreMultiplierDelta = 0;
            if (currentScoreMultiplier < (ulong)Rules.Instance.maxMultiplier) {
                currentScoreMultiplier++;
            }
        }
    }

    /// <summary>
    /// Adds to the total only, so it neither advances multipliers nor counts toward life or
    /// multiplier boxes.
    /// </summary>
    public void AddScoreNoMultipliers(UInt64 score) {
        currentSessionScore += score;
    }

    /// <summary>
    /// The HUD-style pair: this threshold together with GetMultiplayerScoreDelta gives progress
    /// toward the next score multiplier.
    /// </summary>
    public float GetScoreToNextMultiplayer() {
        return (ulong)Rules.Instance.multiplierDelta * currentScoreMultiplier;
    }

    public float GetMultiplayerScoreDelta() {
        return scoreMultiplierDelta;
    }

    public UInt64 GetCurrentScore() {
        return currentSessionScore;
    }

    public UInt64 GetCurrentBucks() {
        return currentSessionBucks;
    }

    public UInt64 GetScoreMultiplier() {
        return currentScoreMultiplier;
    }

    /// <summary>
    /// This path uses its own cap of 10 rather than Rules.maxMultiplier, and it also refreshes
    /// nextMultiplierAt.
    /// </summary>
    public void AddMultiplier() {
        if (currentScoreMultiplier < 10) {
            scoreMultiplierDelta = 0;
            currentScoreMultiplier++;
            CalculateNextMultiplierAt();
        }
    }

    /// <summary>
    /// Returns the score multiplier to minMultiplier, which is 2 with the double-multiplier
    /// purchase, and clears the hit combo.
    /// </summary>
    public void ResetSessionMultiplier() {
        scoreMultiplierDelta = 0;
        currentScoreMultiplier = (ulong)minMultiplier;
        hitScoreDelta = 0;
        hitScoreMultiplier = 1;
    }

    /// <summary>
    /// Under the default unchecked arithmetic, removing more than the current score wraps the
    /// unsigned value instead of stopping at zero.
    /// </summary>
    public void RemoveScore(UInt64 score) {
        currentSessionScore -= score;
    }

    public void AddColony(Colony colony) {
        colonyList.Add(colony);
    }

    /// <summary>
    /// An index at or past the end returns null; a negative index still reaches the indexer and
    /// throws.
    /// </summary>
    public Colony GetColony(int index) {
        if (index < colonyList.Count) {
            return colonyList[index];
        }
        return null;
    }

    public List<AI> GetCurrentEnemyList() {
        return enemyList;
    }

    /// <summary>
    /// The flag prevents stacking. The coroutine eases timeScale toward 0.5 over two seconds, and a
    /// coroutine started for the opposite flag value stops itself on its next frame.
    /// </summary>
    public void AppySlowMotion() {
        if (!isSlowMoStarted) {
            isSlowMoStarted = true;
            StartCoroutine(DoSlowMo(2, 0.5f, isSlowMoStarted));
        }
    }

    /// <summary>
    /// Eases timeScale back to 1 over one second; flipping the flag makes a running slow-down
    /// coroutine quit.
    /// </summary>
    public void CancelSlowMo() {
        if (isSlowMoStarted) {
            isSlowMoStarted = false;
            StartCoroutine(DoSlowMo(1, 1f, isSlowMoStarted));
        }
    }

    public void SaveSessionProgress() {

    }

    public void ResetMultiplayerboxDelta() {
        multiplierBoxDelta = 0;
    }

    #endregion

    #region MONOBEHAVIOUTR METHODS
    // Use this for initialization
    void Awake()
    {
        // The instance is published before the state is set, so anything reacting to the state
        // change can already reach Instance.
        m_Instance = this;
        CurrentSessionState = startingState;
        if (currentSessionPlanet)
        {
            currentSessionPlanet.Init();
            m_CurrentPlanet = currentSessionPlanet;
        }
        
        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Victory");
        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Fail");

        // The purchase checks come before ResetSessionMultiplier, so the raised minMultiplier
        // takes effect for this session.
        if(StoreManager.instance != null) {
            if (StoreManager.instance.IsProductPurchased(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MULTIPLIER))) 
            {
                minMultiplier = 2;
                lastMultiplierBoxMultiplier = 2;
            }
            if (StoreManager.instance.IsProductPurchased(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MONEY))) 
            {
                moneyFactor = 2;
            }
        }

        ResetSessionMultiplier();
    }

    // Use this for initialization
    void Start () 
    {
        timeSessionStarted = Time.time;
        if(victoryElements == null){
            victoryElements = GameObject.Find("VictoryElements");
        }
        if(victoryElements != null){   
            victoryElements.gameObject.SetActive(false);
        }
        // Puts the next multiplier mark at the base threshold for multiplier 1 and starts life-box
        // progress from zero.
        nextMultiplierAt = (ulong)nextMultiplayerThreshold;
        lifeBoxDelta = 0;
        Everyplay.ThumbnailReadyAtFilePath += ThumbnailReadyAtFilePath;

        isStarted = true;
	}

    void ThumbnailReadyAtFilePath(string path)
    {
        everyplayThumbnailPath = path;
    }

	
	// Update is called once per frame
	void Update () 
    {
        // No work happens without a wave manager, after the session has ended, or while time is
        // frozen in PreWarmUp.
        if (waveManager == null || CurrentSessionState == GameState.GameSessionEnded || CurrentSessionState == GameState.PreWarmUp)
        {
            return;
        }

        // The first WarmUp frame only arms the countdown and returns; the countdown itself starts
        // on the next frame.
        if (CurrentSessionState == GameState.WarmUp && !sessionTimerStarted)
        {
            startSessionTimer = startSessionTime;
            sessionTimerStarted = true;
            return;
        }

        // With startSessionTime at 3, about three seconds of scaled time after arming, the state
        // becomes GameStarted and recording begins.
        if (startSessionTimer > 0)
        {
            startSessionTimer -= Time.deltaTime;
            if (startSessionTimer <= 0)
            {
                CurrentSessionState = GameState.GameStarted; ;
            }
        }

        if (sessionTimerStarted) 
        {
            sessionTime += Time.deltaTime; 
        }
        // Zero lives stops the waves. In infinite mode, running out of lives counts as a win, so
        // the run still gets the win path and star checks.
        if(m_PlayerShip && m_PlayerShip.GetStats().CurrentLifes <= 0)
        {
            waveManager.StopWaves();
            if (!waveManager.infiniteMode.enabled)
                CurrentSessionState = GameState.GameEnd_Lose;
            else
                CurrentSessionState = GameState.GameEnd_Win;
            sessionTimerStarted = false;
        }

        // The end handling runs in the same frame the end state is set. Moving to GameSessionEnded
        // makes later Updates return early, so the end screen coroutine starts once.
        if (CurrentSessionState == GameState.GameEnd_Lose)
        {
            gameEndState = CurrentSessionState;
            SingletonMonoBehaviour<SoundManager>.singleton.StopMusic();
            SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow("HUD", false);
            StartCoroutine(ShowMissionEndScreen(false));
            CurrentSessionState = GameState.GameSessionEnded;
        }
        if (CurrentSessionState == GameState.GameEnd_Win)
        {
            gameEndState = CurrentSessionState;
            CheckStars();
            if (victoryElements && !waveManager.infiniteMode.enabled){
                victoryElements.SetActive(true);
            }
            
            SingletonMonoBehaviour<SoundManager>.singleton.StopMusic();
            StartCoroutine(ShowMissionEndScreen(true));
            CurrentSessionState = GameState.GameSessionEnded;
        }

        // The combo drains at 150 points per second times the score multiplier. For example, at
        // multiplier 1 a delta of 300 empties in two seconds, and then the hit multiplier steps
        // down one level.
        if (hitScoreDelta > 0) {
            hitScoreDelta -= Time.deltaTime * currentScoreMultiplier * 150;
            if (hitScoreDelta <= 0.1 && hitScoreMultiplier > 1) {
                hitScoreMultiplier--;
                hitScoreDelta = 0;
            }
        }
	}

    /// <summary>
    /// WaitForSeconds uses scaled time. A win plays its sound, waits 10 seconds, stops recording
    /// and shows the end screen. A loss waits 3 seconds before the fail screen. Both paths then
    /// send session and gear statistics.
    /// </summary>
    IEnumerator ShowMissionEndScreen(bool victory)
    {
        /* Everyplay Recording */
        if (victory){
            SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Victory", Vector3.zero);
            yield return new WaitForSeconds(10f);

            if (Everyplay.IsRecordingSupported())
            {
                Everyplay.StopRecording();

            }
                    SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow("HUD", false);
                    SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow("MissionEndScreen", true);

        }else{
            SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Fail", Vector3.zero);
            yield return new WaitForSeconds(3f);
    
            SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow("MissionFailScreen", true);
        }
        StatisticsEvents.SendSessionInfo(null);
        StatisticsEvents.SendPlayerGear(null);

        yield break;
    }

    /// <summary>
    /// Called on the win path. Each star of the selected mission is checked and marked when passed,
    /// without clearing earlier passes, and the mission is then flagged as passed.
    /// </summary>
    public void CheckStars()
    {
        foreach (ProgressManager.MissionStar star in ProgressManager.singleton.selectedMission.stars)
        {
            IsStarPassed(star);
        }
        ProgressManager.singleton.UpdateSelectedMissionPassedStatus(true);
    }

    /// <summary>
    /// Health stars compare the remaining health percentage strictly above starPassValue. For
    /// example, 80 of 100 health gives 80, which passes a 75 star but not an 80 star. Both shield
    /// star types read the planet's shield generator. The time star measures from Start to the
    /// moment of checking.
    /// </summary>
    bool IsStarPassed(ProgressManager.MissionStar star) {
        switch (star.starType) {
            case ProgressManager.StarType.PASS_LEVEL:
                if (gameEndState == GameState.GameEnd_Win) {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.NO_DAMAGE_TO_SHIELD:
            case ProgressManager.StarType.NO_DAMAGE_TO_SHIELD_GENERATOR:
                Stats shieldGeneratorStats = CurrentPlanet.shieldGenerator.GetStats();
                if (shieldGeneratorStats != null) {
                    if ((shieldGeneratorStats.health / shieldGeneratorStats.GetMaxHealth()) * 100 > Convert.ToSingle(star.starPassValue)) {
                        star.isPassed = true;
                        return true;
                    }
                }
                break;
            case ProgressManager.StarType.DONT_DIE:
                if (isPlayerDied == false) {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.DONT_USE_SPECIALS:
                if (didPlayerUsedSpecial == false) {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.NO_DAMAGE_TO_COLONY:
                DestroyableObject playerColony = CurrentPlanet.colony;
                if (playerColony != null) {
                    float percentage = Convert.ToSingle(star.starPassValue);
                    if ((playerColony.GetStats().health / playerColony.GetStats().GetMaxHealth()) * 100 > percentage) {
                        star.isPassed = true;
                        return true;
                    }
                }
                break;
            case ProgressManager.StarType.NO_TOWERS:
                if (didPlayerUsedTower == false) {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.PASS_LEVEL_X_TIME:
                float time = Time.time - timeSessionStarted;
                float specificTime = Convert.ToSingle(star.starPassValue);
                if (time < specificTime) {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.SCORE_AT_LEAST:
                float starScore = Convert.ToSingle(star.starPassValue);
                if (currentSessionScore >= starScore) {
                    star.isPassed = true;
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// The multipliers reset only while the session is still running, but the death flag is always
    /// set, which fails the DONT_DIE star.
    /// </summary>
    private void CheckPlayerExplosion() {
        if (CurrentSessionState != GameState.GameSessionEnded) {
            ResetSessionMultiplier();
            CalculateNextMultiplierAt();
        }
        isPlayerDied = true;
    }

    public bool DidPlayerDied {
        get {
            return isPlayerDied;
        }
    }

    private void ResetSessionMultiplayerDelta() {
    }

    private void ResetLifeDelta() {
    }

    /// <summary>
    /// The threshold scales with the multiplier; for example, 10000 at multiplier 3 gives 30000.
    /// </summary>
    private void CalculateNextMultiplierAt() {
        nextMultiplierAt = (ulong)nextMultiplayerThreshold * currentScoreMultiplier;
    }

    /// <summary>
    /// Each frame lerps from the current scale by a growing t, so the easing speeds up. The last
    /// pass has t at 1 or more, which lands exactly on the target. The loop ends early if the
    /// slow-motion flag no longer matches the state it was started for.
    /// </summary>
    IEnumerator DoSlowMo(float time, float timeScale, bool slowmoState) {
        bool state = slowmoState;
        float timer = Time.time;
        float t = 0;
        while (t < 1) {
            if (state != isSlowMoStarted) {
                break;
            }
            t = (Time.time - timer) / time;
            Time.timeScale = Mathf.Lerp(Time.timeScale, timeScale, t);
            yield return null;
        }
        yield return null;
    }
    #endregion

    #region BUILDABLES
    /// <summary>
    /// Subscribing to the die event lets the list remove the weapon itself when the weapon dies;
    /// adding the same weapon twice gives two entries and two subscriptions.
    /// </summary>
    public void AddBuildable(BuildableWeapon buildableWeapon)
    {
        buildableWeapon.OnDieEvent += RemoveBuildable;
        buildableWeaponList.Add(buildableWeapon);
    }

    /// <summary>
    /// The weapon is unsubscribed before removal, so a removed entry leaves no handler behind;
    /// objects not in the list are ignored.
    /// </summary>
    void RemoveBuildable(DestroyableObject obj)
    {
        int ind = buildableWeaponList.IndexOf(obj);
        if (ind > -1)
        {
            buildableWeaponList[ind].OnDieEvent -= RemoveBuildable;
            buildableWeaponList.RemoveAt(ind);
        }
    }
    public List<DestroyableObject> BuildablesList {
        get
        {
            return buildableWeaponList;
        }
    }

    #endregion
}
