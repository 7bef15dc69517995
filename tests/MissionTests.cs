/*
 * Plays the first campaign mission on the levels Program registers, checking waves, lives,
 * scoring, medals, shots, enemies, bonus boxes, pause and the end-of-mission bonus. Most facts
 * begin with StartMission. It resets the host, loads the menu, picks mission 0, loads Mission1,
 * completes and taps the loading screen, then optionally waits out the countdown. Drone clones the
 * first wave's first enemy prefab, and Kill deals damage far beyond any health used here, so facts
 * can stage deaths without aiming. Assertions read the session, HUD labels, windows and the
 * planet's defended objects after stepped time.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

// The mission's waves, scoring, stars, shots, enemies, boxes, pause and bonus window, on the levels the start builds.
public class MissionTests
{
	/// <summary>
	/// These properties re-read the instance on every use, which matters because a restart replaces
	/// the session with a new object.
	/// </summary>
	static SessionManager Session { get { return SessionManager.Instance; } }
	static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

	/// <summary>
	/// The menu, the first mission chosen, its level loaded and the loading screen tapped: the
	/// countdown runs and the session starts.
	/// </summary>
	internal static void StartMission (bool countdown = true, int nukes = 0)
	{
		Host.Reset();
		Program.Register();
		Application.LoadLevel(0);
		Host.Run(0.5f);
		// The nuke count is set on the menu's ship before the mission loads.
		Ship.nukeCount = nukes;
		ProgressManager.singleton.SelectMission(ProgressManager.MissionType.CAMPAIGN, 0);
		Application.LoadLevel("Mission1");
		Host.Frame();
		LoadingScreen loading = (LoadingScreen)NGUIManager.singleton.ShowWindow("LoadingScreen", true);
		Host.Frame();
		// LevelLoaded(true) marks the load as finished so that the tap on the loading screen
		// starts the session.
		loading.LevelLoaded(true);
		Program.Tap(loading.gameObject);
		// The countdown takes about 3.5 s. Facts pass false to watch it themselves or to act
		// before play begins.
		if (countdown)
			Host.Run(3.5f);
	}

	static AI Drone (Vector3 position)
	{
		AI ai = Object.Instantiate(Program.waveManager.waves[0].enemyPrefabs[0], position, Quaternion.identity) as AI;
		// One frame lets the clone start before the caller uses it.
		Host.Frame();
		return ai;
	}

	static void Kill (DestroyableObject obj)
	{
		// A damage of 10000 is far above the 30 to 200 health seen in these facts, and false
		// passes the object as not immortal.
		obj.CheckCollision(null, 10000, false);
	}

	[Fact]
	public void MissionIsWonWhenAllWavesAreCleared ()
	{
		StartMission(false);
		// The countdown's number animation is still playing. Waves are then given up to 60
		// simulated seconds to clear, at one second a step.
		Assert.True(Program.hud.missionBeginText.numberAnimation.animation.isPlaying);
		Host.Run(3.5f);
		Assert.Equal(SessionManager.GameState.GameStarted, Session.CurrentSessionState);
		for (int i = 0; i < 60 && !Program.Window("MissionEndScreen").activeSelf; i++)
			Host.Run(1);

		Assert.True(Program.Window("MissionEndScreen").activeSelf);
		Assert.False(Program.Window("HUD").activeSelf);
		Assert.Equal(2, WaveManager.Instance.TotalWaves);
		Assert.True(ProgressManager.singleton.selectedMission.isPassed);
	}

	[Fact]
	public void MissionIsLostWhenTheLivesRunOutOrADefendedObjectDies ()
	{
		StartMission();
		Kill(Ship);
		Host.Run(1.5f);
		// Halfway through a respawn of about 3 s the fill reads near 0.5.
		Assert.True(Program.hud.respawnTimer.activeSelf);
		Assert.InRange(Program.hud.respawnFill.fillAmount, 0.4f, 0.6f);
		Host.Run(2);
		Assert.False(Program.hud.respawnTimer.activeSelf);
		// The label shows X 2 and then X 1 before each further death. The first death left 2
		// lives, so two more leave 0.
		for (int life = 2; life > 0; life--)
		{
			Assert.Equal("X " + life, Program.hud.lifesLabel.text);
			Kill(Ship);
			Host.Run(3.5f);
		}
		Assert.Equal(0, Ship.GetStats().CurrentLifes);
		Assert.True(Ship.GetStats().health <= 0);
		Host.Run(3.5f);
		Assert.True(Program.Window("MissionFailScreen").activeSelf);
		Assert.Equal(SessionManager.GameState.GameEnd_Lose, Session.SessionEndState);

		StartMission();
		// A destroyed colony fails the mission even with lives left.
		Kill(Program.planet.colony);
		Host.Run(3.5f);
		Assert.True(Program.Window("MissionFailScreen").activeSelf);
		Assert.False(ProgressManager.singleton.selectedMission.isPassed);
	}

	[Fact]
	public void KillsScoreThroughTheComboAndTheMultiplier ()
	{
		StartMission();
		// The multiplier cap is set to 3 so the fact can see the multiplier stop climbing.
		Rules.Instance.maxMultiplier = 3;
		AI drone = Drone(new Vector3(10, 0, 0));
		drone.GetStats().score = 3000;
		Kill(drone);
		Host.Frame();
		// 3000 at combo 1 and x1; more than 1000 toward the multiplier makes it x2
		Assert.Equal("3000", Program.hud.scoreLabel.text);
		Assert.Equal("2", Program.hud.multiplierLabel.label.text);

		AI second = Drone(new Vector3(10, 0, 0));
		second.GetStats().score = 3000;
		Kill(second);
		Host.Frame();
		// the combo passed 5000 and steps to 2: 3000 x2 (combo) x2 (multiplier)
		Assert.Equal("15000", Program.hud.scoreLabel.text);
		Assert.Equal("3", Program.hud.multiplierLabel.label.text);
		Session.AddScore(100000);
		// 100000 more points would push the multiplier higher, but it stays at the cap of 3.
		Assert.Equal(3UL, Session.GetScoreMultiplier());

		// a small hit leaves delta that drains; the combo then drops back to 1
		Session.AddHitScore(10);
		Host.Run(1);
		ulong before = Session.GetCurrentScore();
		Session.AddHitScore(10);
		// With the combo back at 1 and the multiplier at 3, a hit of 10 adds 10 × 1 × 3 = 30.
		Assert.Equal(before + 30, Session.GetCurrentScore());

		// dying resets the multiplier to its floor of 1
		Kill(Ship);
		Assert.Equal(1UL, Session.GetScoreMultiplier());
	}

	[Fact]
	public void BoughtDoubleMultiplierAndDoubleMoneySetTheFloors ()
	{
		Host.Reset();
		OpenIAB.Clear();
		// The purchases are recorded before the menu and mission load, so the session reads them
		// as it starts. Clearing them afterwards shows that the floors were taken at load.
		OpenIAB.RecordPurchase(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MULTIPLIER));
		OpenIAB.RecordPurchase(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MONEY));
		Program.Register();
		Application.LoadLevel(0);
		Host.Run(0.5f);
		ProgressManager.singleton.SelectMission(ProgressManager.MissionType.CAMPAIGN, 0);
		Application.LoadLevel("Mission1");
		Host.Frame();
		OpenIAB.Clear();

		Assert.Equal(2UL, Session.GetScoreMultiplier());
		Session.AddBucks(40);
		// Double money turns 40 earned bucks into 80. Resetting the multiplier only brings it back
		// to its floor of 2.
		Assert.Equal(80UL, Session.GetCurrentBucks());
		Session.ResetSessionMultiplier();
		Assert.Equal(2UL, Session.GetScoreMultiplier());
	}

	static ProgressManager.MissionStar Star (ProgressManager.StarType type, string value)
	{
		ProgressManager.MissionStar star = new ProgressManager.MissionStar();
		star.starType = type;
		star.starPassValue = value;
		return star;
	}

	[Fact]
	public void AWinChecksEveryStarType ()
	{
		StartMission();
		ProgressManager.MissionStar[] stars = {
			Star(ProgressManager.StarType.PASS_LEVEL, ""),
			Star(ProgressManager.StarType.NO_DAMAGE_TO_SHIELD, "80"),
			Star(ProgressManager.StarType.NO_DAMAGE_TO_SHIELD_GENERATOR, "40"),
			Star(ProgressManager.StarType.DONT_DIE, ""),
			Star(ProgressManager.StarType.DONT_USE_SPECIALS, ""),
			Star(ProgressManager.StarType.NO_DAMAGE_TO_COLONY, "80"),
			Star(ProgressManager.StarType.NO_TOWERS, ""),
			Star(ProgressManager.StarType.PASS_LEVEL_X_TIME, "1000"),
			Star(ProgressManager.StarType.SCORE_AT_LEAST, "1") };
		ProgressManager.singleton.selectedMission.stars = stars;
		// These hits and the defendable use are set up against the stars. The expected array marks
		// the shield star lost after the 100 hit and the towers star lost through
		// DidUseDefendable.
		Program.planet.shieldGenerator.CheckCollision(null, 100, false);
		Program.planet.colony.CheckCollision(null, 30, false);
		Session.DidUseDefendable(true);

		// firing the special weapon marks DONT_USE_SPECIALS lost
		GameObject special = Host.Prefab("Special");
		Ship.specialWeapon = special.AddComponent<SpecialWeapon>();
		ShootSpecialButton button = new GameObject("Special_btn").AddComponent<ShootSpecialButton>();
		Host.Frame();
		// Releasing the special button fires the special weapon just assigned to the ship.
		button.gameObject.SendMessage("OnPress", false);

		Session.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
		Host.Frame();
		// PASS_LEVEL is settled on the frame of the win. The other stars are settled by the time
		// the end screen shows.
		Assert.True(stars[0].isPassed);
		Host.Run(11);
		Assert.True(Program.Window("MissionEndScreen").activeSelf);
		// The score-at-least-1 star fails because no score was earned in this fact.
		bool[] expected = { true, false, true, true, false, true, false, true, false };
		Assert.Equal(expected, stars.Select(s => s.isPassed).ToArray());
		Assert.True(stars[0].isAlreadyEarned);
	}

	[Fact]
	public void HudGaugesFollowTheObjectives ()
	{
		StartMission();
		ProgressManager.singleton.selectedMission.stars = new ProgressManager.MissionStar[] {
			Star(ProgressManager.StarType.SCORE_AT_LEAST, "1000"),
			Star(ProgressManager.StarType.NO_DAMAGE_TO_SHIELD, "50"),
			Star(ProgressManager.StarType.DONT_DIE, "") };
		NGUIManager.singleton.ShowWindow("HUD", false);
		NGUIManager.singleton.ShowWindow("HUD", true);
		Host.Frame();
		// 500 of the 1000-point objective fills the first icon to 0.5. A 50 hit against the "50"
		// shield objective also reads 0.5, and the death empties the DONT_DIE icon.
		Session.AddScore(500);
		Program.planet.shieldGenerator.CheckCollision(null, 50, false);
		Kill(Ship);
		Host.Frame();

		Assert.Equal("Icon_Medal_NO_DAMAGE_TO_SHIELD", Program.hud.secondObjectiveIcon.spriteName);
		Assert.Equal(0.5f, Program.hud.firstObjectiveIcon.fillAmount, 3);
		Assert.Equal(0.5f, Program.hud.secondObjectiveIcon.fillAmount, 3);
		Assert.Equal(0f, Program.hud.thirdObjectiveIcon.fillAmount);

		// the next mission's objectives start full
		ProgressManager.singleton.selectedMission.stars[2] = Star(ProgressManager.StarType.NO_TOWERS, "");
		NGUIManager.singleton.ShowWindow("HUD", false);
		NGUIManager.singleton.ShowWindow("HUD", true);
		Host.Frame();
		Assert.Equal(1f, Program.hud.thirdObjectiveIcon.fillAmount);
	}

	[Fact]
	public void PlayerShotsFollowTheSurfaceAndKill ()
	{
		StartMission();
		// Signing in lets the kill report an achievement. The stored kill id of 49 is expected to
		// become 50 after the kill.
		Social.localUser.Authenticate(ok => { });
		PlayerPrefs.SetInt("Brewster_KillID", 49);
		ProjectileBase shot = Object.FindObjectOfType(typeof(ProjectileBase)) as ProjectileBase;
		Vector3 start = shot.transform.position;
		Host.Run(0.1f);
		float barrel = Vector3.Distance(Ship.mainWeapon.barrelTransfrom.position, Vector3.zero);
		// The shot stays at the barrel's distance from the origin while moving up in z and down in
		// y, so it follows the planet's surface.
		Assert.Equal(barrel, Vector3.Distance(shot.transform.position, Vector3.zero), 2);
		Assert.True(shot.transform.position.z > start.z + 0.5f && shot.transform.position.y < start.y);

		// a shot with no holder flies on its own heading and expires
		ProjectileBase bare = Host.Prefab("Bare").AddComponent<ProjectileBase>();
		bare.TTL = 0.3f;
		bare = Object.Instantiate(bare, start, shot.transform.rotation) as ProjectileBase;
		// The bare shot lives for 0.3 s, so it has moved after 0.1 s and is gone after a further
		// 0.3 s.
		bare.SetDistance(barrel);
		Host.Run(0.1f);
		Assert.True(Vector3.Distance(bare.transform.position, start) > 0.5f);
		Host.Run(0.3f);
		Assert.True(bare == null);

		// a drone that holds still ahead of the ship, in its line of fire
		AI drone = Drone(new Vector3(0, 9.397f, 3.42f));
		drone.ClearAllStates();
		drone.GetStats().score = 300;
		Host.Run(1.5f);
		// three shots of 10 kill its 30 health
		Assert.False(drone.gameObject.activeSelf);
		Assert.Equal(300UL, Session.GetCurrentScore());
		Assert.Equal(1, Session.GetCurrentKillCount());
		Assert.Equal(50, PlayerPrefs.GetInt("Brewster_KillID"));
		Assert.Contains(Social.reported, r => r.Key == GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SteadyHand));
	}

	[Fact]
	public void HealthbarAndWeakPoint ()
	{
		StartMission(false);
		AI boss = Drone(new Vector3(10, 0, 0));
		boss.ClearAllStates();
		boss.GetStats().isImmortal = true;
		Healthbar bar = new GameObject("Healthbar").AddComponent<UISprite>().gameObject.AddComponent<Healthbar>();
		bar.targetStats = boss.GetStats();

		// an immortal ship takes no hits, but its weak point does
		GameObject weak = new GameObject("WeakPoint");
		weak.transform.position = new Vector3(0, 10, 5);
		weak.AddComponent<WeakPoint>().ownerShip = boss;
		weak.AddComponent<SphereCollider>().isTrigger = true;
		// The immortal flag blocks the direct 15-point hit, so the health bar stays full.
		boss.CheckCollision(null, 15, boss.GetStats().isImmortal);
		Host.Frame();
		Assert.Equal(1f, bar.healthbar.fillAmount);

		// A motionless shot placed on the weak point hits it. Its 10 damage passes to the boss,
		// taking it from 30 to 20, so the bar reads 20/30.
		ProjectileBase shot = Object.Instantiate(Ship.mainWeapon.projectile, new Vector3(0, 10, 5), Quaternion.identity) as ProjectileBase;
		shot.SetDistance(Vector3.Distance(shot.transform.position, Vector3.zero));
		shot.SetSpeedFactor(0);
		Host.Run(0.1f);
		Assert.Equal(20f, boss.GetStats().health);
		Assert.True(shot == null);
		Assert.Equal(20f / 30f, bar.healthbar.fillAmount, 3);
	}

	[Fact]
	public void EnemiesLandApproachShootAndDie ()
	{
		StartMission();
		WaveManager.Instance.StopWaves();
		// Waves are stopped and automatic fire is switched off, so the ship cannot kill the drone
		// before it lands.
		Ship.mainWeapon.shootAutomatic = false;
		AI drone = Drone(new Vector3(0, 6, 10.4f));
		DestroyableObject generator = Program.planet.shieldGenerator;
		Host.Run(2);
		// The drone starts at about 12 from the origin, because 6² + 10.4² ≈ 144. It settles on
		// the 10 shell and then closes in on the generator until it is 1 to 2.5 units away.
		Assert.Equal(10f, Vector3.Distance(drone.transform.position, Vector3.zero), 2);
		float far = Vector3.Distance(drone.transform.position, generator.transform.position);
		Host.Run(3);
		Assert.True(Vector3.Distance(drone.transform.position, generator.transform.position) < far - 3);
		Host.Run(10);
		Assert.InRange(Vector3.Distance(drone.transform.position, generator.transform.position), 1f, 2.5f);
		Assert.True(generator.GetStats().health < 200);

		Kill(drone);
		Assert.False(drone.gameObject.activeSelf);
		Assert.Equal(1, Session.GetCurrentKillCount());
	}

	[Fact]
	public void EnemyLaserBurnsPerSecondAndStopsShots ()
	{
		StartMission(false);
		// With no shield, the laser's 20 per second comes straight off health, so 100 drops to
		// about 80 within ±2 after one second.
		Ship.GetStats().shield = 0;
		GameObject go = new GameObject("Laser");
		// The laser is assembled while inactive so that all its fields exist when it wakes.
		go.SetActive(false);
		go.transform.position = Ship.transform.position;
		EnemyLaser laser = go.AddComponent<EnemyLaser>();
		laser.damagePerBullet = 20;
		laser.barrelTransfrom = go.transform;
		laser.laserEffect = new GameObject("Beam").AddComponent<LaserProjectile>();
		laser.laserEffect.gameObject.AddComponent<LineRenderer>();
		laser.laserHitEffect = Host.Prefab("LaserHit");
		laser.triggerCollector = go.AddComponent<TriggerCollector>();
		laser.triggerCollector.collectPlayer = true;
		go.AddComponent<SphereCollider>().radius = 1.5f;
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.SetActive(true);
		Host.Run(1);
		Assert.InRange(Ship.GetStats().health, 100 - 22, 100 - 18);
		Assert.True(GameObject.Find("LaserHit(Clone)").activeSelf);

		// a shootable missile that goes through what it hits is still stopped by the beam
		go.transform.position = new Vector3(10, 0, 0);
		GameObject missile = Host.Prefab("Missile");
		ProjectileBase proj = missile.AddComponent<ProjectileBase>();
		proj.projectileHolder = missile;
		proj.penetrating = true;
		missile.AddComponent<CollisionInfo>().targetObject = missile.AddComponent<DestroyableObject>();
		missile.AddComponent<SphereCollider>().isTrigger = true;
		ProjectileBase shot = (Object.Instantiate(missile, new Vector3(10, 0, 0), Quaternion.identity) as GameObject).GetComponent<ProjectileBase>();
		shot.SetDistance(10);
		shot.SetSpeedFactor(0);
		Host.Run(0.1f);
		Assert.True(shot == null);
	}

	[Fact]
	public void MoneyBoxPaysOnceAndReturnsToThePool_AmmoBoxGivesTheSpecial ()
	{
		StartMission();
		// Boxes come from a pool and arrive inactive. After paying out, the box is inactive again
		// and the next request returns the same instance.
		BonusBox box = BonusBoxManager.Instance.GetBonusBox("MoneyBox");
		Assert.False(box.gameObject.activeSelf);
		box.CachedTransform.position = Ship.CachedTransform.position;
		box.CachedGameObject.SetActive(true);
		Host.Run(0.1f);
		Assert.InRange(Session.GetCurrentBucks(), 50UL, 99UL);
		Assert.False(box.gameObject.activeSelf);
		Assert.Same(box, BonusBoxManager.Instance.GetBonusBox("MoneyBox"));

		SpecialWeapon special = Host.Prefab("Decoy").AddComponent<SpecialWeapon>();
		BonusBox ammo = BonusBoxManager.Instance.GetBonusBox("AmmoBox");
		ammo.specialWeapon = special;
		ammo.CachedTransform.position = Ship.CachedTransform.position;
		ammo.CachedGameObject.SetActive(true);
		Host.Run(0.1f);
		Assert.Same(special, Ship.specialWeapon);
		Assert.False(ammo.gameObject.activeSelf);
	}

	[Fact]
	public void PauseResumeRestartAndBackToMenu ()
	{
		StartMission();
		Host.Run(1);
		Assert.False(Program.hud.missionBeginText.gameObject.activeSelf);
		Program.Tap(Program.pauseButton);
		Assert.True(Program.Window("HUDPause").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0, a second of host time leaves the session clock unchanged.
		float time = Session.SessionTime;
		Host.Run(1);
		Assert.Equal(time, Session.SessionTime);

		Program.Tap(GameObject.Find("Resume_btn"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Program.Window("HUD").activeSelf);
		// the HUD's setup reruns on each showing and keeps one pause handler
		object listener = UIEventListener.Get(Program.pauseButton);
		// The pause button's listener is read through reflection. Its delegate must hold exactly
		// one handler after the HUD has been shown again.
		Assert.Single(((System.Delegate)listener.GetType().GetField("onClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(listener)).GetInvocationList());

		Program.Tap(Program.pauseButton);
		SessionManager old = Session;
		Program.Tap(Program.Window("HUDPause").GetComponent<HUDPause>().restartLevel_btn);
		Host.Run(1.5f);
		Assert.NotSame(old, Session);
		Assert.Equal("Mission1", Application.loadedLevelName);
		Assert.Equal(SessionManager.GameState.PreWarmUp, Session.CurrentSessionState);
		// the restarted mission's first HUD shows the mission number and its countdown text, hidden 3 s after the clip
		Program.hud.missionNumberAnimation = new GameObject("MissionNumber").AddComponent<UIPanel>();
		Program.hud.missionNumberAnimation.gameObject.SetActive(false);
		Program.Tap(NGUIManager.singleton.ShowWindow("LoadingScreen", true).gameObject);
		Assert.True(Program.hud.missionNumberAnimation.gameObject.activeSelf);
		Host.Run(3.5f);
		Assert.True(Program.hud.missionBeginText.gameObject.activeSelf);
		Host.Run(1);
		Assert.False(Program.hud.missionBeginText.gameObject.activeSelf);

		NGUIManager.singleton.ShowWindow("HUDPause", true);
		Program.Tap(GameObject.Find("MainMenu_btn"));
		// Leaving for the menu restores timeScale to 1 and returns the session to its main-menu
		// state.
		Assert.Equal(1f, Time.timeScale);
		Host.Run(0.5f);
		Assert.True(Program.Window("HangarMenu").activeSelf);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(SessionManager.GameState.Game_MainMenu, Session.CurrentSessionState);
	}

	[Fact]
	public void BonusWindowShowsLifeAndDefenceBonuses ()
	{
		StartMission(false);
		Program.planet.shieldGenerator.CheckCollision(null, 80, false);
		Kill(Ship);
		// The 3.2 s wait lets the ship respawn from its death before the win is forced.
		Host.Run(3.2f);
		ulong score = Session.GetCurrentScore();
		Session.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
		Host.Run(11);
		// 2600 = 1000 for two lives at 500 + 600 for the generator + 1000 for the second defended
		// object. The generator's 200 health, seen in other facts, less the 80 hit leaves 120,
		// which is 60.0 of 100, and 1000 × 60.0 / 100 = 600.
		Assert.Equal(score + 2600, Session.GetCurrentScore());

		BonusScoreWindow bonus = Program.Window("MissionEndScreen").GetComponentInChildren<BonusScoreWindow>();
		Assert.Equal("500 X 2", bonus.lifeBonus.valueLabel.text);
		Assert.Equal("1000", bonus.lifeBonus.totalValueLabel.text);
		Assert.Equal("1000 X 60.0", bonus.defenceBonus[0].valueLabel.text);
		Assert.Equal("600", bonus.defenceBonus[0].totalValueLabel.text);
		Assert.Equal("1000", bonus.defenceBonus[1].totalValueLabel.text);
	}

	static int Count (string name)
	{
		// Counts only active objects with the given name among those the host tracks.
		return Host.objects.Count(g => g.name == name && g.activeSelf);
	}

	[Fact]
	public void DeathCountsOnceWeaponsKeepTheirCooldownBeamsBurnWhileOn ()
	{
		StartMission(false);
		AI drone = Drone(new Vector3(10, 0, 0));
		drone.ClearAllStates();
		Kill(drone);
		// Reviving the drone and killing it again must not count twice: the score stays at the
		// drone's 300 and the kill count at 1.
		drone.gameObject.SetActive(true);
		Kill(drone);
		Assert.Equal(300UL, Session.GetCurrentScore());
		Assert.Equal(1, Session.GetCurrentKillCount());

		WeaponBase gun = Ship.mainWeapon;
		gun.shootAutomatic = false;
		// Two immediate shots produce one projectile because of the cooldown. After 0.3 s a third
		// shot fires.
		gun.Shoot();
		gun.Shoot();
		Assert.Equal(1, Count("PlayerShot(Clone)"));
		Host.Run(0.3f);
		gun.Shoot();
		Assert.Equal(2, Count("PlayerShot(Clone)"));

		BeamerWeapon beam = new GameObject("Beamer").AddComponent<BeamerWeapon>();
		beam.damagePerBullet = 10;
		DestroyableObject generator = Program.planet.shieldGenerator;
		beam.SetTarget(generator);
		// A beam at 10 per second takes the generator from 200 to about 190 in a second. Once it
		// is switched off, the health stays there.
		beam.Shoot(true);
		Host.Run(1);
		Assert.InRange(generator.GetStats().health, 189f, 191f);
		beam.Shoot(false);
		Host.Run(1);
		Assert.InRange(generator.GetStats().health, 189f, 191f);
	}

	[Fact]
	public void TimerWinAndInfiniteModeEndAsAWin ()
	{
		StartMission(false);
		WaveManager.Instance.winLoseConfig.timerCondition = WaveManager.WinLoseConfig.TimeBased.WIN_BY_TIMER;
		// The 5 s survival timer shows "Time Left: " at 4 s and ends the session as a win by 9 s.
		WaveManager.Instance.winLoseConfig.survivalTimer = 5;
		Host.Run(4);
		Assert.StartsWith("Time Left: ", Program.hud.waveLabel.text);
		Host.Run(5);
		Assert.Equal(SessionManager.GameState.GameEnd_Win, Session.SessionEndState);

		// in infinite mode the waves repeat, and running out of lives ends the session as a win
		StartMission();
		WaveManager.Instance.infiniteMode.enabled = true;
		Host.Run(3);
		Assert.Equal("Waves 1", Program.hud.waveLabel.text);
		// Three deaths use up all three lives. In infinite mode this still ends the session as a
		// win.
		for (int i = 0; i < 3; i++)
		{
			Kill(Ship);
			Host.Run(3.5f);
		}
		Assert.Equal(SessionManager.GameState.GameEnd_Win, Session.SessionEndState);
	}
}
