/*
 * Loads a rewarded video from AdMob and answers the shared Ad events through it. Start reads the
 * ad unit from the local AdConfig, subscribes to the video and Ad events, then requests the first
 * load. Asking whether an ad is ready and showing it both report success through result.okay, but
 * only while a video is loaded. After each reward or close, the next video is requested before Ad
 * is told the outcome. A failed load is retried after 30 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;

namespace NorriLix
{
    public class AdMobAd : MonoBehaviour
    {
        string adUnitId;
        AdConfig config;
        RewardBasedVideoAd rewardBasedVideo;

        void Start()
        {
            config = Local.GetConfig(typeof(AdConfig)) as AdConfig;
            // Only the Android section of the config supplies the ad unit.
            adUnitId = config.Android.AdMob.AdUnit;

            // The handlers are added to one shared instance, so each load and show goes through
            // it.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

            Ad.OnShowAd += Show;
            Ad.OnGetReady += GetReady;

            Cache();
        }

        void GetReady(Ad.Result result)
        {
            // When nothing is loaded, okay is left as the caller set it.
            if (rewardBasedVideo.IsLoaded())
            {
                result.okay = true;
            }
        }

        public void Show(Ad.Result result)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                result.okay = true;
                rewardBasedVideo.Show();
            }
        }

        void Cache()
        {
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, adUnitId);
        }

        void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            // Reload first so another ad can become ready.
            Cache();
            Ad.HandleVideoClosed(true);

            Debug.Log("HandleRewardBasedVideoRewarded event received");
        }

        /// <summary>
        /// Comes after the reward when the video played to its end, and alone when it was closed
        /// before; then the caller is answered false.
        /// </summary>
        void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Cache();
            Ad.HandleVideoClosed(false);
        }

        void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoFailedToLoad event received: " + args.Message);
            // Invoke finds Cache by its name, so renaming that method would stop the retry without
            // any error.
            Invoke("Cache", 30f);
        }
    }
}
