// Plain stand-in for the ad SDK (rewarded video, interstitial, banner): no network, nothing shown; each call is recorded in ServiceLog.
using System;

namespace Services
{
    public static class Ads
    {
        public static bool VideoReady = true;
        public static bool BannerShowing;
        public static float BannerHeight = 150;

        // A ready video "plays" at once and grants its reward.
        public static void ShowRewardedVideo(Action onReward)
        {
            if (!VideoReady)
            {
                ServiceLog.Record("Ads video not ready");
                return;
            }
            ServiceLog.Record("Ads video");
            onReward?.Invoke();
        }

        public static void ShowInterstitial(Action done)
        {
            ServiceLog.Record("Ads interstitial");
            done?.Invoke();
        }

        public static void ShowBanner()
        {
            if (BannerShowing) return;
            BannerShowing = true;
            ServiceLog.Record("Ads banner shown");
        }

        public static void HideBanner()
        {
            if (!BannerShowing) return;
            BannerShowing = false;
            ServiceLog.Record("Ads banner hidden");
        }
    }
}
