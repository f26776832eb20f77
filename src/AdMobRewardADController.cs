/*
 * Shows rewarded video ads on request and grants the reward the caller chose. Show records the
 * reward type and displays the activity indicator. It then either shows an already loaded ad or
 * requests one flagged to show as soon as it loads. The load, failure and start handlers hide the
 * indicator again. The rewarded handler preloads the next ad and applies either the rubi grant or
 * the retry ticket.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using Melreza;


public class AdMobRewardADController : Singleton<AdMobRewardADController> {

	public enum REWARD_TYPE{
		CHARGE_RUBI,
		RETRY_GAME
	}
	
	public REWARD_TYPE rewardType;
	
	private RewardBasedVideoAd rewardBasedVideo;
	
	/// <summary>
	/// Set by RequestRewardBasedVideo. True means the load handler shows the ad at once. It is
	/// cleared after every load success or failure.
	/// </summary>
	private bool directShowOnLoad;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
	}
	
	public void Show(REWARD_TYPE type)
	{
		// Read only when the reward arrives, so the type passed to the latest Show call decides
		// what is granted.
		rewardType = type;
		
		
		Singleton<ActivityIndicatorController>.Instance.Show();
		if (this.rewardBasedVideo.IsLoaded())
		{
			this.rewardBasedVideo.Show();
		}
		else
		{
			RequestRewardBasedVideo(true);		
		}
		
	}
	
	
	public void PreLoadAtWifi()
	{
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			RequestRewardBasedVideo(false);	
		}
	}
	
	public void RequestRewardBasedVideo(bool bSync)
	{
		string id = "YOUR_REWARDED_AD_UNIT_ID";

		directShowOnLoad = bSync;
		AdRequest request = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(request, id);
	}
	
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		if(directShowOnLoad)
		{
			this.rewardBasedVideo.Show();
		}
		Singleton<ActivityIndicatorController>.Instance.Hide();
		directShowOnLoad = false;
	}
	
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Singleton<ActivityIndicatorController>.Instance.Hide();
		directShowOnLoad = false;
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		Singleton<ActivityIndicatorController>.Instance.Hide();
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		PreLoadAtWifi();	//한 번 쓰면 퍼지는 광고는 다시 미리로딩해 준다.
		// CHARGE_RUBI adds 3 rubi and, once the alert is confirmed, reopens the charge panel.
		// RETRY_GAME marks the retry ticket as bought and shows the click-to-start panel.
		if(rewardType == REWARD_TYPE.CHARGE_RUBI)
		{
			GameProperty.Instance.AddRubi(3);
			Singleton<GACenter>.Instance.LogSimpleEvent("reward_charge_rubi");
			
			Singleton<AlertViewController>.Instance.Show(string.Format(Util.LocalizedText("get_rubi_by_coupon"),3),()=>{
				FindObjectOfType<UIController>().chargePanel.SetActive(true);
			});					
		}else if(rewardType == REWARD_TYPE.RETRY_GAME){
			FindObjectOfType<RetryPanel>().didBuyRetryTicket = true;
			FindObjectOfType<UIController>().clickToStartPanel.SetActive(true);
			Singleton<GACenter>.Instance.LogSimpleEvent("reward_retry_game");
		}
	}
}
