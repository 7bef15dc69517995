/*
 * Builds player weapons, specials, turrets, debris, bosses and ship-movement parts as runtime
 * prefabs, spawns them around the planet and checks their state as Host.Run and Host.Frame advance
 * simulated time. Each test calls StartMission first, because the helpers read Program.planet, the
 * wave manager, the bonus-box manager and the session's ship that the mission sets up. Shot, Gun,
 * Blast and Make put components together the way a scene prefab holds them. Spawn places each copy
 * upright at its spot, and Live counts the active clones by name to show that shots and effects
 * spawned or ended.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player's weapons, specials, nuke and turrets, the debris and the bosses, played in the mission the start builds.
public class PlayerActionsTests
{
	/// <summary>
	/// Both properties read the singleton on every access and cache nothing, so each test sees the
	/// session and ship its own StartMission created.
	/// </summary>
	static SessionManager Session { get { return SessionManager.Instance; } }
	static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

	/// <summary>
	/// The first mission with two nukes on the ship. The tests play on the planet's -x side, away
	/// from the waves and the ship's line of fire.
	/// </summary>
	static void StartMission ()
	{
		// The nuke test's starting label of "2" and its two successful taps depend on the second
		// argument here.
		MissionTests.StartMission(true, 2);
	}

	/// <summary>
	/// Maps a point through planet.CalculatePosition. Most spawns use x = -10, which puts objects
	/// on the -x side described above.
	/// </summary>
	static Vector3 OnShield (float x, float y, float z) { return Program.planet.CalculatePosition(new Vector3(x, y, z)); }

	// Up along the planet normal there, forward toward +z.
	static Quaternion Upright (Vector3 position) { return Quaternion.FromToRotation(new Vector3(0, 1, 0), position.normalized); }

	/// <summary>
	/// One of the mission's drones; a still one neither moves nor shoots.
	/// </summary>
	static AI Drone (Vector3 position, bool still = true)
	{
		// The prefab is the first enemy of the first wave. Clearing its states keeps health and
		// position steady for assertions. The decoy and push tests pass still = false because they
		// need the drone's own behaviour.
		AI ai = Object.Instantiate(Program.waveManager.waves[0].enemyPrefabs[0], position, Upright(position)) as AI;
		if (still)
			ai.ClearAllStates();
		return ai;
	}

	/// <summary>
	/// Passing a null parent leaves the object at the world origin. The last test builds standalone
	/// objects this way.
	/// </summary>
	static GameObject Make (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static GameObject Blast (string name)
	{
		// Clones of this prefab are named name + "(Clone)", which is the name Live counts in the
		// grenade, debris and decoy checks.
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
		go.layer = Program.ShotLayer;
		go.AddComponent<Rigidbody>();
		// The shot gets its contact through this trigger on the shot layer, with the rigid body
		// added just before it.
		Program.Trigger(go, 0.3f);
		T shot = go.AddComponent<T>();
		// Tests read this child's activeSelf to tell whether a shot is still in flight before its
		// TTL runs out.
		shot.projectileHolder = Make("Holder", go.transform);
		shot.onHitParticle = Blast(name + "Blast");
		shot.onHitSoundID = "Explosion";
		shot.defaultDamage = damage;
		shot.TTL = ttl;
		// Both damage container arrays start empty, not null, so only defaultDamage is configured.
		shot.damageContainer = new DamageContainer[0];
		shot.shieldDamageContainer = new DamageContainer[0];
		return shot;
	}

	static T Spawn<T> (T prefab, Vector3 position) where T : Component
	{
		// Instantiating a component returns the clone's component, so tests hold the spawned copy
		// and not the prefab they keep changing.
		return Object.Instantiate(prefab, position, Upright(position)) as T;
	}

	// Distance from the planet centre.
	static float Height (Vector3 position) { return Vector3.Distance(position, Program.planet.GetCenter()); }

	static void Near (Vector3 expected, Vector3 actual) { Assert.InRange(Vector3.Distance(expected, actual), 0, 0.01f); }

	/// <summary>
	/// The o check skips destroyed objects, so a destroyed clone drops out of the count just as an
	/// inactive one does.
	/// </summary>
	static int Live (string name) { return Host.objects.Count(o => o && o.activeSelf && o.name == name); }

	/// <summary>
	/// Deals 10000 damage but passes the object's own immortality flag. Immortal tail parts and
	/// bosses outlive it, as the snake test relies on.
	/// </summary>
	static void Kill (DestroyableObject obj) { obj.CheckCollision(null, 10000, obj.GetStats().isImmortal); }

	static T Gun<T> (string name, Transform parent, ProjectileBase shot) where T : WeaponBase
	{
		T gun = Make(name, parent).AddComponent<T>();
		gun.projectile = shot;
		gun.coolDown = 0.3f;
		// The barrel sits 2 units ahead of the gun along its local z axis.
		gun.barrelTransfrom = Make("Barrel", gun.transform).transform;
		gun.barrelTransfrom.localPosition = new Vector3(0, 0, 2);
		return gun;
	}

	static void Touch (float x, float y)
	{
		// Sets the position UICamera reports for touch 0. The buttons' drag and press handlers
		// read it when placing a turret or decoy.
		UICamera.currentTouch.pos = new Vector2(x, y);
		UICamera.currentTouchID = 0;
	}

	[Fact]
	public void HomingMissileHitsItsTargetAndItsBlastKillsOneAFrame ()
	{
		StartMission();
		MissleProjectile prefab = Shot<MissleProjectile>("Missile", 50, 5);
		prefab.homing = prefab.isPlayer = true;
		prefab.rotationSpeed = 10;
		prefab.moveSpeed = 0.3f;
		// targetCollector is sized 5 and the second collector 2. Below, near sits under a unit
		// from target and far several units away on the other side of the launch point.
		prefab.targetCollector = Program.Collector(prefab.transform, 5);
		prefab.collector = Program.Collector(prefab.transform, 2);
		AI target = Drone(OnShield(-10, 2.5f, 3));
		AI near = Drone(OnShield(-10, 3.2f, 3.6f));
		AI far = Drone(OnShield(-10, -4, 3));
		MissleProjectile missile = Spawn(prefab, OnShield(-10, 0, 0));
		// After two seconds the missile has homed in on target and its blast has also taken out
		// near. far has survived.
		Host.Run(2);

		Assert.False(target.gameObject.activeSelf);
		Assert.False(near.gameObject.activeSelf);
		Assert.True(far.gameObject.activeSelf);
		// The count of 2 is one each for target and near.
		Assert.Equal(2, PlayerPrefs.GetInt("Bazooka_KillID"));
		// Unity's overloaded equality makes a destroyed missile compare equal to null.
		Assert.True(missile == null);

		// Without a target it explodes where its lifetime ends.
		prefab.homing = false;
		prefab.TTL = 0.5f;
		missile = Spawn(prefab, OnShield(-10, 0, 0));
		Host.Run(0.4f);
		Assert.True(missile.projectileHolder.activeSelf);
		Host.Run(0.3f);
		Assert.True(missile == null);
		// far still has its starting 30 health, so the blast from the earlier hit spared it.
		Assert.Equal(30, far.GetStats().health);
	}

	[Fact]
	public void GrenadeArcsLandsAndDamagesWhatItHolds_GrenadeExplodesAtItsFuse ()
	{
		StartMission();
		// A TTL of 0 leaves the flight and landing to the grenade itself.
		GrenadeProjectile prefab = Shot<GrenadeProjectile>("Grenade", 50, 0);
		prefab.targetCollector = Program.Collector(prefab.transform, 3);
		AI drone = Drone(OnShield(-6, 0, 9.5f)), tough = Drone(OnShield(-6, 1.5f, 9.5f));
		tough.GetStats().health = 500;
		// The grenade starts 5% above the shield, so a greater height after 0.3 s shows it rose
		// before it came down.
		Vector3 start = OnShield(-10, 0, 0) * 1.05f;
		GrenadeProjectile grenade = Spawn(prefab, start);
		Host.Run(0.3f);
		Assert.True(grenade.projectileHolder.activeSelf);
		Assert.True(Height(grenade.transform.position) > Height(start));
		Host.Run(2);
		Assert.True(grenade == null);
		Assert.False(drone.gameObject.activeSelf);
		// Only one grenade hit lands here, so tough goes from 500 to 500 - 50 = 450 while the
		// 30-health drone dies.
		Assert.Equal(450, tough.GetStats().health);

		Grenade fused = Host.Prefab("FusedGrenade").AddComponent<Grenade>();
		// The one-second fuse is bracketed: at 0.8 s the grenade exists with no blast, and at 1.2
		// s it is gone and has left exactly one FuseBlast clone.
		fused.fuseTime = 1;
		fused.explosionEffect = Host.Prefab("FuseBlast").AddComponent<ParticleSystem>();
		fused = Spawn(fused, OnShield(-10, 0, 0));
		Host.Run(0.8f);
		Assert.True(fused != null);
		Assert.Equal(0, Live("FuseBlast(Clone)"));
		Host.Run(0.4f);
		Assert.True(fused == null);
		Assert.Equal(1, Live("FuseBlast(Clone)"));
	}

	[Fact]
	public void BallLightningBoltsReachFiveCollectedTargetsEachStep ()
	{
		StartMission();
		BallLighting prefab = Shot<BallLighting>("BallLightning", 1, 10);
		prefab.targetCollector = Program.Collector(prefab.transform, 4);
		prefab.penetrating = true;
		prefab.teslaProjectileTemplate = Host.Prefab("Tesla").AddComponent<TeslaProjectile>();
		prefab.teslaProjectileTemplate.gameObject.AddComponent<LineRenderer>();
		// Places six drones in a zigzag: y alternates 1.5 and -1.5 while z steps from -2.5 to 2.5.
		for (int i = 0; i < 6; i++)
			Drone(OnShield(-10, i % 2 == 0 ? 1.5f : -1.5f, i - 2.5f));
		WeaponBase gun = Gun<WeaponBase>("TeslaGun", null, prefab);
		gun.transform.position = OnShield(-10, 0, -2);
		gun.transform.rotation = Upright(gun.transform.position);
		// A speed factor of 0 keeps the ball where the gun fires it, among the drones.
		gun.projectileSpeedFactor = 0;
		gun.Shoot();
		BallLighting ball = (BallLighting)Object.FindObjectOfType(typeof(BallLighting));
		Host.Run(0.2f);

		// The collector holds all six drones, but bolts reach only the first five.
		Assert.Equal(6, ball.targetCollector.collectedList.Count);
		DestroyableObject[] first = ball.targetCollector.collectedList.Take(5).ToArray();
		foreach (DestroyableObject d in first)
			Assert.InRange(d.GetStats().health, 15, 28);
		Assert.Equal(30, ball.targetCollector.collectedList[5].GetStats().health);
		TeslaProjectile[] bolts = ball.GetComponentsInChildren<TeslaProjectile>();
		Assert.Equal(5, bolts.Length);
		// The second point of the first bolt's line ends on the first collected drone.
		Near(first[0].CachedTransform.position, bolts[0].GetComponent<LineRenderer>().positions[1]);

		foreach (DestroyableObject d in ball.targetCollector.collectedList.ToArray())
			Kill(d);
		Host.Frame();
		Assert.DoesNotContain(bolts, b => b.gameObject.activeSelf);
	}

	static Debris DebrisPrefab ()
	{
		GameObject prefab = Host.Prefab("Debris");
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<SphereCollider>().radius = 0.5f;
		// Health 20 and score 50 are checked later: the revived debris is back at 20 and the score
		// grows by at least 50.
		Program.AddStats(prefab, 20, 0, 50, false);
		GameObject graphics = Make("Graphics", prefab.transform);
		// The graphics start at alpha 0.5. A hit flashes it up near 1, and it returns to 0.5
		// afterwards.
		graphics.AddComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 0.5f));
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
	public void DebrisDriftsFlashesAndDiesWithItsEffectsDropsAndScore ()
	{
		StartMission();
		Debris prefab = DebrisPrefab();
		// An entry with probability 0 never exceeds the roll, so box 0, the money box, always
		// drops. The forced box 1 adds the ammo box checked below.
		prefab.collactables.probabilityList = new Debris.Collactable[] { Drop(0, 0) };
		prefab.collactables.forcedBox = BonusBoxManager.Instance.boxPrefabs[1];
		// Seeding Random makes the drift and drops repeat on every run.
		Random.seed = 1;
		Debris debris = Spawn(prefab, new Vector3(-12, 0.5f, 0.5f));
		Vector3 placed = debris.transform.position;
		// Spawned at height about 12.01, the debris is placed on the height-10 shield and then
		// drifts along it.
		Assert.Equal(10, Height(placed), 1);
		Host.Run(1);
		Assert.NotEqual(placed, debris.transform.position);
		Assert.Equal(10, Height(debris.transform.position), 1);

		Material material = debris.debrisGraphics.renderer.material;
		// A 5-damage hit takes health from 20 to 15 and starts the flash.
		debris.CheckCollision(null, 5, false);
		Assert.Equal(15, debris.GetStats().health);
		Assert.InRange(material.GetColor("_Color").a, 0.9f, 1);
		Host.Run(0.6f);
		Assert.Equal(0.5f, material.GetColor("_Color").a);

		ulong score = Session.GetCurrentScore();
		// Seeding the counter at 99 shows the kill adds exactly one.
		PlayerPrefs.SetInt("DebrisKilled_ID", 99);
		Kill(debris);
		Assert.False(debris.gameObject.activeSelf);
		Assert.True(Session.GetCurrentScore() >= score + 50);
		Assert.Equal(100, PlayerPrefs.GetInt("DebrisKilled_ID"));
		Assert.Contains(Social.reported, r => r.Key == GameCenter.Achievement(GoogleFu.AchievementID.rowIds.JustBrooming));
		Near(debris.transform.position, ((MoneyBonusBox)Object.FindObjectOfType(typeof(MoneyBonusBox))).transform.position);
		Near(debris.transform.position, ((AmmoBonusBox)Object.FindObjectOfType(typeof(AmmoBonusBox))).transform.position);
		Assert.Equal(1, Live("DebrisBlast(Clone)"));

		// Reactivating the object restores its full 20 health, so a pooled debris comes back
		// fresh.
		debris.gameObject.SetActive(true);
		Assert.Equal(20, debris.GetStats().health);
	}

	[Fact]
	public void DebrisDropsTheHighestProbabilityNotAboveItsRoll ()
	{
		StartMission();
		Debris prefab = DebrisPrefab();
		// Money box 0 sits at 40 between two box 1 entries at 10 and 70. With roll 55, the highest
		// entry not above it is 40, which gives money. Rolls of 75 or 20 pick 70 or 10 and give
		// box 1.
		prefab.collactables.probabilityList = new Debris.Collactable[] { Drop(1, 10), Drop(0, 40), Drop(1, 70) };
		foreach (int seed in new[] { 1, 2, 3, 4, 5, 6 })
		{
			// Reseeding after taking the roll means the debris's draw repeats that same roll.
			Random.seed = seed;
			int roll = Random.Range(0, 100);
			Random.seed = seed;
			Debris debris = Spawn(prefab, OnShield(-10, 0, 0));
			Kill(debris);
			BonusBox box = (BonusBox)Object.FindObjectOfType(typeof(BonusBox));
			Assert.Equal(roll >= 40 && roll < 70, box is MoneyBonusBox);
			// Hiding the box keeps the next FindObjectOfType from returning it again.
			box.gameObject.SetActive(false);
		}
	}

	[Fact]
	public void NukeKillsEveryCollectedEnemyThenCoolsDown_WithoutNukesTheStoreOpens ()
	{
		StartMission();
		NukemButton nuke = Program.nukeButton;
		// tough and a are on the -x side, and b is on the opposite side of the planet. Both mortal
		// drones die to one nuke, so the nuke is not limited to one side.
		AI tough = Drone(OnShield(-10, 0, -2)), a = Drone(OnShield(-10, 0, 2)), b = Drone(OnShield(10, 0, 2));
		tough.GetStats().isImmortal = true;
		Host.Run(0.2f);
		// After 0.2 s the nuke's trigger collector has picked up tough first.
		Assert.Same(tough, nuke.triggerCollector.collectedList[0]);
		Assert.Equal("2", nuke.amountLabel.text);

		Program.Tap(nuke.gameObject);
		Host.Run(0.5f);
		Assert.False(a.gameObject.activeSelf);
		Assert.False(b.gameObject.activeSelf);
		Assert.Contains(tough, nuke.triggerCollector.collectedList);
		Assert.Equal(1, Ship.nukeCount);
		Assert.Equal(1, PlayerPrefs.GetInt("NukeCount"));
		Assert.Equal("1", nuke.amountLabel.text);
		// A second tap right after firing leaves the count at 1 because the nuke is still cooling
		// down. Five seconds later the fill reaches 1 and a tap fires again.
		Program.Tap(nuke.gameObject);
		Assert.Equal(1, Ship.nukeCount);
		Host.Run(5);
		Assert.Equal(1, nuke.background.fillAmount);
		Program.Tap(nuke.gameObject);
		Assert.Equal(0, Ship.nukeCount);

		Host.Run(5);
		// With no nukes left, a tap opens the store and pauses time. Its exit button closes it and
		// resumes time.
		Program.Tap(nuke.gameObject);
		Assert.True(nuke.nukeStore.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Program.Tap(nuke.exitNukeStore);
		Assert.Equal(1, Time.timeScale);
		Assert.False(nuke.nukeStore.activeSelf);
	}

	[Fact]
	public void DefenceButtonPlacesTurretsFromTheInventoryAndTheyFire ()
	{
		StartMission();
		BuildDefenceButton button = Program.defenceButton;
		Host.Frame();
		// One bar per turret left in the inventory: "||", then "|", then " " once it is empty.
		Assert.Equal("||", button.countLabel.text);
		Assert.Equal("Icon_Turret", button.background.spriteName);

		Touch(600, 300);
		// Dragging from the button spawns a turret in the placing state and takes it from the
		// inventory right away, before it is placed.
		button.gameObject.SendMessage("OnDrag", new Vector2(0, 0));
		Buildable placed = (Buildable)Object.FindObjectOfType(typeof(Buildable));
		Assert.Equal(Buildable.STATE.PLACING_IN, placed.CurrentState);
		Assert.Equal(80, placed.GetComponent<Stats>().health);
		Assert.Equal(1, Ship.GetInventory().GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, "Turret").currentCount);
		Touch(500, 400);
		Host.Run(0.5f);
		// While the turret is being placed, time runs at slow motion between 0.5 and 0.6.
		Assert.InRange(Time.timeScale, 0.5f, 0.6f);
		Camera camera = Session.MainCamera;
		// The expected spot is the touched screen point, projected to the ship's distance from the
		// camera.
		Vector3 touched = camera.ScreenToWorldPoint(new Vector3(500, 400, Vector3.Distance(Ship.CachedTransform.position, camera.transform.position)));
		Near(touched, placed.CachedTransform.position);

		// Releasing drops the turret onto the height-10 shield along the touched direction and
		// registers it with the session.
		button.gameObject.SendMessage("OnPress", false);
		Assert.Equal(Buildable.STATE.ACTIVATED, placed.CurrentState);
		Assert.Equal(10, Height(placed.CachedTransform.position), 3);
		Near(Program.planet.GetDirectionFromCenter(touched), Program.planet.GetDirectionFromCenter(placed.CachedTransform.position));
		Assert.Contains(placed.GetComponent<BuildableWeapon>(), Session.BuildablesList);
		Assert.Contains(placed.GetComponent<BuildableWeapon>(), Session.PlayerDefencesOnScene());
		Assert.True(Session.DidPlayerUsedDefeces);
		Assert.Equal("|", button.countLabel.text);

		// A drone 3 units in front of the turret loses health within a second, and time is back at
		// normal speed.
		AI drone = Drone(Program.planet.CalculatePosition(placed.CachedTransform.position + placed.CachedTransform.forward * 3));
		Host.Run(1);
		Assert.True(drone.GetStats().health < 30);
		Assert.Equal(1, Time.timeScale);

		// A second release empties the inventory and disables the button.
		button.gameObject.SendMessage("OnPress", false);
		Assert.Equal(" ", button.countLabel.text);
		Assert.False(button.GetComponent<UIButton>().isEnabled);
		Assert.Equal(0, Ship.GetInventory().GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, "Turret").currentCount);
	}

	[Fact]
	public void SpecialButtonPlacesADecoyThatLuresEnemiesForItsLifetime ()
	{
		StartMission();
		// The ammo bonus gives the ship a special, which shows as the decoy icon. The extra second
		// lets the button get ready before dragging.
		BonusBoxManager.Instance.GetBonusBox("AmmoBox").OnBonus();
		ShootSpecialButton button = Program.specialButton;
		Host.Run(0.2f);
		Assert.True(button.targetButton.isEnabled);
		Assert.Equal("Icon_Decoy", button.iconSprite.spriteName);
		Host.Run(1);

		Touch(600, 300);
		button.gameObject.SendMessage("OnDrag", new Vector2(0, 0));
		Decoy decoy = (Decoy)Object.FindObjectOfType(typeof(Decoy));
		// This is set on the spawned decoy, not a prefab, so its own destruction leaves the
		// DecoyBlast clone counted at the end.
		decoy.particleOnDestory = Host.Prefab("DecoyBlast");
		Assert.Equal(Buildable.STATE.PLACING_IN, decoy.GetComponent<Buildable>().CurrentState);
		Host.Frame();
		button.gameObject.SendMessage("OnPress", false);
		// Placing the decoy uses up the ship's special, and one frame later the button is
		// disabled.
		Assert.Null(Ship.specialWeapon);
		Assert.Equal(Buildable.STATE.ACTIVATED, decoy.GetComponent<Buildable>().CurrentState);
		Host.Frame();
		Assert.False(button.targetButton.isEnabled);
		Assert.NotNull(decoy.bottomParticleSystem.mesh);
		// The decoy's bottom particles emit from the ship hull's own mesh.
		Assert.Same(Ship.shipHull.GetComponent<MeshFilter>().mesh, decoy.bottomParticleSystem.mesh);

		// A moving drone 3 units to the decoy's right targets it within 0.5 s. Three seconds later
		// the decoy has expired and left one blast.
		AI drone = Drone(Program.planet.CalculatePosition(decoy.transform.position + decoy.transform.right * 3), false);
		Host.Run(0.5f);
		Assert.Same(decoy, drone.Decoy);
		Host.Run(3);
		Assert.True(decoy == null);
		Assert.Equal(1, Live("DecoyBlast(Clone)"));
	}

	[Fact]
	public void PushSpecialPushesEnemiesAwayFromThePlayerForTwoSeconds ()
	{
		StartMission();
		SpecialWeapon push = Ship.specialWeapon = Host.Prefab("Push").AddComponent<SpecialWeapon>();
		push.pushForce = 3;
		push.targetCollector = Program.Collector(push.transform, 5);
		AI drone = Drone(OnShield(-3, 9, 0), false);
		Host.Run(1.5f);
		// The push takes effect as soon as the drag ends, adding a PushEffect to the drone.
		Program.Drag(Program.specialButton.gameObject, 480, 320);
		Assert.NotNull(drone.GetComponent<PushEffect>());
		float distance = Vector3.Distance(drone.transform.position, Ship.CachedTransform.position);
		Host.Run(1);
		// Over one second the drone moves more than a unit farther from the ship. By 2.2 s after
		// the push the effect is gone.
		Assert.True(Vector3.Distance(drone.transform.position, Ship.CachedTransform.position) > distance + 1);
		Host.Run(1.2f);
		Assert.Null(drone.GetComponent<PushEffect>());
	}

	static Animator BossParts (GameObject prefab, float health)
	{
		// Bosses start immortal. The tower test turns this off, while the snake must lose its tail
		// first.
		Program.AddStats(prefab, health, 1, 0, false).isImmortal = true;
		Program.Hittable(prefab.GetComponent<AI>(), 1);
		prefab.GetComponent<AI>().shipHullHolder = Make("HullHolder", prefab.transform);
		return prefab.AddComponent<Animator>();
	}

	static ProjectileBase BossShot (string name)
	{
		// A 0.3 s TTL means shots from a stopped weapon clear within the 0.5 s checks.
		ProjectileBase shot = Shot<ProjectileBase>(name, 1, 0.3f);
		shot.penetrating = true;
		return shot;
	}

	[Fact]
	public void SnakeBossCurlsFiresVolleysLosesItsTailInOrderAndDiesAfterItsAnimation ()
	{
		StartMission();
		GameObject prefab = Host.Prefab("SnakeBoss");
		SnakeBoss snake = prefab.AddComponent<SnakeBoss>();
		snake.animator = BossParts(prefab, 100);
		snake.timeToCurl = 3;
		// Slots 2 to 11 hold automatic side guns and 13 to 15 hold three missile launchers. Slots
		// 0, 1 and 12 stay empty.
		snake.weapons = new WeaponBase[16];
		ProjectileBase sideShot = BossShot("SideShot"), missile = BossShot("SnakeMissile");
		for (int i = 2; i < 12; i++)
			(snake.weapons[i] = Gun<WeaponBase>("Side" + i, prefab.transform, sideShot)).shootAutomatic = true;
		for (int i = 13; i < 16; i++)
			snake.weapons[i] = Gun<WeaponBase>("Launcher" + i, prefab.transform, missile);
		for (int i = 0; i < 3; i++)
		{
			DestroyableObject part = Make("Tail" + i, prefab.transform).AddComponent<DestroyableObject>();
			// Only the first tail part can die at first. The others are immortal until their turn.
			Program.AddStats(part.gameObject, 10, 0, 0, false).isImmortal = i > 0;
			snake.tailParts.Add(part);
		}
		snake = Spawn(snake, OnShield(-10, 0, 0));
		// At 2.5 s the snake has not curled yet, because timeToCurl is 3. By 3.5 s it has curled
		// and stopped its side guns.
		Host.Run(2.5f);
		Kill(snake.tailParts[0]);
		Assert.False(snake.animator.GetBool("Curl"));
		Assert.True(Live("SideShot(Clone)") > 0);
		Host.Run(1);
		Assert.True(snake.animator.GetBool("Curl"));
		Assert.False(snake.weapons[5].shootAutomatic);
		Assert.Equal(0, Live("SnakeMissile(Clone)"));
		Vector3 curled = snake.transform.position;
		Host.Run(2.6f);
		// While curled the snake stays put, and one missile from each of the three launchers
		// appears.
		Near(curled, snake.transform.position);
		Assert.Equal(3, Live("SnakeMissile(Clone)"));
		Host.Run(1.5f);
		Assert.False(snake.animator.GetBool("Curl"));
		Host.Run(1.6f);
		// About 1.5 s later it uncurls, and the side guns resume later still.
		Assert.True(snake.weapons[5].shootAutomatic);

		DestroyableObject second = snake.tailParts[1];
		Kill(second);
		// The immortal second part takes no damage until the part before it is gone.
		Assert.Equal(10, second.GetStats().health);
		// Killing the part now at index 0 lifts second's immortality, so parts fall in order.
		Kill(snake.tailParts[0]);
		Assert.False(second.GetStats().isImmortal);
		Kill(snake);
		// The body survives while a tail part remains. After the last part, PartDestroyed counts 3
		// and the body can die.
		Assert.True(snake.GetStats().health > 0);
		Kill(second);
		Assert.Equal((object)3, snake.animator.parameters["PartDestroyed"]);
		Kill(snake);
		Assert.True(snake.animator.GetBool("Dead"));
		// Death waits for the animation: the snake is still active at 0.8 s and gone by 1.2 s.
		Host.Run(0.8f);
		Assert.True(snake.gameObject.activeSelf);
		Host.Run(0.4f);
		Assert.False(snake.gameObject.activeSelf);
		Assert.Contains(Social.reported, r => r.Key == GameCenter.Achievement(GoogleFu.AchievementID.rowIds.ThirdBoss));
	}

	[Fact]
	public void TowerBossFiresItsPairsBeamsTheGeneratorAndAnswersItsAnimationEvents ()
	{
		StartMission();
		GameObject prefab = Host.Prefab("TowerBoss");
		WeaponBase[] weapons = new WeaponBase[9];
		for (int i = 0; i < 4; i++)
			weapons[i] = Gun<WeaponBase>("Gun" + i, prefab.transform, BossShot(i < 2 ? "PairA" : "PairB"));
		LaserProjectile laser = Make("LaserEffect", prefab.transform).AddComponent<LaserProjectile>();
		laser.gameObject.AddComponent<LineRenderer>();
		for (int i = 4; i < 8; i++)
			(weapons[i] = Gun<EnemyLaser>("Laser" + i, prefab.transform, null)).GetComponent<EnemyLaser>().laserEffect = laser;
		BeamerWeapon beamer = Gun<BeamerWeapon>("Beamer", prefab.transform, null);
		beamer.damagePerBullet = 20;
		beamer.beamRenderer = beamer.gameObject.AddComponent<LineRenderer>();
		weapons[8] = beamer;
		TowerBossAI tower = prefab.AddComponent<TowerBossAI>();
		tower.weapons = weapons;
		tower.laserProjectile = new ProjectileBase[] { BossShot("TowerLaserShot") };
		tower.animator = BossParts(prefab, 100);
		tower.GetComponent<Stats>().isImmortal = false;
		tower.pushEffect = prefab.AddComponent<ParticleSystem>();
		tower.closestTargetsCollector = Program.Collector(prefab.transform, 5);
		tower.closestTargetsCollector.collectPlayer = true;
		tower = Spawn(tower, OnShield(0, 7, -7));
		// Renaming drops the "(Clone)" suffix Unity adds to instantiated objects.
		tower.name = "TowerBoss";
		Host.Frame();
		// After the first frame the tower has set its laser shot's damage to 15.
		Assert.Equal(15, tower.laserProjectile[0].defaultDamage);
		Host.Run(0.5f);
		Assert.True(Live("PairA(Clone)") > 0);
		Assert.Equal(0, Live("PairB(Clone)"));

		// These SendMessage calls stand in for animation events: switch pairs, stop and start
		// shooting, and fire the push special.
		tower.gameObject.SendMessage("ChangeBottomWeapons");
		Host.Run(2.5f);
		Assert.True(Live("PairB(Clone)") > 0);
		tower.gameObject.SendMessage("StopShooting");
		Host.Run(0.5f);
		Assert.Equal(0, Live("PairB(Clone)"));
		Assert.Equal(2, ((EnemyLaser)tower.weapons[4]).laserEffect.GetComponent<LineRenderer>().positions.Count);
		tower.gameObject.SendMessage("StartShooting");
		tower.gameObject.SendMessage("ShootSpecial");
		Host.Run(0.2f);
		Assert.True(tower.pushEffect.isPlaying);
		Assert.False(Ship.enabled);
		// The push stuns the ship: it is disabled and gets an AIStunned component.
		Assert.NotNull(Ship.GetComponent<AIStunned>());
		// Clears player shots already in flight, so the 60-frame loop shows that no new shots are
		// fired while stunned.
		foreach (GameObject shot in Host.objects.Where(o => o.name == "PlayerShot(Clone)").ToList())
			Object.Destroy(shot);
		for (int frame = 0; frame < 60; frame++)
		{
			Host.Frame();
			Assert.Equal(0, Live("PlayerShot(Clone)"));
		}
		Host.Run(1);
		Assert.True(Ship.enabled);

		DestroyableObject generator = Program.planet.shieldGenerator;
		beamer = (BeamerWeapon)tower.weapons[8];
		Host.Run(3);
		// After three seconds the tower stands within 2 units, on the radius-10 sphere, of the
		// shield generator and beams it below full health.
		Assert.InRange(MathTools.DistanceOnSphere(Program.planet.GetDirectionFromCenter(generator.CachedTransform.position), Program.planet.GetDirectionFromCenter(tower.CachedTransform.position), 10), 0, 2);
		Assert.True(beamer.beamRenderer.enabled);
		Assert.True(SoundManager.singleton.IsMusicPlaying("BossFight"));
		Assert.True(generator.GetStats().health < generator.GetStats().maxHealth);

		Kill(tower);
		// Killing the tower switches its beam off. It is still active after 3.5 s and gone by 4.5
		// s.
		Assert.False(beamer.beamRenderer.enabled);
		Host.Run(3.5f);
		Assert.True(tower.gameObject.activeSelf);
		Host.Run(1);
		Assert.False(tower.gameObject.activeSelf);
		Assert.Contains(Social.reported, r => r.Key == GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SecondBoss));
	}

	[Fact]
	public void BaseStaysOnTheShieldUnderItsShip_WaypointIsConsumedByItsPathOnly ()
	{
		StartMission();
		MoveAroundPlanet mover = Make("Ship", null).AddComponent<MoveAroundPlanet>();
		mover.shipBase = Make("Base", null);
		mover.transform.position = new Vector3(-12, 0, 0);
		mover.transform.rotation = Upright(mover.transform.position);
		Host.Frame();
		// One frame places the base on the shield beneath a ship at height 12.
		Near(new Vector3(-10, 0, 0), mover.shipBase.transform.position);

		ShipPath path = Make("Path", null).AddComponent<ShipPath>();
		// The path's 0.5 trigger starts 5 units from the waypoint, so it does not touch it yet.
		Program.Trigger(path.gameObject, 0.5f).transform.position = new Vector3(-20, 0, 5);
		ShipWaypoint waypoint = Make("Waypoint", null).AddComponent<ShipWaypoint>();
		waypoint.transform.position = new Vector3(-20, 0, 0);
		path.waypoints.Add(waypoint);
		Host.Frame();
		// A trigger that does not belong to the path touches the waypoint, and the waypoint
		// survives.
		Program.Trigger(Make("Stranger", null), 0.5f).transform.position = new Vector3(-20, 0, 0);
		Host.Frame();
		Assert.True(waypoint != null);
		// Once the path's own trigger reaches it, the waypoint is destroyed and removed from the
		// path's list.
		path.transform.position = new Vector3(-20, 0, 0);
		Host.Run(0.1f);
		Assert.True(waypoint == null);
		Assert.Empty(path.waypoints);
	}
}
