// Ad stand-in for Google Mobile Ads: no ad network is reached. Ads load at once, and each shown
// ad writes one line to standard output; a rewarded video pays its reward when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public readonly List<string> testDevices = new List<string>();
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public AdRequest Build() { return request; }
		}
	}
	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
	public enum AdPosition { Top, Bottom }
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
	public class Reward : EventArgs { public string Type; public double Amount; }
	public class CustomNativeEventArgs : EventArgs { }

	public class BannerView
	{
		readonly string adUnitId;
		public bool IsShown { get; private set; }
		public bool IsLoaded { get; private set; }
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { IsLoaded = true; }
		public void Show()
		{
			if (!IsShown) Console.WriteLine("Ad: banner shown (" + adUnitId + ")");
			IsShown = true;
		}
		public void Hide() { IsShown = false; }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		/// <summary>
		/// OnAdLoaded fires before LoadAd returns; the Google SDK loads over the network and raises
		/// it later.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("Ad: interstitial shown (" + adUnitId + ")");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		static RewardBasedVideoAd() { Engine.OnReset += () => instance = null; }
		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }
		bool loaded;
		string adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("Ad: rewarded video shown (" + adUnitId + ")");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// All four events fire within Show and the reward is fixed at 1, while the Google SDK
			// raises them as the video plays and rewards only a watched video.
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
