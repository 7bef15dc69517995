/*
 * Loads and shows one Google Mobile Ads banner or interstitial, but only while the PlayerPrefs
 * integer "CanShowAds" is not 0. Awake creates the ad object, hooks its AdLoaded event and
 * requests an ad, and OnEnable requests another. The showAt setting decides whether ShowAd runs
 * from Start, OnEnable or the AdLoaded handler. The closeAt setting decides when a banner is
 * destroyed: on destroy, on disable, or after a coroutine counts timeWhenClose seconds from the
 * last ShowAd.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;


public class AdsLauncher : MonoBehaviour {

	public enum CloseAt
	{
		OnDestroy,
		OnDisable,
		OnTimerEnd,
	}

	public enum ShowAt
	{
		OnStart,
		OnEnable,
		OnAdLoaded,
	}

	public enum AdType{
		BANNER,
		INTERSTATIAL,
	}

	public string adUnitID = "Add Unit ID";
	public AdPosition position;
	public AdType adType = AdType.BANNER;
	public ShowAt showAt = ShowAt.OnStart;
	public CloseAt closeAt = CloseAt.OnDestroy;
	public float timeWhenClose = 10.0f;

	private float closingTimer = 0.0f;

	private BannerView bannerView = null;
	private InterstitialAd interstatial = null;

	void Start () {
		if (showAt == ShowAt.OnStart){
			ShowAd();
		}
	}

	void OnEnable()
	{
		int canShowAds = PlayerPrefs.GetInt("CanShowAds");

		//Active Ads Option is Settings
		if (canShowAds == 0){
			return;
		}

		if (adType == AdType.BANNER){
			bannerView.LoadAd( CreateAdRequest() );

		}else if (adType == AdType.INTERSTATIAL){
			interstatial.LoadAd( CreateAdRequest() );
		}

		if (showAt == ShowAt.OnEnable){
			ShowAd();
		}
	}

	void OnDisable()
	{
		// Both OnDisable and OnTimerEnd close here, so a timed banner is also removed if the
		// object is disabled before the timer ends.
		if (closeAt != CloseAt.OnDestroy){
			CloseAd();
		}

	}

	void CloseAd()
	{
		// Only banners are destroyed here; the interstitial is released in OnDestroy.
		if (adType == AdType.BANNER && bannerView != null){
			bannerView.Destroy();
		}
	}
	
	void Awake()
	{
		int canShowAds = PlayerPrefs.GetInt("CanShowAds");

		if (canShowAds == 0){
			return;
		}

		if (adType == AdType.BANNER){
			bannerView = new BannerView(adUnitID, AdSize.Banner, position);
			bannerView.AdLoaded += HandleAdLoaded;

			bannerView.LoadAd( CreateAdRequest() );
		
		}else if (adType == AdType.INTERSTATIAL){
			interstatial = new InterstitialAd(adUnitID);
			interstatial.AdLoaded += HandleAdLoaded;

			interstatial.LoadAd( CreateAdRequest() );

		}
	}

	AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice("TEST_DEVICE_ID")
			.Build();
	}

	void HandleAdLoaded(object sender, System.EventArgs e){
		if (showAt == ShowAt.OnAdLoaded){
			ShowAd();
		}

	}

	void ShowAd()
	{
		int canShowAds = PlayerPrefs.GetInt("CanShowAds");

		if (canShowAds == 1){
			if (adType == AdType.BANNER){
				bannerView.Show();

				if (closeAt == CloseAt.OnTimerEnd)
				{
					// Resetting the shared timer and stopping earlier coroutines restarts the
					// countdown, so a second show gives a full timeWhenClose seconds.
					closingTimer = 0.0f;

					StopAllCoroutines();
					StartCoroutine( WaitAndCloseAd() );
				}

			}else if(adType == AdType.INTERSTATIAL){

				interstatial.Show();
			}	
		}

	}

	IEnumerator WaitAndCloseAd()
	{
		while ( closingTimer < timeWhenClose )
		{
			closingTimer += Time.deltaTime;
			yield return null;
		}

		CloseAd();
	}

	void OnDestroy()
	{
		CloseAd();

		if (interstatial != null)
		{
			interstatial.Destroy();
		}
	}
}
