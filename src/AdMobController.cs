/*
 * Sets up an interstitial ad and a bottom banner when the singleton initializes, and decides when
 * the interstitial appears. The banner is loaded hidden and is toggled by ShowBottomBanner and
 * HideBottomBanner. The interstitial is reloaded after every close and preloaded when on a
 * local-area network. It is shown only once GameCenter's gameCount reaches the current entry of
 * interstitialADPeriods, and those entries are used in a cycle.
 */
using UnityEngine;
using Melreza;

using GoogleMobileAds;
using GoogleMobileAds.Api;

using LitJson;

public class AdMobController : Singleton<AdMobController>{

	private InterstitialAd interstitial;
	private BannerView bottmoBannerView;
	
	[HideInInspector]
	public double minInterstitialDelay = 0.0f;
	[HideInInspector]
	public double maxInterstitialDelay = 1.0f;	
	
	/// <summary>
	/// JSON array of game counts between interstitials, stepped through in order. It needs at least
	/// one entry because ShowInterstitial indexes it directly.
	/// </summary>
	public JsonData interstitialADPeriods = JsonMapper.ToObject("[2]");
	int interstitialIndex =0;
	

	protected override void Initialize ()
	{
		base.Initialize ();
		// The interstitial must exist before PreLoadAtWifi can request into it, so this order
		// matters.
		InitInterstitial();
		InitBottomBanner();
		PreLoadAtWifi();	
	}
	
	public void PreLoadAtWifi()
	{
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			RequestInterstitial();	
		}
	}

	
	public void InitBottomBanner()
	{
		string bannerAdUnitId= "YOUR_BANNER_AD_UNIT_ID";
		
		this.bottmoBannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder()
									.AddTestDevice("YOUR_TEST_DEVICE_ID")
									.Build();
		bottmoBannerView.LoadAd(request);
		bottmoBannerView.Hide();
	}
	
	public void ShowBottomBanner(){
		bottmoBannerView.Show();
	}
	
	public void HideBottomBanner(){
		bottmoBannerView.Hide();
	}
	
	public void InitInterstitial(){
		CreateInterstitialAd();
		RequestInterstitial();
	}
	

	private void CreateInterstitialAd()
	{
		// Initialize an InterstitialAd.
		string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd(interstitialAdUnitId);
		// Register for ad events.
		interstitial.OnAdClosed += (sender, e) => { 
			RequestInterstitial();
		};
		interstitial.OnAdLoaded += (sender, e) => { 
		};
		interstitial.OnAdOpening += (sender, e) => { 
		};
	}
	
	// Loads a new interstitial ad.
	private void RequestInterstitial()
	{
		AdRequest request = new AdRequest.Builder()
											.AddTestDevice("YOUR_OTHER_TEST_DEVICE_ID")
			.Build();
		interstitial.LoadAd(request);
	}
	
	
	public bool ShowInterstitial()
	{
		Debug.Log("gamecount -->" + GameCenter.Instance.gameCount + ",interstitial index -->" + interstitialIndex + ", period -->"+(int)interstitialADPeriods[interstitialIndex]);
		if(GameCenter.Instance.gameCount>= (int)interstitialADPeriods[interstitialIndex])
		{
			GameCenter.Instance.gameCount = 0;
			
			// Advance to the next period or wrap back to 0. For example, with [2,3] an ad comes
			// after 2 games, then 3, then 2 again. The count and index move even when no ad ends
			// up shown.
			if(interstitialADPeriods.Count > interstitialIndex+1)
			{
				interstitialIndex++;
			}else{
				interstitialIndex = 0;
			}
			
			if (interstitial.IsLoaded())
			{
				this.interstitial.Show();
				return true;
			}else{
				RequestInterstitial();
				return false;
			}
		}
		return false;
	}
}
