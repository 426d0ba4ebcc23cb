// Stand-in for the ad and analytics SDK (a plain stand-in, no ad network): init calls back at
// once, the services are on, every ad is available, each show and each event prints a line with
// its data, and a rewarded video ends at once with success.
using System;
using System.Collections;
using UnityEngine;

namespace SwwGZS.Mob
{
    public static class SwwGZSMob
    {
        public static void Init(Action onInitialized)
        {
            Debug.Log("[ads] init");
            onInitialized();
        }

        public static bool IsAdsServiceEnabled() => true;

        public static bool IsAnalyticsEnabled() => true;

        public static bool IsRewardedVdieoAdAvailable(int placement) => true;

        public static bool IsInterstitialAdAvailable() => true;

        public static bool IsBannerAdAvailable() => true;

        public static bool IsSplashAdAvailable() => true;

        public static void ShowRewardedVideoAd(int placement, Action<bool> onComplete)
        {
            Debug.Log("[ads] rewarded video " + placement);
            onComplete(true);
        }

        public static void ShowInterstitialAd(Action onClosed)
        {
            Debug.Log("[ads] interstitial");
            onClosed?.Invoke();
        }

        public static void ShowBannerAd(bool top, Action onShown, Action onFailed)
        {
            Debug.Log("[ads] banner shown");
            onShown?.Invoke();
        }

        public static void HideBannerAd()
        {
            Debug.Log("[ads] banner hidden");
        }

        public static void ShowSplashAd(Action onClosed, bool fullScreen)
        {
            Debug.Log("[ads] splash");
            onClosed?.Invoke();
        }

        public static void TrackCustomEvent(string eventName, string data)
        {
            Debug.Log("[analytics] " + eventName + " " + data);
        }

        public static void OnGameStarted(string level)
        {
            Debug.Log("[analytics] level started " + level);
        }

        public static void OnGameFailed(string level, string reason)
        {
            Debug.Log("[analytics] level failed " + level + " " + reason);
        }

        public static void OnGameFinished(string level)
        {
            Debug.Log("[analytics] level finished " + level);
        }
    }
}

namespace SwwGZS.Mob.Internal.Ads
{
    public class ConfigResponse
    {
    }

    public static class AdsServerConfig
    {
        /// <summary>
        /// Yields once, then calls back with an empty response.
        /// </summary>
        public static IEnumerator CheckServerConfig(Action<ConfigResponse> onResponse)
        {
            yield return null;
            onResponse(new ConfigResponse());
        }
    }
}
