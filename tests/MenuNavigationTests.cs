/*
 * Tests the menu's UI helpers one at a time on hand-built hierarchies, without loading a scene. It
 * covers window switching by name, tween-driven panels, the pause window, the multiplier pulse,
 * grid spacing, configurable toggles, item selection, high-score rows, the sound helpers, the menu
 * camera, and the sheet tables that map achievement and purchase rows to store ids. Each fact
 * starts from Host.Reset and builds only what it needs, and Asleep lets fields be filled before
 * activation wakes a component. Host.Frame or Host.Run then advances time before the assertions.
 */
using System;
using GoogleFu;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Menu navigation (windows, tweens, toggles, grid, configurables, item selection, high scores), the sound
// helpers through SoundManager, the menu camera and the sheet tables.
public class MenuNavigationTests
{
	public MenuNavigationTests ()
	{
		Host.Reset ();
	}

	/// <summary>
	/// With no parent given, the object stays at the scene root.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	// An inactive object with T, so its fields can be set before its Awake runs on activation.
	static T Asleep<T> (string name, GameObject parent = null) where T : Component
	{
		GameObject go = Make (name, parent);
		go.SetActive (false);
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Adding NGUIManager to a root object gives the facts the instance they then reach through
	/// NGUIManager.singleton.
	/// </summary>
	static GameObject UIRoot ()
	{
		return new GameObject ("UI Root").AddComponent<NGUIManager> ().gameObject;
	}

	[Fact]
	public void ShowWindowOpensAndClosesWindowsByName ()
	{
		GameObject root = UIRoot ();
		WindowBehaviour settings = Asleep<WindowBehaviour> ("SettingsWindow", root);
		WindowBehaviour hud = Make ("HUD", root).AddComponent<WindowBehaviour> ();
		ShowWindow button = Make ("Settings_btn").AddComponent<ShowWindow> ();
		button.elementToShow = settings.gameObject;
		button.show = true;
		// One frame lets the button and the windows run their start-up before the click.
		Host.Frame ();

		button.gameObject.SendMessage ("OnClick");
		Assert.True (settings.gameObject.activeSelf);
		// ShowWindow looks the window up by name and returns it, here while hiding it. An unknown
		// name returns null.
		Assert.Same (settings, NGUIManager.singleton.ShowWindow ("SettingsWindow", false));
		Assert.False (settings.gameObject.activeSelf);
		Assert.Null (NGUIManager.singleton.ShowWindow ("NoSuchWindow", true));

		SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow ("SettingsWindow", true);
		// CloseAllActiveWindows hides every open window, including the HUD, which started active.
		NGUIManager.singleton.CloseAllActiveWindows ();
		Assert.False (settings.gameObject.activeSelf);
		Assert.False (hud.gameObject.activeSelf);
	}

	[Fact]
	public void ShowWindowThroughTweenActivatorAlternatesDirection ()
	{
		UIRoot ();
		TweenPosition tween = Asleep<TweenPosition> ("MapPanel");
		tween.to = new Vector3 (100, 0, 0);
		tween.duration = 0.5f;
		TweenActivator activator = tween.gameObject.AddComponent<TweenActivator> ();
		activator.target = tween.gameObject;
		tween.gameObject.SetActive (true);
		ShowWindow button = Make ("Map_btn").AddComponent<ShowWindow> ();
		button.elementToShow = tween.gameObject;
		// After the first frame the tween is disabled, so nothing moves until the button is
		// clicked.
		Host.Frame ();
		Assert.False (tween.enabled);

		// The button has no show flag and goes through the activator. The first click plays the
		// tween forward to x 100 within its 0.5 s duration, and the second plays it back to 0.
		button.gameObject.SendMessage ("OnClick");
		Host.Run (0.6f);
		Assert.Equal (100f, tween.transform.localPosition.x, 3);

		button.gameObject.SendMessage ("OnClick");
		Host.Run (0.6f);
		Assert.Equal (0f, tween.transform.localPosition.x, 3);

		// an activator on its own button moves its target from where the target stands, on release and by drag
		TweenPosition panel = Make ("Panel").AddComponent<TweenPosition> ();
		panel.to = new Vector3 (0, 50, 0);
		TweenActivator handle = Asleep<TweenActivator> ("Handle");
		handle.transform.localPosition = new Vector3 (300, 0, 0);
		handle.target = panel.gameObject;
		handle.activateButton = handle.gameObject.AddComponent<UIButton> ();
		handle.enableDrag = true;
		handle.gameObject.SetActive (true);
		// Releasing the handle must leave the panel's x at 0, where the panel stands, rather than
		// at the handle's x of 300.
		handle.gameObject.SendMessage ("OnPress", false);
		Host.Frame ();
		Assert.Equal (0f, panel.transform.localPosition.x, 3);
		Host.Run (1.1f);
		// After the release's tween settles at y 50, a drag of (10, 5) is expected to leave the
		// panel at (10, 55, 0).
		handle.gameObject.SendMessage ("OnDrag", new Vector2 (10, 5));
		Host.Run (1.1f);
		Assert.Equal (new Vector3 (10, 55, 0), panel.transform.localPosition);
	}

	[Fact]
	public void PauseWindowFindsItsButtonAndResumes ()
	{
		GameObject root = UIRoot ();
		HUDPause pause = Asleep<HUDPause> ("HUDPause", root);
		UIBehaviour resume = Make ("Resume_btn", pause.gameObject).AddComponent<UIBehaviour> ();
		Asleep<WindowBehaviour> ("HUD", root);

		// Showing the pause window freezes time by setting timeScale to 0.
		NGUIManager.singleton.ShowWindow ("HUDPause", true);
		Assert.Equal (0f, Time.timeScale);
		Host.Frame ();

		// Resume hides the pause window, shows the HUD and restores timeScale to 1.
		resume.gameObject.SendMessage ("OnClick");
		Assert.False (pause.gameObject.activeSelf);
		Assert.True (GameObjectNamed (root, "HUD").activeSelf);
		Assert.Equal (1f, Time.timeScale);
	}

	/// <summary>
	/// Passing true makes the search include inactive objects, which is needed because the HUD
	/// starts inactive.
	/// </summary>
	static GameObject GameObjectNamed (GameObject root, string name)
	{
		foreach (WindowBehaviour w in root.GetComponentsInChildren<WindowBehaviour> (true))
			if (w.name == name)
				return w.gameObject;
		return null;
	}

	[Fact]
	public void MultiplierPulsesForwardThenBackThenIsReadyAgain ()
	{
		TweenScale tween = Asleep<TweenScale> ("Multiplier");
		tween.to = new Vector3 (2, 2, 2);
		tween.duration = 0.25f;
		// Pointing the finish callback at the element's own object lets MultiplierElement learn
		// when each leg of the pulse ends.
		tween.eventReceiver = tween.gameObject;
		tween.callWhenFinished = "OnTweenFinished";
		MultiplierElement element = tween.gameObject.AddComponent<MultiplierElement> ();
		tween.gameObject.SetActive (true);

		// The forward leg takes 0.25 s, so after 0.3 s the tween has turned to Reverse. A
		// StartTween call during the reverse leg does not restart the pulse forward.
		element.StartTween ();
		Host.Run (0.3f);
		Assert.Equal (AnimationOrTween.Direction.Reverse, tween.direction);
		element.StartTween ();
		Assert.Equal (AnimationOrTween.Direction.Reverse, tween.direction);
		Host.Run (0.3f);
		Assert.False (tween.enabled);
		Assert.Equal (1f, tween.transform.localScale.x, 3);

		// Once the pulse is back at scale 1 and disabled, StartTween plays it forward again.
		element.StartTween ();
		Assert.True (tween.enabled);
		Assert.Equal (AnimationOrTween.Direction.Forward, tween.direction);
	}

	[Fact]
	public void GridScaleMakesEachCellOneScreenWide ()
	{
		GameObject grid = Make ("Pages");
		grid.AddComponent<UIGrid> ();
		Make ("Page1", grid);
		GameObject page2 = Make ("Page2", grid);
		// GridScale is added after the pages exist. The second page's x equals the screen width,
		// so each cell is one screen wide.
		grid.AddComponent<GridScale> ();
		Host.Run (0.05f);
		Assert.Equal ((float)Screen.width, page2.transform.localPosition.x);
	}

	[Fact]
	public void EnableConfigurableSetsEveryAssignedConfigurable ()
	{
		Configurable a = Make ("A").AddComponent<Configurable> ();
		Configurable b = Make ("B").AddComponent<Configurable> ();
		EnableConfigurable toggle = Make ("Toggle").AddComponent<EnableConfigurable> ();
		toggle.enableConfig = true;
		// The null entry in the middle is passed over, and both real configurables are still
		// switched on.
		toggle.configurables = new Configurable[] { a, null, b };
		toggle.gameObject.SendMessage ("OnClick");
		Assert.True (a.isConfigOn && b.isConfigOn);
	}

	[Fact]
	public void ItemSelectionMovesFromTheChosenItemAndStopsAtTheEnds ()
	{
		UIAtlas atlas = new UIAtlas ();
		// The atlas holds only Icon_Hull, so the button asking for Icon_Missing falls back to
		// Icon_Default.
		atlas.spriteList.Add (new UISpriteData { name = "Icon_Hull" });
		GameObject template = Host.Prefab ("ItemButton");
		UIButton buttonTemplate = template.AddComponent<UIButton> ();
		Make ("Icon", template).AddComponent<UISprite> ().atlas = atlas;
		GameObject grid = Make ("Grid");
		grid.AddComponent<UIGrid> ();
		ItemChooser chooser = Make ("Chooser").AddComponent<ItemChooser> ();
		ItemSelection selection = Asleep<ItemSelection> ("Selection");
		selection.itemsGrid = grid;
		selection.itemChooserBox = chooser;
		selection.nextItemButton = Make ("Next");
		selection.prevItemButton = Make ("Prev");
		selection.gameObject.SetActive (true);
		Host.Frame ();

		selection.CreateItemButtons (buttonTemplate, "Icon_Hull", "A", 1);
		selection.CreateItemButtons (buttonTemplate, "Icon_Missing", "B", 1);
		selection.CreateItemButtons (buttonTemplate, "Icon_Hull", "C", 1);
		Assert.Equal (3, grid.transform.childCount);
		GameObject a = grid.transform.GetChild (0).gameObject, b = grid.transform.GetChild (1).gameObject;
		GameObject c = grid.transform.GetChild (2).gameObject;
		Assert.Equal ("Icon_Hull", a.GetComponentInChildren<UISprite> ().spriteName);
		Assert.Equal ("Icon_Default", b.GetComponentInChildren<UISprite> ().spriteName);

		// Next and previous move from the clicked item and stop at the ends. From b, next reaches
		// c, a second next stays on c, two prevs reach a, and a third stays on a.
		b.SendMessage ("OnClick");
		Assert.Same (b, chooser.CurrentSelectedItem);
		selection.nextItemButton.SendMessage ("OnClick");
		Assert.Same (c, chooser.CurrentSelectedItem);
		selection.nextItemButton.SendMessage ("OnClick");
		Assert.Same (c, chooser.CurrentSelectedItem);
		selection.prevItemButton.SendMessage ("OnClick");
		selection.prevItemButton.SendMessage ("OnClick");
		Assert.Same (a, chooser.CurrentSelectedItem);
		selection.prevItemButton.SendMessage ("OnClick");
		Assert.Same (a, chooser.CurrentSelectedItem);

		selection.SelectItemByName ("C");
		Assert.Same (c, chooser.CurrentSelectedItem);
		// Index 1 selects b. The out-of-range index 3 leaves that selection unchanged.
		selection.SetItemAtIndex (1);
		selection.SetItemAtIndex (3);
		Assert.Same (b, chooser.CurrentSelectedItem);

		selection.ClearButtons ();
		Assert.Equal (0, grid.transform.childCount);
	}

	[Fact]
	public void HighScoreWindowFillsClearsAndLooksUpRanks ()
	{
		HighScoreWindow window = Make ("HighScores").AddComponent<HighScoreWindow> ();
		window.rankingInfos = new HighScoreWindow.RankingInfo[2];
		for (int i = 0; i < 2; ++i)
		{
			GameObject row = Make ("Rank" + i, window.gameObject);
			window.rankingInfos[i] = new HighScoreWindow.RankingInfo ();
			window.rankingInfos[i].profileImage = row.AddComponent<UITexture> ();
			window.rankingInfos[i].nameLabel = Make ("Name", row).AddComponent<UILabel> ();
			window.rankingInfos[i].scoreLabel = Make ("Score", row).AddComponent<UILabel> ();
		}
		Texture2D avatar = new Texture2D (1, 1);

		// The fact expects GetRankInfo(2) to return the row filled by the rank-1 call, and the
		// rank-2 call not to overwrite it. Ranks 0 and 3 return null.
		window.SetRanginkInfo (1, avatar, "Ann", "1200");
		window.SetRanginkInfo (2, avatar, "Out", "1");
		HighScoreWindow.RankingInfo second = window.GetRankInfo (2);
		Assert.Equal ("Ann", second.nameLabel.text);
		Assert.Equal ("1200", second.scoreLabel.text);
		Assert.Same (avatar, second.profileImage.mainTexture);
		Assert.Null (window.GetRankInfo (0));
		Assert.Null (window.GetRankInfo (3));

		// Clearing empties the name label and the profile texture of the rows.
		window.ClearRangingInfo ();
		Assert.Equal ("", second.nameLabel.text);
		Assert.Null (second.profileImage.mainTexture);
	}

	[Fact]
	public void AnimationEventSoundPlaysAtTheObjectAndStopsWithIt ()
	{
		new GameObject ("SoundManager").AddComponent<SoundManager> ();
		GameObject turret = Make ("Turret");
		turret.transform.position = new Vector3 (1, 2, 3);
		AnimationEventPlaySound events = turret.AddComponent<AnimationEventPlaySound> ();

		// PlaySound creates a Sound named after the id at the turret's position. After it is
		// stopped, playing the id again restarts that same Sound object.
		events.PlaySound ("Shot");
		Sound sound = Object.FindObjectOfType (typeof (Sound)) as Sound;
		Assert.Equal ("Shot", sound.name);
		Assert.Equal (3f, sound.transform.position.z);
		Assert.True (sound.audio.isPlaying);
		sound.Stop ();
		events.PlaySound ("Shot");
		Assert.True (sound.audio.isPlaying);

		// The sound is expected to stop once its owner has been destroyed and a frame has passed.
		Object.Destroy (turret);
		Host.Frame ();
		Assert.False (sound.audio.isPlaying);
	}

	[Fact]
	public void AudioTriggerAttachesItsSoundToTheTarget ()
	{
		new GameObject ("SoundManager").AddComponent<SoundManager> ();
		GameObject engine = Make ("Engine");
		engine.transform.position = new Vector3 (5, 0, 0);
		AudioTriggerAttachTranform trigger = Make ("Trigger").AddComponent<AudioTriggerAttachTranform> ();
		trigger.attachSoundToThis = engine.transform;
		trigger.soundID = "Engine_Loop";
		// After one frame the trigger has created its sound under the target, at the target's
		// position, and started it.
		Host.Frame ();

		Sound sound = engine.GetComponentInChildren<Sound> ();
		Assert.Equal ("Engine_Loop", sound.name);
		Assert.Equal (5f, sound.transform.position.x);
		Assert.True (sound.audio.isPlaying);
	}

	[Fact]
	public void MenuCameraMovesToTheClickedPoint ()
	{
		MainMenuCamera menuCamera = Make ("MenuCamera").AddComponent<MainMenuCamera> ();
		GameObject map = Make ("MapPoint");
		map.transform.position = new Vector3 (0, 10, -20);
		menuCamera.targetPoints = new Transform[] { Make ("HangarPoint").transform, Make ("PartsPoint").transform, map.transform };
		MenuCameraLookAt look = Make ("Map_btn").AddComponent<MenuCameraLookAt> ();
		look.lookAt = MainMenuCamera.TargetPoint.MAP;

		// Three seconds are enough for the camera to travel to the map point and end within 0.01
		// of it.
		look.gameObject.SendMessage ("OnClick");
		Host.Run (3f);
		Assert.True (Vector3.Distance (map.transform.position, menuCamera.transform.position) < 0.01f);
	}

	[Fact]
	public void SheetTablesAnswerEveryRowAndMatchTheStoreIds ()
	{
		// Every achievement row must have a positive maximum. GameCenter.Achievement has to return
		// the row's GOOGLEPLAY column.
		foreach (AchievementID.rowIds id in Enum.GetValues (typeof (AchievementID.rowIds)))
			Assert.True (AchievementID.Instance.GetRow (id)._MAXVALUE > 0);
		Assert.Equal (AchievementID.Instance.GetRow (AchievementID.rowIds.PGSupporter)._GOOGLEPLAY,
			GameCenter.Achievement (AchievementID.rowIds.PGSupporter));

		foreach (INAPPS.rowIds id in Enum.GetValues (typeof (INAPPS.rowIds)))
		{
			INAPPSRow row = INAPPS.Instance.GetRow (id);
			// Each purchase row's id name is parsed as a PRODUCTID value and used to index
			// ProductIdentifiers. A row with no product of the same name makes Enum.Parse throw,
			// which fails the fact.
			string appleID = Configuration.ProductIdentifiers[(int)Enum.Parse (typeof (Configuration.PRODUCTID), id.ToString ())];
			Assert.Equal (appleID, row._APPLEID);
			Assert.Equal (Configuration.IsProductConsumable (appleID), row._CONSUMAMBLE);
			// The purchase type is compared only for consumable rows.
			if (row._CONSUMAMBLE)
				Assert.Equal (Configuration.ConsumambleType (appleID), row._INAPPTYPE);
		}
		Assert.Equal (PgStoreAssets.DOUBLE_MONEY_PRODUCT_ID, StoreManager.SKU (INAPPS.rowIds.DOUBLE_MONEY));
		Assert.Equal (PgStoreAssets.DOUBLE_MULTIPLIER_PRODUCT_ID, StoreManager.SKU (INAPPS.rowIds.DOUBLE_MULTIPLIER));
	}
}
