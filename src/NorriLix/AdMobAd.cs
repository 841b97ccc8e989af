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
            // Always uses the Android ad unit, whatever the platform.
            adUnitId = config.Android.AdMob.AdUnit;

            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

            Ad.OnShowAd += Show;
            Ad.OnGetReady += GetReady;

            Cache();
        }

        /// <summary>
        /// Leaves okay unchanged when no ad is loaded.
        /// </summary>
        void GetReady(Ad.Result result)
        {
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
            // Reload first so another ad can become ready. Apart from Start, this is the only
            // place a load is requested.
            Cache();
            Ad.HandleVideoClosed(true);

            Debug.Log("HandleRewardBasedVideoRewarded event received");
        }
    }
}
