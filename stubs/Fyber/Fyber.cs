// Stand-in for the ads SDK (Fyber FairBid). No ad network is reached: a request makes the placement
// available at once, a shown ad closes at once, and what was shown is recorded for the host to print.
using System.Collections.Generic;

namespace Fyber
{
    public class ImpressionData
    {
    }

    public interface BannerListener
    {
        void OnError(string placementId, string error);
        void OnLoad(string placementId);
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnRequestStart(string placementId);
    }

    public interface InterstitialListener
    {
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnHide(string placementId);
        void OnShowFailure(string placementId, ImpressionData impressionData);
        void OnAvailable(string placementId);
        void OnUnavailable(string placementId);
        void OnRequestStart(string placementId);
    }

    public interface RewardedListener
    {
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnHide(string placementId);
        void OnShowFailure(string placementId, ImpressionData impressionData);
        void OnAvailable(string placementId);
        void OnUnavailable(string placementId);
        void OnCompletion(string placementId, bool userRewarded);
        void OnRequestStart(string placementId);
    }

    public static class FairBid
    {
        static readonly HashSet<string> available = new HashSet<string>();
        public static string StartedAppId;
        /// <summary>
        /// The last full-screen ad shown: "interstitial" or "rewarded", then its placement.
        /// </summary>
        public static string LastShown;

        public static void Start(string appId) { StartedAppId = appId; }

        public static void ShowTestSuite()
        {
        }

        internal static bool IsAvailable(string kind, string placementId) { return available.Contains(kind + " " + placementId); }
        internal static void MakeAvailable(string kind, string placementId) { available.Add(kind + " " + placementId); }

        internal static void Shown(string kind, string placementId)
        {
            available.Remove(kind + " " + placementId);
            LastShown = kind + " " + placementId;
        }
    }

    public class BannerOptions
    {
        public bool AtTheBottom;

        public void DisplayAtTheBottom() { AtTheBottom = true; }
    }

    public static class Banner
    {
        static BannerListener listener;
        /// <summary>
        /// The placement of the banner on screen, or null; it stays until Destroy.
        /// </summary>
        public static string Shown;

        public static void SetBannerListener(BannerListener bannerListener) { listener = bannerListener; }

        public static void Show(string placementId, BannerOptions options)
        {
            Shown = placementId;
            listener?.OnLoad(placementId);
            listener?.OnShow(placementId, new ImpressionData());
        }

        public static void Destroy(string placementId)
        {
            if (Shown == placementId)
            {
                Shown = null;
            }
        }
    }

    public static class Interstitial
    {
        static InterstitialListener listener;

        public static bool IsAvailable(string placementId) { return FairBid.IsAvailable("interstitial", placementId); }
        public static void SetInterstitialListener(InterstitialListener interstitialListener) { listener = interstitialListener; }

        public static void Request(string placementId)
        {
            listener?.OnRequestStart(placementId);
            FairBid.MakeAvailable("interstitial", placementId);
            listener?.OnAvailable(placementId);
        }

        public static void Show(string placementId)
        {
            FairBid.Shown("interstitial", placementId);
            listener?.OnShow(placementId, new ImpressionData());
            listener?.OnHide(placementId);
        }
    }

    public static class Rewarded
    {
        static RewardedListener listener;

        public static bool IsAvailable(string placementId) { return FairBid.IsAvailable("rewarded", placementId); }
        public static void SetRewardedListener(RewardedListener rewardedListener) { listener = rewardedListener; }

        public static void Request(string placementId)
        {
            listener?.OnRequestStart(placementId);
            FairBid.MakeAvailable("rewarded", placementId);
            listener?.OnAvailable(placementId);
        }

        /// <summary>
        /// The video plays to its end: the reward comes before the close.
        /// </summary>
        public static void Show(string placementId)
        {
            FairBid.Shown("rewarded", placementId);
            listener?.OnShow(placementId, new ImpressionData());
            listener?.OnCompletion(placementId, true);
            listener?.OnHide(placementId);
        }
    }
}
