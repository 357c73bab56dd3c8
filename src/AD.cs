using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AD : MonoBehaviour
{
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	private float deltaTime = 0.0f;
	
	private static string outputMessage = string.Empty;
	
	public static string OutputMessage {
		set { outputMessage = value; }
	}
	
	// Use this for initialization
	void Start()
	{
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		// RewardBasedVideoAd is a singleton, so handlers should be added only once.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
	}

	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	private void RequestBanner()
	{
#if UNITY_EDITOR
		string adUnitId = "unused";
#elif UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
#else
		string adUnitId = "unexpected_platform";
#endif
		
		// Create a smart banner at the top of the screen.
		this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		// Called when an ad request has successfully loaded.
		this.bannerView.OnAdLoaded += this.HandleAdLoaded;
		// Called when an ad request failed to load.
		this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		// Called when an ad is clicked.
		this.bannerView.OnAdOpening += this.HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		this.bannerView.OnAdClosed += this.HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
		// Create an ad request.
		AdRequest request = createAdRequest();
		// Load the banner with the request.
		this.bannerView.LoadAd(request);
	}
	
	public void RequestInterstitial()
	{
		string partner = PlayerPrefs.GetString ("ADname");

		string adId;
		if (partner == "PartnerA") 
		{
			adId = "INSERT_INTERSTITIAL_AD_UNIT_ID_A_HERE";
		} 
		else 
		{
			adId = "INSERT_INTERSTITIAL_AD_UNIT_ID_B_HERE";
		}

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd (adId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
		// Create an ad request.
		AdRequest request = createAdRequest();
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	AdRequest createAdRequest()
	{		
		// Returns an ad request with custom ad targeting.
		return new AdRequest.Builder()
				.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
	private void RequestRewardBasedVideo()
	{
#if UNITY_EDITOR
		string adUnitId = "unused";
#elif UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_REWARD_BASED_VIDEO_AD_UNIT_ID_HERE";
#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_REWARD_BASED_VIDEO_AD_UNIT_ID_HERE";
#else
		string adUnitId = "unexpected_platform";
#endif		
		AdRequest request = createAdRequest();

		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}
	
	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();


			string partner = PlayerPrefs.GetString ("ADname");

			if (partner == "PartnerA") 
			{
				PlayerPrefs.SetString ("ADname", "PartnerB");
			} 
			else 
			{
				PlayerPrefs.SetString ("ADname", "PartnerA");
			}
		}
		else
		{
			MonoBehaviour.print("Interstitial is not ready yet.");
		}
	}
	private void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			MonoBehaviour.print("Reward based video ad is not ready yet.");
		}
	}
	
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for " + args.Amount + " " + args.Type);
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
}
