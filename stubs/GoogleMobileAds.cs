// Stand-in for the Google Mobile Ads SDK (rewarded video): an ad service in process that fills one
// ad per load request and plays it to the end when shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        // The ad unit of the ad waiting to be shown; null when none is loaded.
        private string loadedAdUnitId;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loadedAdUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return loadedAdUnitId != null;
        }

        // Plays the loaded ad to the end: the ad is used up, then the viewer is rewarded.
        public void Show()
        {
            if (loadedAdUnitId == null)
            {
                return;
            }

            loadedAdUnitId = null;
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
        }
    }
}
