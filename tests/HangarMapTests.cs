/*
 * Exercises the menu scene's hangar, mission map, hull shop and settings windows through xUnit
 * facts that drive a stepped Unity host. The constructor resets the host, the recorded purchases
 * and the advertisement counters before every fact, so no fact sees another's state. Most facts
 * load level 0 through LoadMenu and then act by tapping or by sending OnClick. They advance
 * simulated time with Host.Run or Host.Frame before asserting on labels, sprite names, the bank
 * and PlayerPrefs. Make and Child build and search the throwaway hierarchy for the windows that
 * some facts assemble themselves.
 */
using GoogleFu;
using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The hangar and the mission map: balances, the mission map and briefing, starting a mission, medals
// won shown on the map, the hull shop and the settings. The menu level is the start's (example/).
public class HangarMapTests
{
	/// <summary>
	/// xUnit builds a new instance for every fact, so this reset runs before each one. Zeroing both
	/// advertisement counters lets an assertion on shownCount count only the ads shown by that
	/// fact.
	/// </summary>
	public HangarMapTests ()
	{
		Host.Reset ();
		OpenIAB.Clear ();
		Advertisement.availableCount = Advertisement.shownCount = 0;
	}

	/// <summary>
	/// Register has to run before level 0 loads. Half a second of simulated time then lets the
	/// menu's objects wake and start before anything is asserted.
	/// </summary>
	static void LoadMenu ()
	{
		Program.Register ();
		Application.LoadLevel (0);
		Host.Run (0.5f);
	}

	static GameObject Make (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Searches only the direct children of parent and returns the first one whose name matches. It
	/// returns null when nothing matches, and grandchildren are never searched.
	/// </summary>
	static GameObject Child (Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
			if (parent.GetChild (i).name == name)
				return parent.GetChild (i).gameObject;
		return null;
	}

	[Fact]
	public void HangarShowsTheBalancesAndNukesAndResetsItsToggles ()
	{
		LoadMenu ();
		// The balances and the nuke count are changed after the menu has loaded. The hangar window
		// only shows them after the re-enable below.
		ProgressManager.singleton.AddToBank (ShopManager.CurrencyID.IGC, 25);
		ProgressManager.singleton.AddToBank (ShopManager.CurrencyID.SPACE_BUCK, 700);
		SessionManager.Instance.PlayerShip.nukeCount = 2;
		GameObject hangar = Program.Window ("HangarMenu");
		// Turning the window off and on again reruns its enable-time refresh, so the three labels
		// read the values set just above.
		hangar.SetActive (false);
		hangar.SetActive (true);
		HangarMenu menu = hangar.GetComponent<HangarMenu> ();
		Assert.Equal ("25", menu.igcLabel.text);
		Assert.Equal ("700", menu.bucksLabel.text);
		Assert.Equal ("2", menu.nukesLabel.text);

		// The tab is given a UIToggle and a HangarSelection and is forced on. Re-enabling the tab
		// is expected to switch the toggle back off.
		GameObject tab = Make ("Hull_tab", hangar.transform);
		UIToggle toggle = tab.AddComponent<UIToggle> ();
		tab.AddComponent<HangarSelection> ();
		toggle.value = true;
		tab.SetActive (false);
		tab.SetActive (true);
		Assert.False (toggle.value);
	}

	[Fact]
	public void MapBriefsTheChosenMissionAndStartsIt ()
	{
		LoadMenu ();
		Program.Tap (Program.mapButton);
		Host.Run (1);
		MapWindow map = (MapWindow)UnityEngine.Object.FindObjectOfType (typeof (MapWindow));
		MissionSelectButton first = Program.missionButtons[0], second = Program.missionButtons[1];
		// With fresh progress the medal total is 0, and the first mission shows its active brown
		// planet and medal sprites.
		Assert.Equal ("0", map.medalsLabel.text);
		Assert.Equal ("Planet_Brown_active", first.background.spriteName);
		Assert.Equal ("Medal_brown_active", first.stars[0].spriteName);

		// locked: the lock and the medals needed show, a tap opens nothing
		Assert.True (second.lockImage.activeSelf);
		// The locked second mission shows 2 as its medal requirement. Tapping it only reveals the
		// not-enough-medals element and leaves the description panel hidden.
		Assert.Equal ("2", second.requiredMedalsLabel.text);
		Program.Tap (second.gameObject);
		Assert.True (second.elementToShowIfNotEnoughMedals.activeSelf);
		Assert.False (map.descriptionPanel.gameObject.activeSelf);
		// with enough medals (bought here) the tap unlocks it
		ProgressManager.singleton.AddMedals (2);
		Program.Tap (second.gameObject);
		Assert.False (second.lockImage.activeSelf);

		Program.Tap (first.gameObject);
		Host.Run (0.5f);
		// The selected mission has to be the same object as the first campaign entry, not an equal
		// copy.
		ProgressManager.MissionConfig.Mission mission = ProgressManager.singleton.SelectMissionSet (ProgressManager.MissionType.CAMPAIGN)[0];
		Assert.Same (mission, ProgressManager.singleton.selectedMission);
		// The tapped button's tween target is tinted away from white to mark it as the selection.
		Assert.NotEqual (first.GetComponent<UIButton> ().tweenTarget.GetComponent<UISprite> ().color, Color.white);
		DescriptionPanel desc = map.descriptionPanel;
		Assert.True (desc.gameObject.activeSelf);
		Assert.Equal (mission.title, desc.missionTitleLabel.text);
		Assert.Equal (mission.description, desc.missionDescLabel.text);
		// The three objective rows come from the mission's stars. Row 2 carries the score
		// threshold text, row 1 the DONT_DIE icon, and row 0 an icon greyed out because it is not
		// earned yet.
		Assert.Equal ("Score more than: 5000", desc.medalObjectives[2].descriptionLabel.text);
		Assert.Equal ("Icon_Medal_DONT_DIE", desc.medalObjectives[1].medalIconSprite.spriteName);
		Assert.Equal (Color.gray, desc.medalObjectives[0].medalIconSprite.color);
		// The leaderboard button opens the board whose id sits in the GOOGLEPLAY column of the
		// sheet's Mission1 row.
		desc.showLeaderBoard.gameObject.SendMessage ("OnClick");
		Assert.Equal (Leaderboard.Instance.GetRow ("Mission1")._GOOGLEPLAY, GooglePlayGames.PlayGamesPlatform.Instance.LeaderboardShown);

		// The 40 bucks earned in the session and one available ad are set up before the start tap.
		// The assertions after it expect the bucks to be banked, saved to PlayerPrefs as "40", and
		// exactly one ad to be shown.
		SessionManager.Instance.AddBucks (40);
		Advertisement.availableCount = 1;
		Program.Tap (Program.startButton);
		// Three seconds covers the loading screen and the load of Mission1.
		Host.Run (3);
		Assert.Equal ("Mission1", Application.loadedLevelName);
		Assert.True (Program.Window ("LoadingScreen").activeSelf);
		Assert.Equal (40ul, ProgressManager.singleton.GetCurrency (ShopManager.CurrencyID.SPACE_BUCK).bank);
		Assert.Equal ("40", PlayerPrefs.GetString ("SPACE_BUCK"));
		Assert.Equal (1, Advertisement.shownCount);
	}

	[Fact]
	public void NoAdAfterTheFifthMissionWhenAdsAreOn ()
	{
		LoadMenu ();
		// Index 4 is the fifth campaign mission; it is marked passed and ads are switched on with
		// one available. Even so, starting a mission is expected to show no ad.
		ProgressManager.singleton.SelectMission (ProgressManager.MissionType.CAMPAIGN, 4);
		ProgressManager.singleton.UpdateSelectedMissionPassedStatus (true);
		PlayerPrefs.SetInt ("CanShowAds", 1);
		Advertisement.availableCount = 1;
		Program.Tap (Program.mapButton);
		// A single frame is enough for the map's buttons to exist before the first one is tapped.
		Host.Frame ();
		Program.Tap (Program.missionButtons[0].gameObject);
		Host.Run (0.5f);
		Program.Tap (Program.startButton);
		Host.Run (3);
		Assert.Equal ("Mission1", Application.loadedLevelName);
		Assert.Equal (0, Advertisement.shownCount);
	}

	[Fact]
	public void MedalsWonShowOnTheMapUnlockTheNextMissionAndAreKept ()
	{
		LoadMenu ();
		Program.Tap (Program.mapButton);
		Host.Run (1);
		MissionSelectButton first = Program.missionButtons[0], second = Program.missionButtons[1];
		Program.Tap (first.gameObject);
		// a won session: the ship never died, the score beats 5000, but the level was not passed
		SessionManager.Instance.AddScoreNoMultipliers (6000);
		// CheckStars scores the session as it stands. Per the assertions, the first medal stays
		// brown and the other two turn gold, so 2 medals are won and the planet turns gold.
		SessionManager.Instance.CheckStars ();

		GameObject map = ((MapWindow)UnityEngine.Object.FindObjectOfType (typeof (MapWindow))).gameObject;
		// The map only recounts medals when it is enabled, so it is cycled off and on and given a
		// frame.
		map.SetActive (false);
		map.SetActive (true);
		Host.Frame ();
		Assert.Equal ("2", map.GetComponent<MapWindow> ().medalsLabel.text);
		Assert.Equal ("Planet_Gold_active", first.background.spriteName);
		Assert.Equal ("Medal_brown_active", first.stars[0].spriteName);
		Assert.Equal ("Medal_gold_active", first.stars[1].spriteName);
		Assert.Equal ("Medal_gold_active", first.stars[2].spriteName);
		// The new total of 2 already meets the second mission's requirement, so its lock is gone
		// without a tap.
		Assert.False (second.lockImage.activeSelf);

		// the map's medal count again after the progress is rebuilt from what was saved
		UnityEngine.Object.Destroy (ProgressManager.singleton.gameObject);
		Application.LoadLevel (0);
		Host.Run (0.5f);
		Assert.Equal (2, ProgressManager.singleton.GetCurrentStarCount ());
		Assert.False (ProgressManager.singleton.SelectMissionSet (ProgressManager.MissionType.CAMPAIGN)[1].isLocked);
	}

	[Fact]
	public void HullShopPreviewsBuysUpgradesAndCancels ()
	{
		LoadMenu ();
		PlayerShip ship = SessionManager.Instance.PlayerShip;
		UpgradeInfo shield = ship.GetComponent<UpgradeInfo> ();
		// The ship's upgrade has two levels, 30 and 60. currentLevel 1 selects the second one, so
		// after the hull swap the shield value is expected to read 60.
		shield.upgrades = new UpgradeInfo.Upgrade[] { Program.Health (30), Program.Health (60) };
		shield.currentLevel = 1;

		// The shop is built on an inactive object so that every field is assigned before
		// activation wakes HullSelection.
		GameObject window = new GameObject ("HullSelection");
		window.SetActive (false);
		HullSelection shop = window.AddComponent<HullSelection> ();
		shop.partCategory = Inventory.ITEM_TYPE.HULL;
		shop.itemSelection = Make ("Items", window.transform).AddComponent<ItemSelection> ();
		shop.itemSelection.itemsGrid = Make ("Grid", shop.itemSelection.transform);
		shop.itemSelection.itemChooserBox = Make ("Chooser", window.transform).AddComponent<ItemChooser> ();
		shop.itemSelection.itemChooserBox.partSelectionWindow = shop;
		shop.buttonTemplate = Host.Prefab ("PartButton").AddComponent<UIButton> ();
		Make ("Icon", shop.buttonTemplate.transform).AddComponent<UISprite> ().atlas = new UIAtlas ();
		shop.buyButton = Make ("Buy", window.transform).AddComponent<UIButton> ();
		// NGUI's UIButton reports isEnabled through its collider, so the buy button needs one for
		// the isEnabled assertion.
		shop.buyButton.gameObject.AddComponent<BoxCollider> ();
		shop.buyButtonLabel = Make ("BuyLabel", window.transform).AddComponent<UILabel> ();
		shop.costLabel = Make ("Cost", window.transform).AddComponent<UILabel> ();
		shop.bucksLabel = Make ("Bucks", window.transform).AddComponent<UILabel> ();
		window.SetActive (true);
		Host.Run (0.1f);
		Transform grid = shop.itemSelection.itemsGrid.transform;
		// The grid holds one button for each hull, three in all.
		Assert.Equal (3, grid.childCount);
		WeaponBase weapon = ship.mainWeapon;
		// The current hull is kept so the fact can check later that buying a new hull destroys it.
		GameObject oldHull = ship.partSlots.hullSlot.GetChild (0).gameObject;

		// next from the owned hull previews a shop hull: it slides in and takes the weapon; the bank is checked when buying
		Child (grid, "Hull_Scout").SendMessage ("OnClick");
		Host.Run (0.6f);
		// Moving next from Hull_Scout previews Hull_Raider, priced at 1500.
		shop.itemSelection.SelectNextItem (null);
		Assert.Equal ("BUY", shop.buyButtonLabel.text);
		Assert.Equal ("1500", shop.costLabel.text);
		Host.Run (1.2f);
		// The weapon's great-grandparent is now the previewed hull, which shows that the weapon
		// was moved onto the preview.
		Assert.Equal ("Hull_Raider", weapon.transform.parent.parent.parent.name);
		Assert.True (shop.buyButton.isEnabled);
		// The first purchase is refused for lack of bucks. After 2000 are added the second one
		// succeeds, leaving 2000 − 1500 = 500.
		shop.buyButton.gameObject.SendMessage ("OnClick");
		Assert.Null (ship.inventory.GetItem (Inventory.ITEM_TYPE.HULL, "Hull_Raider"));
		ProgressManager.singleton.AddToBank (ShopManager.CurrencyID.SPACE_BUCK, 2000);
		shop.buyButton.gameObject.SendMessage ("OnClick");
		Assert.NotNull (ship.inventory.GetItem (Inventory.ITEM_TYPE.HULL, "Hull_Raider"));
		Assert.Equal ("500", shop.bucksLabel.text);
		Assert.Equal ("UPGRADE", shop.buyButtonLabel.text);
		// Unity defers Destroy to the end of the frame, so a frame has to pass before the old hull
		// compares equal to null.
		Host.Frame ();
		Assert.True (oldHull == null);
		Assert.Equal ("Hull_Raider", ship.shipHull.name);
		Assert.Equal (60f, ship.armor.shieldValue);

		// an upgrade, then the owned hull shows the next level's price
		shop.buyButton.gameObject.SendMessage ("OnClick");
		Assert.Equal (1, ship.inventory.GetItem (Inventory.ITEM_TYPE.HULL, "Hull_Raider").currentLevel);
		Assert.Equal (1, ship.shipHull.GetComponent<UpgradeInfo> ().currentLevel);
		Assert.Equal ("0", shop.bucksLabel.text);
		// A freshly loaded Inventory proves that the new level was written to storage and not only
		// kept in memory.
		Inventory saved = new Inventory ();
		saved.Load ();
		Assert.Equal (1, saved.GetItem (Inventory.ITEM_TYPE.HULL, "Hull_Raider").currentLevel);
		Host.Run (0.6f);
		Child (grid, "Hull_Raider").SendMessage ("OnClick");
		// With level 1 owned, the price shown is the next level's, 1000.
		Assert.Equal ("1000", shop.costLabel.text);

		// leaving the window mid-preview puts the owned hull and the weapon back
		Host.Run (0.6f);
		Child (grid, "Hull_Bastion").SendMessage ("OnClick");
		// Hull_Bastion's first upgrade price is in IGC, not SPACE_BUCK.
		Assert.Equal (ShopManager.CurrencyID.IGC, SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory (shop.faction, shop.partCategory, "Hull_Bastion").prizesPerUpgrade[0].id);
		Host.Run (0.6f);
		// Closing the window during a preview has to undo it. The weapon returns under its main
		// slot and holder, the owned hull sits back at the local origin, and the hull slot holds
		// exactly one child.
		window.SetActive (false);
		Host.Frame ();
		Assert.Same (ship.partSlots.mainWeaponSlot, weapon.transform.parent);
		Assert.Same (ship.mainWeaponHolder.transform, weapon.transform.parent.parent.parent);
		Assert.Equal (Vector3.zero, ship.shipHull.transform.localPosition);
		Assert.Equal (1, ship.partSlots.hullSlot.childCount);
	}

	[Fact]
	public void SettingsSetVolumesRestorePurchasesAndResetProgress ()
	{
		LoadMenu ();
		// The settings window is parented under the UI manager and filled in while inactive, so
		// its fields exist when it wakes.
		GameObject window = Make ("SettingsWindow", NGUIManager.singleton.transform);
		window.SetActive (false);
		SettingsWindow settings = window.AddComponent<SettingsWindow> ();
		settings.musicVolumeSlider = Make ("Music", window.transform).AddComponent<UISlider> ();
		settings.sfxVolumeSlider = Make ("SFX", window.transform).AddComponent<UISlider> ();
		settings.redeemPurchaces = Make ("Restore", window.transform).AddComponent<UIButton> ();
		settings.resetProgress = Make ("Reset", window.transform);
		window.SetActive (true);

		// Moving the sliders is expected to push the values straight into SoundManager's music and
		// effects volumes.
		settings.musicVolumeSlider.value = 0.25f;
		settings.sfxVolumeSlider.value = 0.5f;
		Assert.Equal (0.25f, SoundManager.singleton.musicVolume);
		Assert.Equal (0.5f, SoundManager.singleton.sfxVolume);

		// A recorded purchase of the open-all-missions SKU is restored by the button. Mission
		// index 4 unlocks and stays unlocked after the progress is rebuilt from storage.
		OpenIAB.RecordPurchase (StoreManager.SKU (INAPPS.rowIds.OPEN_ALL_MISSIONS));
		settings.redeemPurchaces.gameObject.SendMessage ("OnClick");
		Assert.False (ProgressManager.singleton.SelectMissionSet (ProgressManager.MissionType.CAMPAIGN)[4].isLocked);
		Object.Destroy (ProgressManager.singleton.gameObject);
		Application.LoadLevel (0);
		Host.Run (0.5f);
		Assert.False (ProgressManager.singleton.SelectMissionSet (ProgressManager.MissionType.CAMPAIGN)[4].isLocked);

		// The bank and progress are saved with 300 bucks and 2 nukes are set. This way the reset
		// has to clear stored data as well as memory.
		ProgressManager.singleton.AddToBank (ShopManager.CurrencyID.SPACE_BUCK, 300);
		ProgressManager.singleton.Save ();
		SessionManager.Instance.PlayerShip.nukeCount = 2;
		GameObject oldProgress = ProgressManager.singleton.gameObject;
		settings.resetProgress.SendMessage ("OnClick");
		Host.Run (0.5f);
		// Reset destroys the old progress object and reloads level 0. The bank, the second
		// mission's lock and the nuke count all return to their starting values.
		Assert.True (oldProgress == null);
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (0ul, ProgressManager.singleton.GetCurrency (ShopManager.CurrencyID.SPACE_BUCK).bank);
		Assert.True (ProgressManager.singleton.SelectMissionSet (ProgressManager.MissionType.CAMPAIGN)[1].isLocked);
		Assert.Equal (0, SessionManager.Instance.PlayerShip.nukeCount);
	}
}
