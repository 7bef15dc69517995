/*
 * Builds a menu level and a mission level in code and then plays one scripted session through
 * them. It registers the two builders, loads the menu, opens the map, picks the first mission and
 * starts it. It then runs up to 120 one-second steps, printing the HUD after each step. Both
 * builders call BuildPersistent, which creates the managers, the player ship and the UI only when
 * FindObjectOfType finds none, and which re-reads the HUD every time. The static fields keep the
 * objects that are built so that Main and Act can tap them later. Act plays the player's inputs at
 * seconds 13 to 15 by sending the messages touch input would send.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the engine's part. It builds the menu level and the mission level from the game's
/// classes (the objects a scene would hold, with the fields a scene would set; art is blank), loads the
/// menu, makes the player's taps, runs the frames and prints what the game shows.
/// </summary>
public static class Program
{
	// The objects the player taps, found again after each load.
	public static GameObject mapButton, startButton, pauseButton;
	/// <summary>
	/// Filled by BuildUIRoot with two buttons, where each missionID equals the array index; Main
	/// taps index 0.
	/// </summary>
	public static MissionSelectButton[] missionButtons;
	/// <summary>
	/// Reassigned on every BuildPersistent call from the window named "HUD", so it points at the
	/// HUD of the latest build.
	/// </summary>
	public static HUD hud;
	public static NukemButton nukeButton;
	public static BuildDefenceButton defenceButton;
	public static ShootSpecialButton specialButton;
	/// <summary>
	/// Set only when the mission level is built; the menu level leaves it unchanged.
	/// </summary>
	public static Planet planet;
	public static WaveManager waveManager;
	// The layers a scene puts shots and target collectors on: they pass through each other.
	public const int ShotLayer = 8, CollectorLayer = 9;

	public static void Main ()
	{
		// The level builders have to be registered before the first load, or the load has nothing
		// to build.
		Register();
		Application.LoadLevel(0);
		Host.Run(1);
		// Set after the menu's first frame, when BuildPersistent has already created the player
		// ship. Two nukes let the tap at second 13 fire one.
		SessionManager.Instance.PlayerShip.nukeCount = 2;
		Tap(mapButton);
		Host.Run(1);
		// Tapping the first mission button selects it; the title printed next comes from
		// ProgressManager's selected mission.
		Tap(missionButtons[0].gameObject);
		Console.WriteLine("Mission: " + ProgressManager.singleton.selectedMission.title);
		Tap(startButton);
		// Three frames give the mission level time to load before its name is printed.
		Host.Run(3);
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		// Taps the loading screen window that ShowWindow returns, so the mission can start past
		// it.
		Tap(NGUIManager.singleton.ShowWindow("LoadingScreen", true).gameObject);
		// The condition is checked before each pass, so the loop stops after 120 passes or in the
		// second after an end window opened. The last printed line is therefore the second in
		// which the window appeared.
		for (int second = 1; second <= 120 && !EndWindowOpen(); second++)
		{
			Host.Run(1);
			// {0,3} right-aligns the second in three characters, so second 7 prints as "  7s".
			Console.WriteLine(string.Format("{0,3}s  score {1}  bucks {2}  x{3}  lives {4}  {5}",
				second, hud.scoreLabel.text, hud.bucksLabel.text, hud.multiplierLabel.label.text, hud.lifesLabel.text, hud.waveLabel.text));
			Act(second);
		}
		// When neither window is active here, the loop used up its 120 seconds and "none" is
		// printed.
		GameObject end = Window("MissionEndScreen");
		Console.WriteLine("Window: " + (end.activeSelf ? "MissionEndScreen" : Window("MissionFailScreen").activeSelf ? "MissionFailScreen" : "none"));
		Console.WriteLine("Score: " + SessionManager.Instance.GetCurrentScore() + "  Bucks: " + SessionManager.Instance.GetCurrentBucks());
		// The bonus rows exist only under the end screen, so the life bonus is read only when that
		// screen is showing.
		if (end.activeSelf)
		{
			BonusScoreWindow bonus = end.GetComponentInChildren<BonusScoreWindow>();
			Console.WriteLine("Life bonus: " + bonus.lifeBonus.valueLabel.text + " = " + bonus.lifeBonus.totalValueLabel.text);
		}
		// Prints each medal of the selected mission with its passed flag, then the total count
		// that ProgressManager reports.
		foreach (ProgressManager.MissionStar star in ProgressManager.singleton.selectedMission.stars)
			Console.WriteLine("Medal " + star.starType + ": " + (star.isPassed ? "won" : "not won"));
		Console.WriteLine("Medals in total: " + ProgressManager.singleton.GetCurrentStarCount());
	}

	/// <summary>
	/// What the player does in the second wave: fires a nuke, drags a defence onto the planet, picks
	/// up the ammo box a kill would drop and drags out the special it hands over.
	/// </summary>
	static void Act (int second)
	{
		// Each branch fires on exactly one loop pass, because second grows by one per pass.
		if (second == 13)
		{
			// The amount label is read right after the tap, so it shows the count after this nuke.
			Tap(nukeButton.gameObject);
			Console.WriteLine("      Nuke fired, nukes left: " + nukeButton.amountLabel.text);
		}
		else if (second == 14)
		{
			// Drags to screen point (500, 400). The count label read next shows how many defences
			// are left.
			Drag(defenceButton.gameObject, 500, 400);
			Console.WriteLine("      Defence built, defences left: " + defenceButton.countLabel.text);
			// GetBonusBox hands back an inactive pooled box. The box is moved onto the player ship
			// before it is activated, so it touches the ship. The box's OnTriggerEnter walks up
			// the collider's parents to find PlayerShip, and that hands over the decoy special.
			BonusBox box = BonusBoxManager.Instance.GetBonusBox("AmmoBox");
			box.CachedTransform.position = SessionManager.Instance.PlayerShip.CachedTransform.position;
			box.CachedGameObject.SetActive(true);
		}
		else if (second == 15)
		{
			// Write without a newline puts the icon before the drag and the icon after it on one
			// line.
			Console.Write("      Special " + specialButton.iconSprite.spriteName);
			Drag(specialButton.gameObject, 460, 400);
			Console.WriteLine(" placed, button shows: " + specialButton.iconSprite.spriteName);
		}
	}

	public static void Register ()
	{
		// Shots sit on layer 8 and collectors on layer 9. Ignoring collisions between the two
		// keeps a collector's trigger sphere from reporting shots that pass through it.
		Physics.IgnoreLayerCollision(ShotLayer, CollectorLayer);
		// Each builder runs when its level is loaded; the mission level's name is what Main prints
		// after the load.
		Host.AddLevel("Menu", BuildMenu);
		Host.AddLevel("Mission1", BuildMission);
	}

	/// <summary>
	/// A tap as the touch input sends it: press, release, click.
	/// </summary>
	public static void Tap (GameObject go)
	{
		// The messages are sent in the order press, release, click. DontRequireReceiver lets
		// objects that have no handler for one of them pass without an error.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A drag off a HUD button to a screen point and the release there.
	/// </summary>
	public static void Drag (GameObject button, float x, float y)
	{
		// The touch id and position are set before OnDrag, so UICamera.currentTouch holds the drop
		// point while the drag and the release are handled.
		UICamera.currentTouchID = 0;
		UICamera.currentTouch.pos = new Vector2(x, y);
		button.SendMessage("OnDrag", new Vector2(0, 0));
		// One frame runs between the drag and the release.
		Host.Frame();
		// Unlike Tap, this SendMessage uses the default options, so the button needs an OnPress
		// receiver.
		button.SendMessage("OnPress", false);
	}

	public static GameObject Window (string name)
	{
		// The true argument includes inactive windows, so hidden end screens can be found. The
		// first window with a matching name wins, and null comes back when none matches.
		foreach (WindowBehaviour w in NGUIManager.singleton.GetComponentsInChildren<WindowBehaviour>(true))
			if (w.name == name)
				return w.gameObject;
		return null;
	}

	static bool EndWindowOpen ()
	{
		return Window("MissionEndScreen").activeSelf || Window("MissionFailScreen").activeSelf;
	}

	static GameObject Make (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// With a null parent the object stays at the scene root, as the managers and the player
		// ship do.
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	static GameObject Make (string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent);
		// Set after parenting, so the position is relative to the parent.
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Add<T> (string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static SphereCollider Trigger (GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		// A trigger reports overlaps without pushing bodies apart, which is what shots, pickups
		// and collectors need here.
		c.isTrigger = true;
		return c;
	}

	public static TriggerCollector Collector (Transform parent, float radius)
	{
		GameObject go = Make("Collector", parent);
		// The layer is set before the sphere is added, so the collector ignores shots from the
		// start.
		go.layer = CollectorLayer;
		Trigger(go, radius);
		return go.AddComponent<TriggerCollector>();
	}

	public static Stats AddStats (GameObject go, float health, float speed, int score, bool isPlayer)
	{
		Stats s = go.AddComponent<Stats>();
		// Health starts full, equal to maxHealth.
		s.health = s.maxHealth = health;
		s.speed = speed;
		s.score = score;
		s.isPlayer = isPlayer;
		return s;
	}

	/// <summary>
	/// A target that shots can hit: a trigger sphere whose CollisionInfo names the object.
	/// </summary>
	public static void Hittable (DestroyableObject obj, float radius)
	{
		// CollisionInfo links the trigger sphere back to the object it stands for, so a hit on the
		// sphere can name its target.
		obj.gameObject.AddComponent<CollisionInfo>().targetObject = obj;
		obj.GetComponent<CollisionInfo>().targetCollider = Trigger(obj.gameObject, radius);
	}

	static UILabel Label (string name, Transform parent)
	{
		return Add<UILabel>(name, parent);
	}

	static GameObject Button (string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// A button that shows the element when tapped.
	/// </summary>
	static GameObject Shows (GameObject button, GameObject element)
	{
		ShowWindow show = button.AddComponent<ShowWindow>();
		show.elementToShow = element;
		show.show = true;
		return button;
	}

	/// <summary>
	/// A button along the bottom of the HUD (the UI camera sees 64 pixels a unit).
	/// </summary>
	static T HudButton<T> (string name, Transform hud, float x) where T : Component
	{
		GameObject go = Button(name, hud);
		// At 64 pixels a unit, y = -4 lies 256 pixels below the HUD origin. The nuke button at x =
		// -6 sits 384 pixels left of it, and the defence button at x = 6 sits 384 pixels right.
		go.transform.localPosition = new Vector3(x, -4, 0);
		go.AddComponent<UIButton>();
		return go.AddComponent<T>();
	}

	static T NewWindow<T> (string name, Transform root, bool active) where T : Component
	{
		T w = Add<T>(name, root);
		// Only the HangarMenu is created active; every other window starts hidden.
		w.gameObject.SetActive(active);
		return w;
	}

	static bool Missing (Type type)
	{
		return Object.FindObjectOfType(type) == null;
	}

	/// <summary>
	/// What every level holds: the managers and the player's objects, which live across loads and are
	/// built only when a load did not keep them.
	/// </summary>
	static void BuildPersistent ()
	{
		// Each manager is created only when none exists, so a later load reuses the one that was
		// kept.
		if (Missing(typeof(SoundManager)))
			Add<SoundManager>("SoundManager", null);
		if (Missing(typeof(ProgressManager)))
			Add<ProgressManager>("ProgressManager", null);
		if (Missing(typeof(StoreManager)))
			Add<StoreManager>("StoreManager", null);
		if (Missing(typeof(ShopManager)))
		{
			ShopManager shop = Add<ShopManager>("ShopManager", null);
			// Three shop hulls. The player ship's starter hull is the first one, Hull_Scout.
			shop.itemPrefabs = new GameObject[] { HullPrefab("Hull_Scout"), HullPrefab("Hull_Raider"), HullPrefab("Hull_Bastion") };
		}
		// Comes after the ShopManager check, because the ship takes its hull from the shop's item
		// prefabs.
		if (Missing(typeof(PlayerShip)))
			BuildPlayerShip(SingletonMonoBehaviour<ShopManager>.singleton.itemPrefabs[0]);
		if (Missing(typeof(NGUIManager)))
			BuildUIRoot();
		// Runs even when nothing was built, so the hud and pause fields always follow the current
		// UI.
		hud = Window("HUD").GetComponent<HUD>();
		pauseButton = hud.pause_btn;
	}

	static ProjectileBase Shot (string name, float damage, float ttl)
	{
		GameObject go = Host.Prefab(name);
		// Puts the projectile on the shot layer, which ignores the collector layer.
		go.layer = ShotLayer;
		ProjectileBase shot = go.AddComponent<ProjectileBase>();
		shot.projectileHolder = Make("Holder", go.transform);
		shot.defaultDamage = damage;
		shot.TTL = ttl;
		// Empty damage containers; the shot's damage is set only through defaultDamage.
		shot.damageContainer = new DamageContainer[0];
		shot.shieldDamageContainer = new DamageContainer[0];
		Trigger(go, 0.3f);
		return shot;
	}

	static WeaponBase Gun (string name, Transform parent, ProjectileBase shot, float coolDown, float speed)
	{
		WeaponBase gun = Add<WeaponBase>(name, parent);
		gun.projectile = shot;
		gun.coolDown = coolDown;
		gun.projectileSpeedFactor = speed;
		gun.shootAutomatic = true;
		// The barrel sits 1.5 units in front of the gun.
		gun.barrelTransfrom = Make("Barrel", gun.transform, new Vector3(0, 0, 1.5f)).transform;
		return gun;
	}

	/// <summary>
	/// A shop hull: its weapon holder (the turret) holds the weapon mount as child 0.
	/// </summary>
	static GameObject HullPrefab (string name)
	{
		GameObject go = Host.Prefab(name);
		// The meshes are empty, because the art is blank.
		go.AddComponent<MeshFilter>().mesh = new Mesh();
		go.AddComponent<UpgradeInfo>();
		GameObject turret = Make("Turret", go.transform);
		turret.AddComponent<MeshFilter>().mesh = new Mesh();
		Make("Mount", turret.transform);
		go.AddComponent<Hull>().weaponHolder = turret;
		return go;
	}

	/// <summary>
	/// The player's ship: hull holder with the owned starter hull in its slot, its turret on the
	/// weapon holder with an automatic Brewster gun on the mount, armour, two turrets (level 1) in
	/// its first defence slot, a camera above it.
	/// </summary>
	static PlayerShip BuildPlayerShip (GameObject hullPrefab)
	{
		GameObject go = Make("PlayerShip", null);
		Stats stats = AddStats(go, 100, 0, 0, true);
		stats.startLifes = 3;
		// Armour with a shield value of 50, on top of 100 health and 3 lives.
		go.AddComponent<Armor>().shieldValue = 50;
		PlayerShip ship = go.AddComponent<PlayerShip>();
		Hittable(ship, 0.6f);
		ship.shipHullHolder = Make("HullHolder", go.transform);
		ship.partSlots = new PlayerShip.PartSlots();
		ship.partSlots.hullSlot = Make("HullSlot", ship.shipHullHolder.transform).transform;
		// The inventory records the prefab itself, while the ship wears a separate instance of it.
		ship.inventory.AddItem(Inventory.ITEM_TYPE.HULL, hullPrefab);
		Hull hull = (Object.Instantiate(hullPrefab) as GameObject).GetComponent<Hull>();
		// Instantiate appends "(Clone)" to a name, so the prefab's name is copied back onto the
		// instance.
		hull.name = hullPrefab.name;
		hull.transform.parent = ship.partSlots.hullSlot;
		go.AddComponent<UpgradeInfo>();
		ship.mainWeaponHolder = Make("MainWeaponHolder", ship.shipHullHolder.transform);
		// The hull's turret moves out of the hull onto the main weapon holder. Its child 0 is the
		// Mount that HullPrefab made, and the gun goes there.
		hull.weaponHolder.transform.parent = ship.mainWeaponHolder.transform;
		ship.partSlots.mainWeaponSlot = hull.weaponHolder.transform.GetChild(0);
		// The ship's gun fires shots that deal 10 damage and live 2 seconds, on a cooldown of 0.25
		// seconds.
		ship.mainWeapon = Gun("Brewster", ship.partSlots.mainWeaponSlot, Shot("PlayerShot", 10, 2), 0.25f, 0.25f);
		ship.mainWeapon.weaponType = WeaponBase.TYPE.BREWSTER;
		ship.mainWeapon.gameObject.AddComponent<UpgradeInfo>();
		ship.armor = go.GetComponent<Armor>();
		ship.buildables[0] = TurretPrefab();
		ship.inventory.AddItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, ship.buildables[0]);
		// The same turret prefab is added twice: the first entry keeps its default level and the
		// second is set to level 1.
		ship.inventory.AddItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, ship.buildables[0]).currentLevel = 1;
		ship.mainCamera = Add<Camera>("Camera", go.transform);
		ship.mainCamera.transform.localPosition = new Vector3(0, 20, 0);
		// Raised 20 units and turned 90 degrees about x, so the camera looks straight down on the
		// ship.
		ship.mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		return ship;
	}

	/// <summary>
	/// The ship's defence: a turret whose upgrade level sets its health, firing at the first enemy
	/// its collector holds.
	/// </summary>
	static GameObject TurretPrefab ()
	{
		GameObject go = Host.Prefab("Turret");
		AddStats(go, 10, 0, 0, true);
		// The turret's own health is 10, and its two upgrade steps carry the Health values 40 and
		// 80.
		go.AddComponent<UpgradeInfo>().upgrades = new UpgradeInfo.Upgrade[] { Health(40), Health(80) };
		go.AddComponent<Buildable>();
		BuildableWeapon turret = go.AddComponent<BuildableWeapon>();
		Hittable(turret, 0.5f);
		turret.weapon = Gun("Gun", go.transform, Shot("TurretShot", 10, 1), 0.3f, 1);
		// Unlike the ship's gun, this gun is not automatic.
		turret.weapon.shootAutomatic = false;
		// A collector with radius 5 gathers the enemies the turret can aim at.
		turret.targetCollector = Collector(go.transform, 5);
		return go;
	}

	public static UpgradeInfo.Upgrade Health (float value)
	{
		UpgradeInfo.Upgrade u = new UpgradeInfo.Upgrade();
		// One value named "Health" per upgrade.
		u.values = new UpgradeInfo.Upgrade.UpgradeValue[] { new UpgradeInfo.Upgrade.UpgradeValue() };
		u.values[0].valueName = "Health";
		u.values[0].upgradeValue = value;
		return u;
	}

	/// <summary>
	/// The special an ammo box hands over: a decoy that takes the ship's look and lures the enemies
	/// near it for its lifetime.
	/// </summary>
	static SpecialWeapon DecoyPrefab ()
	{
		GameObject go = Host.Prefab("Decoy");
		AddStats(go, 50, 1, 0, true);
		Decoy decoy = go.AddComponent<Decoy>();
		// The decoy lives 3 seconds.
		decoy.TTL = 3;
		decoy.topParticleSystem = Add<ParticleSystemRenderer>("Top", go.transform);
		decoy.bottomParticleSystem = Add<ParticleSystemRenderer>("Bottom", go.transform);
		decoy.shipHullHolder = Make("HullHolder", go.transform);
		// A collector with radius 4 gathers the enemies that the decoy lures.
		decoy.closestTargetsCollector = Collector(go.transform, 4);
		return go.AddComponent<SpecialWeapon>();
	}

	/// <summary>
	/// The interface: UI root with the window manager, a UI camera and every window of the game,
	/// far from the planet so its colliders touch nothing there.
	/// </summary>
	static void BuildUIRoot ()
	{
		// Placed at z = 1000, far from the planet, so the UI colliders touch nothing in the
		// mission.
		GameObject root = Make("UIRoot", null, new Vector3(0, 0, 1000));
		root.AddComponent<UIRoot>();
		root.AddComponent<NGUIManager>();
		Transform r = root.transform;
		Add<Camera>("UICamera", r).gameObject.AddComponent<UICamera>();

		HangarMenu hangar = NewWindow<HangarMenu>("HangarMenu", r, true);
		hangar.igcLabel = Label("IGC", hangar.transform);
		hangar.bucksLabel = Label("Bucks", hangar.transform);
		hangar.nukesLabel = Label("Nukes", hangar.transform);

		MapWindow map = NewWindow<MapWindow>("MapWindow", r, false);
		map.gameObject.AddComponent<TweenPosition>();
		map.medalsLabel = Label("Medals", map.transform);
		// The map's back button shows the hangar again.
		map.backButton = Shows(Button("Back_btn", map.transform), hangar.gameObject);
		map.missionSets = new MapWindow.MissionSelection[0];
		map.startMission = Button("StartMission_btn", map.transform).AddComponent<UIButton>();
		DescriptionPanel desc = Add<DescriptionPanel>("DescriptionPanel", map.transform);
		desc.gameObject.AddComponent<TweenPosition>().duration = 0.3f;
		desc.missionTitleLabel = Label("Title", desc.transform);
		desc.missionDescLabel = Label("Description", desc.transform);
		desc.mainObjectiveLabel = Label("MainObjective", desc.transform);
		desc.secondaryObjectiveLabel = Label("SecondaryObjective", desc.transform);
		desc.showLeaderBoard = Button("Leaderboard_btn", desc.transform).AddComponent<UIButton>();
		// Three medal rows, one label and one icon each.
		desc.medalObjectives = new DescriptionPanel.MedalObjective[3];
		for (int i = 0; i < 3; i++)
		{
			desc.medalObjectives[i] = new DescriptionPanel.MedalObjective();
			desc.medalObjectives[i].descriptionLabel = Label("MedalDesc" + i, desc.transform);
			desc.medalObjectives[i].medalIconSprite = Add<UISprite>("MedalIcon" + i, desc.transform);
		}
		// Hidden until a mission button's ShowWindow shows it.
		desc.gameObject.SetActive(false);
		map.descriptionPanel = desc;
		GameObject missions = Make("Missions", map.transform);
		missionButtons = new MissionSelectButton[2];
		for (int i = 0; i < missionButtons.Length; i++)
		{
			GameObject b = Button("Mission" + (i + 1) + "_btn", missions.transform);
			b.AddComponent<UIButton>().tweenTarget = Add<UISprite>("Image", b.transform).gameObject;
			Shows(b, desc.gameObject);
			b.AddComponent<PlayTween>();
			MissionSelectButton m = missionButtons[i] = b.AddComponent<MissionSelectButton>();
			// Mission1_btn gets ID 0 and Mission2_btn gets ID 1.
			m.missionID = i;
			m.missionButtonRoot = missions;
			m.background = Add<UISprite>("Planet", b.transform);
			m.stars = new UISprite[] { Add<UISprite>("Star0", b.transform), Add<UISprite>("Star1", b.transform), Add<UISprite>("Star2", b.transform) };
			m.lockImage = Make("Lock", b.transform);
			m.requiredMedalsLabel = Label("RequiredMedals", b.transform);
			m.elementToShowIfNotEnoughMedals = Make("NotEnoughMedals", b.transform);
			// The not-enough-medals element starts hidden.
			m.elementToShowIfNotEnoughMedals.SetActive(false);
		}
		// The map button lives in the hangar and shows the map window; Main taps it.
		mapButton = Shows(Button("Map_btn", hangar.transform), map.gameObject);
		startButton = map.startMission.gameObject;

		LoadingScreen loading = NewWindow<LoadingScreen>("LoadingScreen", r, false);
		// Gives the loading screen a collider for the tap that Main sends it.
		loading.gameObject.AddComponent<BoxCollider>();
		loading.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
		loading.pushToPlayIndicator = Make("PushToPlay", loading.transform);

		HUD h = NewWindow<HUD>("HUD", r, false);
		Transform ht = h.transform;
		h.scoreLabel = Label("Score", ht);
		h.bucksLabel = Label("Bucks", ht);
		h.lifesLabel = Label("Lifes", ht);
		h.waveLabel = Label("Wave", ht);
		h.waveMeter = Add<UISlider>("WaveMeter", ht);
		h.multiplierLabel = Add<MultiplierElement>("Multiplier", ht);
		h.multiplierLabel.gameObject.AddComponent<TweenScale>();
		h.multiplierLabel.label = Label("Value", h.multiplierLabel.transform);
		h.multiplierLabel.progressSlider = Add<UISprite>("Progress", h.multiplierLabel.transform);
		h.waveStartingInfo = Label("WaveInfo", ht).gameObject;
		h.waveStartingInfo.AddComponent<Animation>();
		h.pause_btn = Button("Pause_btn", ht);
		h.respawnTimer = Make("RespawnTimer", ht);
		h.respawnFill = Add<UISprite>("Fill", h.respawnTimer.transform);
		h.missionBeginText = Add<MissionBeginText>("MissionBeginText", ht);
		h.missionBeginText.numberAnimation = Add<UIPanel>("Numbers", h.missionBeginText.transform);
		h.missionBeginText.numberAnimation.gameObject.AddComponent<Animation>();
		// Six sprites: the first three are objective icons and the last three are their
		// backgrounds.
		UISprite[] icons = new UISprite[6];
		for (int i = 0; i < 6; i++)
			icons[i] = Add<UISprite>("Objective" + i, ht);
		h.firstObjectiveIcon = icons[0]; h.secondObjectiveIcon = icons[1]; h.thirdObjectiveIcon = icons[2];
		h.firstObjectiveIconBG = icons[3]; h.secondObjectiveIconBG = icons[4]; h.thirdObjectiveIconBG = icons[5];
		nukeButton = HudButton<NukemButton>("Nuke_btn", ht, -6);
		nukeButton.amountLabel = Label("Amount", nukeButton.transform);
		nukeButton.background = Add<UISprite>("Background", nukeButton.transform);
		// A collector with radius 1 that starts inactive.
		nukeButton.triggerCollector = Collector(nukeButton.transform, 1);
		nukeButton.triggerCollector.gameObject.SetActive(false);
		nukeButton.explosionEffect = Host.Prefab("NukeBlast").AddComponent<ParticlePlayer>();
		nukeButton.nukeStore = Make("NukeStore", nukeButton.transform);
		nukeButton.nukeStore.SetActive(false);
		nukeButton.exitNukeStore = Button("Exit_btn", nukeButton.nukeStore.transform);
		// Only elementToShow is set here, unlike in Shows, which also sets show.
		nukeButton.exitNukeStore.AddComponent<ShowWindow>().elementToShow = nukeButton.nukeStore;
		defenceButton = HudButton<BuildDefenceButton>("BuildDefence_btn", ht, 6);
		defenceButton.countLabel = Label("Count", defenceButton.transform);
		defenceButton.background = Add<UISprite>("Background", defenceButton.transform);
		specialButton = HudButton<ShootSpecialButton>("Special_btn", ht, 4.5f);
		specialButton.iconSprite = Add<UISprite>("Icon", specialButton.transform);
		specialButton.targetButton = specialButton.GetComponent<UIButton>();

		HUDPause pause = NewWindow<HUDPause>("HUDPause", r, false);
		Add<UIBehaviour>("MainMenu_btn", pause.transform).gameObject.AddComponent<BoxCollider>();
		Add<UIBehaviour>("Resume_btn", pause.transform).gameObject.AddComponent<BoxCollider>();
		pause.restartLevel_btn = Button("Restart_btn", pause.transform);

		// Both end screens start hidden; Main reads their activeSelf to tell whether the mission
		// was won or lost.
		WindowBehaviour end = NewWindow<WindowBehaviour>("MissionEndScreen", r, false);
		BonusScoreWindow bonus = Add<BonusScoreWindow>("BonusScore", end.transform);
		bonus.gameObject.AddComponent<TweenPosition>();
		bonus.lifeBonus = BonusRow("LifeBonus", bonus.transform);
		bonus.defenceBonus = new BonusScoreWindow.BonusObject[] { BonusRow("DefenceBonus0", bonus.transform), BonusRow("DefenceBonus1", bonus.transform) };
		NewWindow<WindowBehaviour>("MissionFailScreen", r, false);
	}

	static BonusScoreWindow.BonusObject BonusRow (string name, Transform parent)
	{
		// Every bonus row holds a title, a value and a total label under its own object.
		BonusScoreWindow.BonusObject row = new BonusScoreWindow.BonusObject();
		row.bonusObject = Make(name, parent);
		row.titleLabel = Label("Title", row.bonusObject.transform);
		row.valueLabel = Label("Value", row.bonusObject.transform);
		row.totalValueLabel = Label("Total", row.bonusObject.transform);
		return row;
	}

	/// <summary>
	/// The menu level: the hangar with the map, and a session in the main-menu state.
	/// </summary>
	static void BuildMenu ()
	{
		BuildPersistent();
		// The session is created fresh by each level builder rather than by BuildPersistent, so
		// each level sets its own starting state.
		SessionManager session = Add<SessionManager>("SessionManager", null);
		session.startingState = SessionManager.GameState.Game_MainMenu;
	}

	/// <summary>
	/// The mission level: a planet (radius 10) with its shield generator and colony, the session
	/// with two waves of drones that come over the horizon toward the generator, straight into the
	/// line of fire of the player's ship at the top of the planet.
	/// </summary>
	static void BuildMission ()
	{
		BuildPersistent();
		Add<Rules>("Rules", null);
		Add<ParticlePool>("ParticlePool", null);

		planet = Add<Planet>("Planet", null);
		// The planet's collider has radius 10 and is disabled.
		planet.gameObject.AddComponent<SphereCollider>().radius = 10;
		planet.GetComponent<SphereCollider>().enabled = false;
		// (0, 9.659, -2.588) is 10 units from the origin, so the shield generator sits on the
		// planet's surface. The colony and the player spawn at (0, 10, 0) lie on the same sphere.
		planet.shieldGenerator = Make("ShieldGenerator", null, new Vector3(0, 9.659f, -2.588f)).AddComponent<DestroyableObject>();
		AddStats(planet.shieldGenerator.gameObject, 200, 0, 0, true);
		Hittable(planet.shieldGenerator, 0.8f);
		planet.colony = Make("Colony", null, new Vector3(9.659f, 0, -2.588f)).AddComponent<Colony>();
		AddStats(planet.colony.gameObject, 300, 0, 0, true);
		Hittable(planet.colony, 1f);

		GameObject boxes = Make("BonusBoxManager", null);
		BonusBoxManager boxManager = boxes.AddComponent<BonusBoxManager>();
		GameObject moneyBox = Host.Prefab("MoneyBox");
		MoneyBonusBox money = moneyBox.AddComponent<MoneyBonusBox>();
		// A money box is worth between 50 and 100.
		money.minValue = 50;
		money.maxValue = 100;
		Trigger(moneyBox, 0.5f);
		GameObject ammoBox = Host.Prefab("AmmoBox");
		ammoBox.AddComponent<AmmoBonusBox>().specialWeapon = DecoyPrefab();
		Trigger(ammoBox, 0.5f);
		// Two pooled prefabs, found later by their names "MoneyBox" and "AmmoBox".
		boxManager.boxPrefabs = new BonusBox[] { money, ammoBox.GetComponent<AmmoBonusBox>() };

		GameObject drone = Host.Prefab("Drone");
		// A drone has 30 health and speed 2 and gives 300 score. False marks it as not on the
		// player's side.
		AddStats(drone, 30, 2, 300, false);
		AI ai = drone.AddComponent<AI>();
		Hittable(ai, 0.5f);
		ai.shipHullHolder = Make("HullHolder", drone.transform);
		// The cannon sits under the hull holder, where AI.OnStart finds it among its child
		// weapons. It fires shots that deal 5 damage and live 1 second, every 1.5 seconds.
		Gun("Cannon", ai.shipHullHolder.transform, Shot("EnemyShot", 5, 1), 1.5f, 0.15f);

		waveManager = Add<WaveManager>("WaveManager", null);
		// Both spawn points lie about 12 units from the centre, near (0, 6, 10.4) and (0, 2.1,
		// 11.8). That is above the radius-10 surface, so drones first descend to the sphere before
		// they move.
		waveManager.spawnPoints = new Transform[] {
			Make("Spawn0", null, new Vector3(0, 6, 10.4f)).transform,
			Make("Spawn1", null, new Vector3(0, 2.1f, 11.8f)).transform };
		for (int i = 0; i < 2; i++)
		{
			WaveManager.Wave wave = new WaveManager.Wave();
			wave.enemyPrefabs = new AI[] { ai };
			// The first wave holds 2 drones and the second wave holds 3.
			wave.maxEnemys = 2 + i;
			wave.spawnDelay = 2;
			waveManager.waves.Add(wave);
		}
		// The shield generator and the colony are the objects the player must defend.
		waveManager.winLoseConfig.objectToDefend.Add(planet.shieldGenerator);
		waveManager.winLoseConfig.objectToDefend.Add(planet.colony);

		SessionManager session = Add<SessionManager>("SessionManager", null);
		// The mission session starts in PreWarmUp, and the player spawns at the top of the planet.
		session.startingState = SessionManager.GameState.PreWarmUp;
		session.currentSessionPlanet = planet;
		session.waveManager = waveManager;
		session.playerSpawnPosition = Make("PlayerSpawn", null, new Vector3(0, 10, 0)).transform;
	}
}
