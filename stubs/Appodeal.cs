// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api, AppodealAds.Unity.Common): a plain ad
// network with no server. After initialize the initialised types count as loaded, and show plays
// the ad at once through the registered listener. It grants nothing itself.
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool precache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
        void onBannerExpired();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool isPrecache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);
        void accessCoarseLocationResponse(int result);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;

        static int loaded;
        static IBannerAdListener bannerListener;
        static IRewardedVideoAdListener rewardedVideoListener;
        static IInterstitialAdListener interstitialListener;

        /// <summary>The ad types shown so far, newest last.</summary>
        public static readonly System.Collections.Generic.List<int> shown = new System.Collections.Generic.List<int>();
        public static bool hasConsent;

        internal static void Reset()
        {
            loaded = 0;
            bannerListener = null;
            rewardedVideoListener = null;
            interstitialListener = null;
            shown.Clear();
        }

        public static void initialize(string appKey, int adTypes, bool consent)
        {
            loaded |= adTypes;
            hasConsent = consent;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedVideoListener = listener;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
        public static void setBannerCallbacks(IBannerAdListener listener) => bannerListener = listener;

        public static bool isLoaded(int adTypes) => (loaded & adTypes) == adTypes;

        public static bool show(int adTypes)
        {
            shown.Add(adTypes);
            if (adTypes == REWARDED_VIDEO && rewardedVideoListener != null)
            {
                rewardedVideoListener.onRewardedVideoShown();
                rewardedVideoListener.onRewardedVideoFinished(1, "reward");
                rewardedVideoListener.onRewardedVideoClosed(true);
            }
            else if (adTypes == INTERSTITIAL && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            else if (adTypes == BANNER_TOP && bannerListener != null)
            {
                bannerListener.onBannerShown();
            }
            return true;
        }

        public static void hide(int adTypes) => shown.Remove(BANNER_TOP);
        public static void onResume() { }
        public static void disableLocationPermissionCheck() { }
        public static void setSmartBanners(bool value) { }
        public static void setTabletBanners(bool value) { }
    }
}
