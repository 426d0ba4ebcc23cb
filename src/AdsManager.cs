/*
 * Wraps the SwwGZS.Mob ad and analytics SDK behind one scene-persistent component. Awake starts
 * SDK init, and the init callback shows a splash ad only when the ads service is on. A rewarded
 * video runs in two steps: GameShowReward stores a Messenger event name, and the completion
 * callback broadcasts that name on success, so game code gets its reward through its Messenger
 * listener. The other methods check availability before showing interstitial, banner and splash
 * ads, or before sending custom and level start, fail and finish events.
 */
using SwwGZS.Mob;
using SwwGZS.Mob.Internal.Ads;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake with no duplicate check, so the most recently woken AdsManager is the one
    /// reached through Instance.
    /// </summary>
    public static AdsManager Instance;
    /// <summary>
    /// Holds the event name from GameShowReward until OnRewardedVideoComplete reads it; a second
    /// request before the ad finishes overwrites it, so only the latest name is broadcast.
    /// </summary>
    private string event_reward;
    private void Awake()
    {
        Instance = this;
        SwwGZSMob.Init(OnFancyMobInitialized);
        DontDestroyOnLoad(gameObject);
    }

    public void GameShowReward(string event_str)
    {
        event_reward = event_str;
        UI_ShowRewardedVideo();
    }

    private void OnPlayerAds()
    {
   
    }

    public void UI_ShowRewardedVideo()
    {

        // Only placement 0 is used; when no ad is ready the player gets a tip through MainPanel
        // and nothing is queued, so the reward only comes from a later call.
        if (SwwGZSMob.IsRewardedVdieoAdAvailable(0))
        {
            SwwGZSMob.ShowRewardedVideoAd(0, OnRewardedVideoComplete);
        }
        else
        {
            MainPanel.Instace.OnSendTipBoxUI("广告加载中...");
        }
    }

    public void UI_ShowIntersitial()
    {
        if (SwwGZSMob.IsInterstitialAdAvailable())
        {
            SwwGZSMob.ShowInterstitialAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    /// <summary>
    /// Full-screen video has no path of its own and goes through the interstitial check and show.
    /// </summary>
    public void UI_ShowFullscreenVideo()
    {
        UI_ShowIntersitial();
    }

    public void UI_ShowBanner()
    {
        if (SwwGZSMob.IsBannerAdAvailable())
        {
            SwwGZSMob.ShowBannerAd(true, null, null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    public void UI_HideBanner()
    {
        // Hiding is also gated on availability, so the hide call is skipped when the SDK reports
        // no banner.
        if (SwwGZSMob.IsBannerAdAvailable())
        {
            SwwGZSMob.HideBannerAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_ShowSplash()
    {
        if (SwwGZSMob.IsSplashAdAvailable())
        {
            SwwGZSMob.ShowSplashAd(null, true);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_SendTestEvent()
    {
        if (SwwGZSMob.IsAnalyticsEnabled())
        {
            SwwGZSMob.TrackCustomEvent("test_event", null);
        }
        else
        {
            Debug.Log("统计不可用");
        }
    }
    public void Game_SendTestEvent(string test_event)
    {
        if (SwwGZSMob.IsAnalyticsEnabled())
        {
            Debug.Log("<color=red>统计事件========0=============</color>" + test_event);
            SwwGZSMob.TrackCustomEvent(test_event, null);
        }
        else
        {
            Debug.Log("统计不可用=======");
        }
    }
    public void Game_SendTestEvent(string test_event,string ent)
    {
        if (SwwGZSMob.IsAnalyticsEnabled())
        {
            Debug.Log("<color=red>统计事件=========1============</color>" + test_event);
            SwwGZSMob.TrackCustomEvent(test_event, ent);
        }
        else
        {
            Debug.Log("统计不可用=======");
        }
    }
    /// <summary>
    /// The SDK callback; success false gives no reward, and event_reward keeps its value until the
    /// next GameShowReward.
    /// </summary>
    private void OnRewardedVideoComplete(bool success)
    {
     

        Debug.Log("[激励]广告完成，领取奖励结果: " + success+ "   event_reward=" + event_reward);

        if (success)
        {
            // The broadcast needs the event name to have an entry in eventTable, so a reward whose
            // listener was never added or was removed is dropped, with only the log above.
            if (Messenger.eventTable.ContainsKey(event_reward))
            {
                Messenger.Broadcast(event_reward);
            }


            OnPlayerAds();
        }
    }
    void CheckServerConfig()
    {
        StartCoroutine(AdsServerConfig.CheckServerConfig(OnServerConfigResponse));
    }
    void OnServerConfigResponse(ConfigResponse response)
    {
        if (response != null)
        {
            string strRes = JsonUtility.ToJson(response);
        }
    }
    void OnFancyMobInitialized()
    {

        // With the ads service off, init ends here and no splash is requested.
        if (!SwwGZSMob.IsAdsServiceEnabled())
        {
            Debug.LogWarning("广告服务未开启");
            return;
        }


        UI_ShowSplash();
    }
    public void OnDeleteEvents(string _event, Callback _callback)
    {
        // Removal is attempted only when the event has an entry in eventTable.
        if (Messenger.eventTable.ContainsKey(_event))
        {
            Messenger.RemoveListener(_event, _callback);
        }
    }
    /// <summary>
    /// //开始
    /// </summary>
    /// <param name="level"></param>
    public void OnStar(int level)
    {
        // The level is sent as its decimal string, e.g. level 3 becomes "3".
        SwwGZSMob.OnGameStarted(level.ToString());
    }
    /// <summary>
    /// //失败
    /// </summary>
    /// <param name="level"></param>
    public void OnFailed(int level)
    {
        // The second argument is always an empty string.
        SwwGZSMob.OnGameFailed(level.ToString(), "");
    }
    /// <summary>
    /// //结束
    /// </summary>
    /// <param name="level"></param>
    public void OnFinish(int level)
    {
        SwwGZSMob.OnGameFinished(level.ToString());
    }
}
