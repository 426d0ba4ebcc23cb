/*
 * Offers a revive when the player dies. A six-second countdown runs each frame, and btn_fuhuo
 * requests a rewarded ad whose Ads_Rebirth event calls OnFinishAds, which closes the panel and
 * clears the player's isDie flag. Running out of time or pressing btn_reset calls GameFiale, which
 * records a loss and opens GameOverPanel. OnShown subscribes to the ad event and OnHide
 * unsubscribes. isadsShow switches OnUpdate between counting down and waiting on an ad.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class GameFuHuoPanel : BasePanel
{
    GButton btn_fuhuo;
    GTextField txt_time;
    public float fuhuo_time;
    bool isadsShow;
    /// <summary>
    /// 打开时间
    /// </summary>
    float open_time;
    public GameFuHuoPanel(string packageName, UIPanelType uiPanelTypeype, UIManager uiManager) : base(packageName, uiPanelTypeype, uiManager)
    {
    }

    protected override void OnInitPannel()
    {
        txt_time = contentPane.GetChild("txt_time").asTextField;
        btn_fuhuo = contentPane.GetChild("btn_fuhuo").asButton;
        btn_fuhuo.onClick.Add(() =>
        {
            // Setting isadsShow before the ad request pauses the countdown in OnUpdate, and
            // open_time restarts so the 15-second wait is measured from this press.
            isadsShow = true;
            open_time = 0;
            AdsManager.Instance.GameShowReward(AdsEvents.Ads_Rebirth);
        });
        contentPane.GetChild("btn_reset").onClick.Add(() =>
        {
            GameFiale();

        });
    }
    void OnFinishAds()
    {
        Debug.Log("复活了 ");
        ToCloseSelfUI();
        isadsShow = false;
        fuhuo_time = 6;
        MyPlayerTuoLuo.Instance.isDie = false;
        MyPlayerTuoLuo.Instance.wudi_time = 5.1f ;
        AdsManager.Instance.Game_SendTestEvent(UMevt.game_rebirth_number, "fuhuo");
    }
    protected override void OnShown()
    {
        Messenger.AddListener(AdsEvents.Ads_Rebirth, OnFinishAds);
        isadsShow = false;
        fuhuo_time = 6;
    }
    protected override void OnUpdate()
    {
        if (!isadsShow)
        {
            fuhuo_time -= Time.deltaTime;
            // The cast truncates, so the label reads 5s on the first frame (6 minus one frame's
            // delta) and 0s during the last second before expiry.
            txt_time.text = ((int)fuhuo_time) + "s";
            if (fuhuo_time < 0)
            {
                isadsShow = true;
                GameFiale();
            }
        }
        else
        {
            open_time += Time.deltaTime;
            // If no reward event arrives within 15 seconds, the countdown resumes from where it
            // paused.
            if (open_time > 15f)
            {
                isadsShow = false;
            }
        }
    }
    void GameFiale()
    {
        // success_failed and reward_gold are set before ToOtherPanel because GameOverPanel.OnShown
        // reads both to pick the loss layout and compute the total.
        GameManager.Instance.success_failed = 0;
        ToCloseSelfUI();
        MyPlayerTuoLuo.Instance.isBattle = false;
        AdsManager.Instance.OnFailed(GameManager.Instance.game_level);
        EnemyPos.Instance.reward_gold = DataManager.cfg_LevelBase[GameManager.Instance.game_level].Enymy_Gold * EnemyPos.Instance.reward_gold;
        ToOtherPanel(UIPanelType.GameOverPanel, false, true);
    }
    protected override void OnHide()
    {
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_Rebirth, OnFinishAds);
    }
}
