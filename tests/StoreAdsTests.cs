/*
 * Exercises the in-app store, ads, gameplay recording and analytics against the menu and mission
 * levels that the startup code builds. Every test begins from shared static state that the
 * constructor empties. Helpers wire components onto inactive objects and then activate them, so
 * the components start with their fields already set. Each test drives the game with Program.Tap,
 * Host.Frame and Host.Run, then checks ship state, PlayerPrefs, labels and the recorded GA.Events.
 */
using System.Linq;
using GoogleFu;
using GoogleMobileAds.Api;
using OnePF;
using UnityEngine;
using Xunit;

// The in-app store, ads, recording and analytics, on the levels the start builds.
public class StoreAdsTests : System.IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a fresh reset of every shared
	/// static it reads. Leftover skus, ads or events would otherwise break the Single() lookups and
	/// the index-based GA.Events asserts.
	/// </summary>
	public StoreAdsTests ()
	{
		Host.Reset();
		OpenIAB.Clear();
		ProductButton.skus.Clear();
		Ad.All.Clear();
		Everyplay.Clear();
		GA.Events.Clear();
	}

	/// <summary>
	/// OpenIAB is cleared again after each test, so purchases and listings recorded by one test are
	/// not kept once it ends.
	/// </summary>
	public void Dispose ()
	{
		OpenIAB.Clear();
	}

	static T Add<T> (string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Children added under an inactive object stay inactive too. Callers can wire fields first,
	/// and SetActive(true) then starts the components with their references in place.
	/// </summary>
	static GameObject Inactive (string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Registers the program, loads level 0 and advances half a second of simulated time so the
	/// menu finishes starting.
	/// </summary>
	static void LoadMenu ()
	{
		Program.Register();
		Application.LoadLevel(0);
		Host.Run(0.5f);
	}

	static void StartMission ()
	{
		MissionTests.StartMission();
	}

	/// <summary>
	/// The BoxCollider is what a tap hits, and the store code enables or disables it. The three
	/// labels receive the product's title, description and price.
	/// </summary>
	static ProductButton Product (INAPPS.rowIds id, Transform parent)
	{
		ProductButton button = Add<ProductButton>(id.ToString(), parent);
		button.gameObject.AddComponent<BoxCollider>();
		button.storeID = id;
		button.titleLabel = Add<UILabel>("Title", button.transform);
		button.descLabel = Add<UILabel>("Desc", button.transform);
		button.priceLabel = Add<UILabel>("Price", button.transform);
		return button;
	}

	[Fact]
	public void TheNukeStoreGivesNukesOnlyForAPaidPurchase ()
	{
		StartMission();
		GameObject store = Inactive("NukeStore");
		ProductButton product = Product(INAPPS.rowIds.STACK_OF_NUKES, store.transform);
		GameObject hud = Inactive("Nukem");
		NukemButton nukem = Add<NukemButton>("Nukem_btn", hud.transform);
		nukem.amountLabel = Add<UILabel>("Amount", nukem.transform);
		nukem.background = Add<UISprite>("Background", nukem.transform);
		nukem.nukeStore = store;
		GameObject area = new GameObject("NukeArea");
		area.AddComponent<SphereCollider>().isTrigger = true;
		nukem.triggerCollector = area.AddComponent<TriggerCollector>();
		nukem.explosionEffect = Host.Prefab("Explosion").AddComponent<ParticlePlayer>();
		hud.SetActive(true);
		Host.Frame();
		PlayerShip ship = SessionManager.Instance.PlayerShip;
		Assert.Equal("0", nukem.amountLabel.text);

		// The flag is set to 1 here so that the 0 checked after the paid purchase shows the
		// purchase cleared it.
		PlayerPrefs.SetInt("CanShowAds", 1);
		Program.Tap(nukem.gameObject);
		Assert.True(store.activeSelf);
		// The SKU has no recorded purchase yet, so this tap gives no nukes and logs no Bought
		// event.
		Program.Tap(product.gameObject);
		Assert.Equal(0, ship.nukeCount);
		Assert.DoesNotContain(GA.Events, e => e.StartsWith("Bought:"));

		string sku = StoreManager.SKU(INAPPS.rowIds.STACK_OF_NUKES);
		OpenIAB.RecordPurchase(sku);
		// After RecordPurchase, the same tap grants 5 nukes, updates the HUD label and saved
		// count, and logs the SKU with "EUR 1".
		Program.Tap(product.gameObject);
		Assert.Equal(5, ship.nukeCount);
		Assert.Equal("5", nukem.amountLabel.text);
		Assert.Equal(0, PlayerPrefs.GetInt("CanShowAds"));
		Assert.Equal(5, PlayerPrefs.GetInt("NukeCount"));
		Assert.Equal("Bought:" + sku + " EUR 1", GA.Events.Last());

		// A third tap leaves the count at 5, so one purchase is not granted twice.
		Program.Tap(product.gameObject);
		Assert.Equal(5, ship.nukeCount);
	}

	[Fact]
	public void AnOwnedProductIsRestoredAndItsButtonShowsItBought ()
	{
		string sku = StoreManager.SKU(INAPPS.rowIds.OPEN_ALL_MISSIONS);
		// The product is listed and owned before the menu loads, so loading restores it and marks
		// it "purchased" in PlayerPrefs.
		OpenIAB.ListProduct(sku, "All missions", "Opens every mission", "1.99");
		OpenIAB.RecordPurchase(sku);
		LoadMenu();
		Assert.True(StoreManager.instance.IsProductPurchased(sku));
		Assert.True(ProgressManager.singleton.openAllMissions);
		Assert.Equal("purchased", PlayerPrefs.GetString(sku));

		OnePF.Inventory queried = StoreManager.instance.InApps;
		GameObject window = Inactive("IAPWindow");
		window.AddComponent<IAPWindow>();
		ProductButton button = Product(INAPPS.rowIds.OPEN_ALL_MISSIONS, window.transform);
		ProductButton other = Product(INAPPS.rowIds.DOUBLE_MONEY, window.transform);
		foreach (ProductButton b in new[] { button, other })
			b.itemBoughtIcon = Add<UISprite>("Bought", b.transform);
		window.SetActive(true);
		// Activating the window queries the store again, so InApps is a new inventory rather than
		// the one read above.
		Assert.NotSame(queried, StoreManager.instance.InApps);
		Assert.Equal("All missions", button.titleLabel.text);
		Assert.Equal("Opens every mission", button.descLabel.text);
		Assert.Equal("1.99", button.priceLabel.text);
		Assert.True(button.itemBoughtIcon.gameObject.activeSelf);
		// An owned product shows its bought icon and has its collider disabled, so it can't be
		// tapped again; the unowned one stays tappable.
		Assert.False(button.collider.enabled);
		Assert.False(other.itemBoughtIcon.gameObject.activeSelf);
		Assert.True(other.collider.enabled);

		OpenIAB.RecordPurchase(StoreManager.SKU(INAPPS.rowIds.DOUBLE_MONEY));
		Program.Tap(other.gameObject);
		Assert.True(other.itemBoughtIcon.gameObject.activeSelf);
		Assert.False(other.collider.enabled);

		// Destroying the window and running a frame leaves OpenIAB unbound.
		Object.Destroy(window);
		Host.Frame();
		Assert.False(OpenIAB.IsBound);
	}

	static GameObject Ads ()
	{
		GameObject holder = Inactive("Ads");
		AdsLauncher banner = Add<AdsLauncher>("Banner", holder.transform);
		// The banner closes on a 1-second timer, and the interstitial is shown as soon as it
		// loads.
		banner.closeAt = AdsLauncher.CloseAt.OnTimerEnd;
		banner.timeWhenClose = 1;
		AdsLauncher interstitial = Add<AdsLauncher>("Interstitial", holder.transform);
		interstitial.adType = AdsLauncher.AdType.INTERSTATIAL;
		interstitial.showAt = AdsLauncher.ShowAt.OnAdLoaded;
		holder.SetActive(true);
		Host.Frame();
		return holder;
	}

	[Fact]
	public void AdsAreMadeAndShownOnlyWhileAllowed ()
	{
		// With CanShowAds unset, activating the launchers creates no ads at all.
		Object.Destroy(Ads());
		Host.Frame();
		Assert.Empty(Ad.All);

		PlayerPrefs.SetInt("CanShowAds", 1);
		Ads();
		BannerView banner = Ad.All.OfType<BannerView>().Single();
		Assert.True(banner.IsLoaded);
		Assert.True(banner.IsShown);
		Assert.True(Ad.All.OfType<InterstitialAd>().Single().IsShown);
		// 1.1 seconds passes the 1-second timeWhenClose, so the banner is hidden and destroyed.
		Host.Run(1.1f);
		Assert.False(banner.IsShown);
		Assert.True(banner.IsDestroyed);

		// The first AdsLauncher child is the banner. With closeAt set to OnDestroy, toggling it
		// off and on leaves the newest banner undestroyed.
		AdsLauncher kept = Ads().GetComponentInChildren<AdsLauncher>();
		kept.closeAt = AdsLauncher.CloseAt.OnDestroy;
		kept.enabled = false;
		kept.enabled = true;
		Assert.False(Ad.All.OfType<BannerView>().Last().IsDestroyed);
	}

	[Fact]
	public void AWonMissionIsRecordedAndItsRecordingShared ()
	{
		StartMission();
		Assert.True(Everyplay.IsRecording());
		// A win stores a thumbnail path, but recording continues until about 10 seconds of
		// simulated time have passed.
		SessionManager.Instance.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
		Host.Frame();
		Assert.NotNull(SessionManager.Instance.ThumbnailPath);
		Assert.True(Everyplay.IsRecording());
		Host.Run(10.5f);
		Assert.False(Everyplay.IsRecording());

		GameObject panel = Inactive("EveryPlay");
		EveryPlayUI ui = Add<EveryPlayUI>("EveryPlayUI", panel.transform);
		ui.thumbnailTexture = Add<UITexture>("Thumbnail", ui.transform);
		ui.showlastRecordButton = Add<UIButton>("Replay", ui.transform);
		ui.showmodalButton = Add<UIButton>("Share", ui.transform);
		panel.SetActive(true);
		Assert.NotNull(ui.thumbnailTexture.mainTexture);

		Program.Tap(ui.showlastRecordButton.gameObject);
		Assert.True(Everyplay.PlayedLastRecording);
		// Replaying the last recording attaches the mission id and the current score as Everyplay
		// metadata.
		Assert.Equal("CAMPAIGN Mission " + ProgressManager.singleton.selectedMission.id, Everyplay.Metadata["level"]);
		Assert.Equal(SessionManager.Instance.GetCurrentScore(), Everyplay.Metadata["Scores"]);
		Assert.False(Everyplay.SharingModalShown);
		Program.Tap(ui.showmodalButton.gameObject);
		Assert.True(Everyplay.SharingModalShown);
	}

	[Fact]
	public void AMissionsEndSendsTheSessionAndTheGear ()
	{
		StartMission();
		SessionManager.Instance.AddBucks(40);
		SessionManager.Instance.CurrentSessionState = SessionManager.GameState.GameEnd_Lose;
		// After a loss and 3.5 seconds, the session stats come first in a fixed order. Bucks=40
		// matches the AddBucks(40) above, and the gear events follow.
		Host.Run(3.5f);
		Assert.Equal("Session:Mission1:Multiplier=1", GA.Events[0]);
		Assert.Equal("Session:Mission1:Score=0", GA.Events[1]);
		Assert.StartsWith("Session:Mission1:Time=", GA.Events[2]);
		Assert.Equal("Session:Mission1:Bucks=40", GA.Events[3]);
		Assert.Equal("Gear:Hull:Hull_Scout", GA.Events[4]);
		Assert.Contains("Gear:Weapon:Brewster", GA.Events);
	}
}
