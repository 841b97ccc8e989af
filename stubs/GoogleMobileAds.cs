// Stand-in for the Google Mobile Ads SDK (rewarded video): an ad service in process that fills one
// ad per load request and plays it when shown, to the end unless a test has the viewer close it.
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

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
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

        // Set by a test: the service has no ad to fill a load with; the viewer closes an ad early.
        public static bool NoFill;
        public static bool ClosedEarly;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (NoFill || string.IsNullOrEmpty(adUnitId))
            {
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = NoFill ? "No fill" : "Invalid ad unit" });
                }
                return;
            }
            loadedAdUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return loadedAdUnitId != null;
        }

        // Plays the loaded ad: the ad is used up, the viewer is rewarded if it played to its end,
        // then it closes.
        public void Show()
        {
            if (loadedAdUnitId == null)
            {
                return;
            }

            loadedAdUnitId = null;
            if (!ClosedEarly && OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
