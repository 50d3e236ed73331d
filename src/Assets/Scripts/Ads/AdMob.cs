using UnityEngine;
using GoogleMobileAds.Api;
using System;

namespace Assets.Scripts.Ads {
    public class AdMob : Assets.MeldeFen.Common.Utils.SimpleSingleton<AdMob> {

        private static BannerView bannerView;

        public void RequestBanner() {
            #if UNITY_ANDROID
            string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
            #elif UNITY_IPHONE
                string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
            #else
                string adUnitId = "unexpected_platform";
            #endif

            // Create a smart banner at the bottom of the screen.
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            // Register for ad events.
            bannerView.OnAdLoaded += HandleOnAdLoaded;
            bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Load a banner ad.
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }

        private void HandleOnAdLoaded (object sender, System.EventArgs e) {
            MonoBehaviour.print("HandleOnAdLoaded: "+e);
        }

        private void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
            MonoBehaviour.print("HandleOnAdFailedToLoad: "+args.Message);
        }

        public void HideBanner () {
            if (bannerView == null) {
                return;
            }

            bannerView.Hide();
        }

        public void ShowBanner () {
            if (bannerView == null) {
                RequestBanner();
                return;
            }

            bannerView.Show();
        }

        private static InterstitialAd interstitial;

        public void RequestInterstitial() {

            #if UNITY_ANDROID
            string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
            #elif UNITY_IPHONE
                string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
            #else
                string adUnitId = "unexpected_platform";
            #endif

            // Create an interstitial.
            interstitial = new InterstitialAd(adUnitId);
            // Register for ad events.
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Load an interstitial ad.
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        public void ShowInterstitial () {
            if (interstitial == null || !interstitial.IsLoaded()) {
                RequestInterstitial();
                return;
            }

            interstitial.Show();

            interstitial = null;
        }

        public void DisableAds () {
            if (bannerView != null) {
                bannerView.Hide();
            }
        }

        public void RequestRewardBasedVideo() {
#if UNITY_ANDROID
            string  adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
            string adUnitId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
#else
            string adUnitId = "unexpected_platform";
#endif

            RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
            AdRequest request = new AdRequest.Builder().Build();

            // Load the rewarded video ad with the request.
            rewardBasedVideo.LoadAd(request, adUnitId);
        }
    }
}
