// Stand-in for the Google Mobile Ads plug-in (not the plug-in): it never goes online. LoadAd notes
// the ad unit it asks for, marks the ad loaded and raises OnAdLoaded; Show raises OnAdOpening, then
// OnAdClosed, and uses the ad up.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public enum Gender { Male }
    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        protected void Load(string adUnitId)
        {
            UnityEngine.Debug.Log("Ad request: " + adUnitId);
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : Ad
    {
        readonly string adUnitId;
        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class BannerView : Ad
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        /// <summary>
        /// This stub never raises OnAdRewarded, so no reward is ever handed out; the real plug-in
        /// raises it once a rewarded video has been watched to the end.
        /// </summary>
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);
    }
}
