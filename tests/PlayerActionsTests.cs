using System.Linq;
using UnityEngine;
using Xunit;

// The player-action jobs (6-9, 11-14, 26), played in the mission the start builds.
public partial class PlayerActionsTests
{
	static SessionManager Session { get { return SessionManager.Instance; } }
	static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

	/// <summary>
	/// The first mission loaded from the menu, its loading screen tapped and its countdown run. The
	/// tests play on the planet's -x side, away from the waves and the ship's line of fire.
	/// </summary>
	static void StartMission ()
	{
		Host.Reset();
		Program.Register();
		Application.LoadLevel(0);
		Host.Run(0.5f);
		ProgressManager.singleton.SelectMission(ProgressManager.MissionType.CAMPAIGN, 0);
		Application.LoadLevel("Mission1");
		Host.Frame();
		LoadingScreen loading = (LoadingScreen)NGUIManager.singleton.ShowWindow("LoadingScreen", true);
		Host.Frame();
		loading.LevelLoaded(true);
		Program.Tap(loading.gameObject);
		Host.Run(3.5f);
	}

	static Vector3 OnShield (float x, float y, float z)
	{
		return Program.planet.CalculatePosition(new Vector3(x, y, z));
	}

	// Up along the planet normal there, forward toward +z.
	static Quaternion Upright (Vector3 position)
	{
		return Quaternion.FromToRotation(new Vector3(0, 1, 0), position.normalized);
	}

	/// <summary>
	/// One of the mission's drones; a still one neither moves nor shoots.
	/// </summary>
	static AI Drone (Vector3 position, bool still = true)
	{
		AI ai = Object.Instantiate(Program.waveManager.waves[0].enemyPrefabs[0], position, Upright(position)) as AI;
		if (still)
			ai.ClearAllStates();
		return ai;
	}

	static GameObject Make (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static SphereCollider Trigger (GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
		return c;
	}

	static TriggerCollector Collector (Transform parent, float radius)
	{
		GameObject go = Make("Collector", parent);
		Trigger(go, radius);
		return go.AddComponent<TriggerCollector>();
	}

	static GameObject Blast (string name)
	{
		GameObject go = Host.Prefab(name);
		go.AddComponent<ParticlePlayer>();
		return go;
	}

	/// <summary>
	/// A shot prefab as a scene holds it: rigid body, contact trigger, holder, hit particle.
	/// </summary>
	static T Shot<T> (string name, float damage, float ttl) where T : ProjectileBase
	{
		GameObject go = Host.Prefab(name);
		go.AddComponent<Rigidbody>();
		Trigger(go, 0.3f);
		T shot = go.AddComponent<T>();
		shot.projectileHolder = Make("Holder", go.transform);
		shot.onHitParticle = Blast(name + "Blast");
		shot.onHitSoundID = "Explosion";
		shot.defaultDamage = damage;
		shot.TTL = ttl;
		shot.damageContainer = new DamageContainer[0];
		shot.shieldDamageContainer = new DamageContainer[0];
		return shot;
	}

	static T Spawn<T> (T prefab, Vector3 position) where T : Component
	{
		return Object.Instantiate(prefab, position, Upright(position)) as T;
	}

	// Distance from the planet centre.
	static float Height (Vector3 position)
	{
		return Vector3.Distance(position, Program.planet.GetCenter());
	}

	static int Live (string name)
	{
		return Host.objects.Count(o => o && o.activeSelf && o.name == name);
	}

	static void Kill (DestroyableObject obj)
	{
		obj.CheckCollision(null, 10000, obj.GetStats().isImmortal);
	}

	static Stats AddStats (GameObject go, float health, bool isPlayer)
	{
		Stats s = go.AddComponent<Stats>();
		s.health = s.maxHealth = health;
		s.isPlayer = isPlayer;
		return s;
	}

	static void Hittable (DestroyableObject obj, float radius)
	{
		obj.gameObject.AddComponent<CollisionInfo>().targetObject = obj;
		Trigger(obj.gameObject, radius);
	}

	static T Gun<T> (string name, Transform parent, ProjectileBase shot) where T : WeaponBase
	{
		T gun = Make(name, parent).AddComponent<T>();
		gun.projectile = shot;
		gun.coolDown = 0.3f;
		gun.barrelTransfrom = Make("Barrel", gun.transform).transform;
		gun.barrelTransfrom.localPosition = new Vector3(0, 0, 2);
		return gun;
	}

	/// <summary>
	/// A HUD control made as a scene holds it: built inactive under the HUD, shown when ready.
	/// </summary>
	static T HudControl<T> (string name, System.Action<T> setup) where T : Component
	{
		GameObject go = Make(name, Program.hud.transform);
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}

	static void Touch (float x, float y)
	{
		UICamera.currentTouch.pos = new Vector2(x, y);
		UICamera.currentTouchID = 0;
	}

	[Fact]
	public void Job6_HomingMissileHitsItsTargetAndItsBlastKillsOneAFrame ()
	{
		StartMission();
		MissleProjectile prefab = Shot<MissleProjectile>("Missile", 50, 5);
		prefab.homing = prefab.isPlayer = true;
		prefab.rotationSpeed = 10;
		prefab.moveSpeed = 0.3f;
		prefab.targetCollector = Collector(prefab.transform, 5);
		prefab.collector = Collector(prefab.transform, 2);
		AI target = Drone(OnShield(-10, 2.5f, 3));
		AI near = Drone(OnShield(-10, 3.2f, 3.6f));
		AI far = Drone(OnShield(-10, -4, 3));
		MissleProjectile missile = Spawn(prefab, OnShield(-10, 0, 0));
		Host.Run(2);

		Assert.False(target.gameObject.activeSelf);
		Assert.False(near.gameObject.activeSelf);
		Assert.True(far.gameObject.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("Bazooka_KillID"));
		Assert.True(missile == null);

		// Without a target it explodes where its lifetime ends.
		prefab.homing = false;
		prefab.TTL = 0.5f;
		missile = Spawn(prefab, OnShield(-10, 0, 0));
		Host.Run(0.4f);
		Assert.True(missile.projectileHolder.activeSelf);
		Host.Run(0.3f);
		Assert.True(missile == null);
		Assert.Equal(30, far.GetStats().health);
	}

	[Fact]
	public void Job7_GrenadeArcsLandsAndDamagesWhatItHolds_GrenadeExplodesAtItsFuse ()
	{
		StartMission();
		GrenadeProjectile prefab = Shot<GrenadeProjectile>("Grenade", 50, 0);
		prefab.targetCollector = Collector(prefab.transform, 3);
		AI drone = Drone(OnShield(-10, 0, 1.5f));
		Vector3 start = OnShield(-10, 0, 0) * 1.05f;
		GrenadeProjectile grenade = Spawn(prefab, start);
		Host.Run(0.3f);
		Assert.True(grenade.projectileHolder.activeSelf);
		Assert.True(Height(grenade.transform.position) > Height(start));
		Host.Run(2);
		Assert.True(grenade == null);
		Assert.False(drone.gameObject.activeSelf);

		Grenade fused = Host.Prefab("FusedGrenade").AddComponent<Grenade>();
		fused.fuseTime = 1;
		fused.explosionEffect = Host.Prefab("GrenadeBlast").AddComponent<ParticleSystem>();
		fused = Spawn(fused, OnShield(-10, 0, 0));
		Host.Run(0.8f);
		Assert.True(fused != null);
		Assert.Equal(0, Live("GrenadeBlast(Clone)"));
		Host.Run(0.4f);
		Assert.True(fused == null);
		Assert.Equal(1, Live("GrenadeBlast(Clone)"));
	}

	[Fact]
	public void Job8_BallLightningBoltsReachFiveCollectedTargetsEachStep ()
	{
		StartMission();
		BallLighting prefab = Shot<BallLighting>("BallLightning", 1, 10);
		prefab.targetCollector = Collector(prefab.transform, 4);
		prefab.teslaProjectileTemplate = Shot<TeslaProjectile>("Tesla", 0, 0);
		prefab.teslaProjectileTemplate.gameObject.AddComponent<LineRenderer>();
		AI[] drones = new AI[6];
		for (int i = 0; i < 6; i++)
			drones[i] = Drone(OnShield(-10, i % 2 == 0 ? 1.5f : -1.5f, i - 2.5f));
		BallLighting ball = Spawn(prefab, OnShield(-10, 0, 0));
		ball.SetDistance(10);
		ball.SetSpeedFactor(0);
		Host.Run(0.2f);

		Assert.Equal(6, ball.targetCollector.collectedList.Count);
		DestroyableObject[] first = ball.targetCollector.collectedList.Take(5).ToArray();
		foreach (DestroyableObject d in first)
			Assert.InRange(d.GetStats().health, 15, 28);
		Assert.Equal(30, ball.targetCollector.collectedList[5].GetStats().health);
		TeslaProjectile[] bolts = ball.GetComponentsInChildren<TeslaProjectile>();
		Assert.Equal(5, bolts.Length);
		Assert.Equal(first[0].CachedTransform.position, bolts[0].GetComponent<LineRenderer>().positions[1]);
	}

	static Debris DebrisPrefab ()
	{
		GameObject prefab = Host.Prefab("Debris");
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<SphereCollider>().radius = 0.5f;
		AddStats(prefab, 20, false).score = 50;
		GameObject graphics = Make("Graphics", prefab.transform);
		graphics.AddComponent<Renderer>();
		Debris debris = prefab.AddComponent<Debris>();
		debris.debrisGraphics = graphics;
		debris.collactables = new Debris.CollactableSettings();
		debris.collactables.enable = true;
		debris.effects = new DestroyableObject.Effects();
		debris.effects.explosionSoundID = "Explosion";
		debris.effects.dieEffect = Blast("DebrisBlast");
		return debris;
	}

	static Debris.Collactable Drop (int box, float probability)
	{
		Debris.Collactable c = new Debris.Collactable();
		c.bonusBox = BonusBoxManager.Instance.boxPrefabs[box];
		c.probability = probability;
		return c;
	}

	[Fact]
	public void Job9_DebrisDriftsFlashesAndDiesWithItsEffectsDropsAndScore ()
	{
		StartMission();
		Debris prefab = DebrisPrefab();
		prefab.collactables.probabilityList = new Debris.Collactable[] { Drop(0, 0) };
		prefab.collactables.forcedBox = BonusBoxManager.Instance.boxPrefabs[1];
		Random.seed = 3;
		Debris debris = Spawn(prefab, new Vector3(-12, 0.5f, 0.5f));
		Vector3 placed = debris.transform.position;
		Assert.Equal(10, Height(placed), 3);
		Host.Run(1);
		Assert.NotEqual(placed, debris.transform.position);
		Assert.Equal(10, Height(debris.transform.position), 3);

		Material material = debris.debrisGraphics.renderer.material;
		debris.CheckCollision(null, 5, false);
		Assert.Equal(15, debris.GetStats().health);
		Assert.Equal(1, material.GetColor("_Color").a);
		Host.Run(0.6f);
		Assert.Equal(0, material.GetColor("_Color").a);

		ulong score = Session.GetCurrentScore();
		Kill(debris);
		Assert.False(debris.gameObject.activeSelf);
		Assert.True(Session.GetCurrentScore() >= score + 50);
		Assert.Equal(1, PlayerPrefs.GetInt("DebrisKilled_ID"));
		Assert.Equal(debris.transform.position, ((MoneyBonusBox)Object.FindObjectOfType(typeof(MoneyBonusBox))).transform.position);
		Assert.Equal(debris.transform.position, ((AmmoBonusBox)Object.FindObjectOfType(typeof(AmmoBonusBox))).transform.position);
		Assert.Equal(1, Live("DebrisBlast(Clone)"));

		debris.gameObject.SetActive(true);
		Assert.Equal(20, debris.GetStats().health);
	}

	[Fact]
	public void Job9_DebrisDropsTheHighestProbabilityNotAboveItsRoll ()
	{
		StartMission();
		Debris prefab = DebrisPrefab();
		prefab.collactables.probabilityList = new Debris.Collactable[] { Drop(1, 10), Drop(0, 40), Drop(1, 70) };
		foreach (int seed in new[] { 1, 2, 3, 4, 5, 6 })
		{
			Random.seed = seed;
			int roll = Random.Range(0, 100);
			Random.seed = seed;
			Debris debris = Spawn(prefab, OnShield(-10, 0, 0));
			Kill(debris);
			bool money = Object.FindObjectOfType(typeof(MoneyBonusBox)) != null;
			Assert.Equal(roll >= 40 && roll < 70, money);
			foreach (BonusBox box in BonusBoxManager.Instance.GetComponentsInChildren<BonusBox>())
				box.gameObject.SetActive(false);
		}
	}

	[Fact]
	public void Job11_NukeKillsEveryCollectedEnemyThenCoolsDown_WithoutNukesTheStoreOpens ()
	{
		StartMission();
		Ship.nukeCount = 2;
		GameObject collector = new GameObject("NukeCollector");
		Trigger(collector, 1);
		collector.AddComponent<TriggerCollector>();
		collector.SetActive(false);
		NukemButton nuke = HudControl<NukemButton>("Nuke_btn", n => {
			n.amountLabel = Make("Amount", n.transform).AddComponent<UILabel>();
			n.background = Make("Background", n.transform).AddComponent<UISprite>();
			n.triggerCollector = collector.GetComponent<TriggerCollector>();
			n.explosionEffect = Blast("NukeBlast").GetComponent<ParticlePlayer>();
			n.nukeStore = Make("NukeStore", n.transform);
			n.nukeStore.SetActive(false);
			n.exitNukeStore = Make("Exit_btn", n.nukeStore.transform);
		});
		AI a = Drone(OnShield(-10, 0, 2)), b = Drone(OnShield(10, 0, 2));
		Host.Run(0.2f);
		Assert.Equal("2", nuke.amountLabel.text);

		Program.Tap(nuke.gameObject);
		Host.Run(0.5f);
		Assert.False(a.gameObject.activeSelf);
		Assert.False(b.gameObject.activeSelf);
		Assert.Equal(1, Ship.nukeCount);
		Assert.Equal("1", nuke.amountLabel.text);
		Program.Tap(nuke.gameObject);
		Assert.Equal(1, Ship.nukeCount);
		Host.Run(5);
		Assert.Equal(1, nuke.background.fillAmount);
		Program.Tap(nuke.gameObject);
		Assert.Equal(0, Ship.nukeCount);

		Host.Run(5);
		Program.Tap(nuke.gameObject);
		Assert.True(nuke.nukeStore.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Program.Tap(nuke.exitNukeStore);
		Assert.Equal(1, Time.timeScale);
	}
}
