using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends the mission's waves once the session has started: each wave spawns its enemies at the
/// spawn points and ends when they are all killed. Clearing the last wave wins the mission (or
/// surviving the timer under WIN_BY_TIMER); losing an object to defend loses it. In infinite mode
/// the waves repeat.
/// </summary>
public class WaveManager : MonoBehaviour
{
	public static WaveManager Instance;

	[System.Serializable]
	public class InfiniteMode
	{
		public bool enabled;
	}

	[System.Serializable]
	public class Wave
	{
		public AI[] enemyPrefabs;
		public int maxEnemys;
		public float spawnDelay = 1f;

		public int CurrentKillCount { get; set; }
	}

	[System.Serializable]
	public class WinLoseConfig
	{
		public enum TimeBased
		{
			NONE,
			WIN_BY_TIMER,
		}

		public TimeBased timerCondition = TimeBased.NONE;
		public float survivalTimer;
		public float survivalTimerTick;
		public List<DestroyableObject> objectToDefend = new List<DestroyableObject>();
	}

	public InfiniteMode infiniteMode = new InfiniteMode();
	public List<Wave> waves = new List<Wave>();
	public WinLoseConfig winLoseConfig = new WinLoseConfig();
	public Transform[] spawnPoints;
	public float timeBetweenWaves = 3f;

	private int currentWave = 0;
	private bool isStopped = false;

	public int TotalWaves { get; private set; }

	/// <summary>
	/// The wave being fought, from 1; 0 before the first.
	/// </summary>
	public int CurrentWave ()
	{
		return currentWave;
	}

	public void StopWaves ()
	{
		isStopped = true;
	}

	void Awake ()
	{
		Instance = this;
	}

	IEnumerator Start ()
	{
		foreach (DestroyableObject obj in winLoseConfig.objectToDefend)
		{
			if (obj != null)
				obj.OnDieEvent += OnDefendedObjectDie;
		}

		while (!IsPlaying())
			yield return null;

		for (int i = 0; i < waves.Count && IsRunning(); i++)
		{
			Wave wave = waves[i];
			wave.CurrentKillCount = 0;
			currentWave = i + 1;
			TotalWaves++;
			HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
			if (hud != null)
				hud.ShowNextWaveAnimation(currentWave);
			yield return new WaitForSeconds(timeBetweenWaves);

			SessionManager.Instance.AddMaxEnemys(wave.maxEnemys);
			for (int n = 0; n < wave.maxEnemys && IsRunning(); n++)
			{
				Transform spawn = spawnPoints[n % spawnPoints.Length];
				AI enemy = Instantiate(wave.enemyPrefabs[n % wave.enemyPrefabs.Length], spawn.position, spawn.rotation) as AI;
				enemy.OnDieEvent += OnEnemyDie;
				yield return new WaitForSeconds(wave.spawnDelay);
			}
			while (wave.CurrentKillCount < wave.maxEnemys && IsRunning())
				yield return null;

			if (infiniteMode.enabled && i == waves.Count - 1)
				i = -1;
		}

		if (IsRunning() && winLoseConfig.timerCondition != WinLoseConfig.TimeBased.WIN_BY_TIMER)
			SessionManager.Instance.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
	}

	void Update ()
	{
		if (winLoseConfig.timerCondition != WinLoseConfig.TimeBased.WIN_BY_TIMER || !IsRunning())
			return;

		winLoseConfig.survivalTimerTick += Time.deltaTime;
		if (winLoseConfig.survivalTimerTick >= winLoseConfig.survivalTimer)
		{
			isStopped = true;
			SessionManager.Instance.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
		}
	}

	bool IsPlaying ()
	{
		return SessionManager.Instance != null && SessionManager.Instance.CurrentSessionState == SessionManager.GameState.GameStarted;
	}

	/// <summary>
	/// Waves run while the session is being played and nothing stopped them.
	/// </summary>
	bool IsRunning ()
	{
		return !isStopped && IsPlaying();
	}

	void OnEnemyDie (DestroyableObject enemy)
	{
		enemy.OnDieEvent -= OnEnemyDie;
		if (currentWave > 0)
			waves[currentWave - 1].CurrentKillCount++;
	}

	void OnDefendedObjectDie (DestroyableObject obj)
	{
		obj.OnDieEvent -= OnDefendedObjectDie;
		if (IsPlaying())
		{
			isStopped = true;
			SessionManager.Instance.CurrentSessionState = SessionManager.GameState.GameEnd_Lose;
		}
	}
}
