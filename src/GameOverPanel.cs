/*
 * Shows the end-of-battle result. OnShown reads success_failed and the reward_gold left by the
 * battle, switches between the win and loss layouts, lists the bonus percentages and computes the
 * total; ShowType then shows what the next level unlocks, or a random tip. btn_get pays the total
 * once, and btn_ads pays it three times after a rewarded ad. Both end in OnBack, which advances
 * the level on a win and returns to the main UI, player and camera.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class GameOverPanel : BasePanel
{
    GTextField txt_defen;
    GTextField txt_jiacheng;
    GTextField txt_xijin;
    GTextField txt_total;
    GButton btn_ads;

    Controller c_type;
    GButton i_tuo;
    /// <summary>
    /// Computed in OnShown and paid out by OnGetReward, either once or three times.
    /// </summary>
    int _total_gold = 0;
    public GameOverPanel(string packageName, UIPanelType uiPanelTypeype, UIManager uiManager) : base(packageName, uiPanelTypeype, uiManager)
    {

    }

    protected override void OnInitPannel()
    {
        i_tuo = contentPane.GetChild("i_tuo").asButton;
        c_type = contentPane.GetController("c_type");
        contentPane.GetChild("btn_get").onClick.Add(() =>
        {
            OnGetReward(1);
            OnBack();
            // openAds_time is reset after the fullscreen video, so another one needs it to exceed
            // 120 again.
            if (GameManager.Instance.openAds_time > 120)
            {
                AdsManager.Instance.UI_ShowFullscreenVideo();
                GameManager.Instance.openAds_time = 0;
            }
        });
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            AdsManager.Instance.GameShowReward(AdsEvents.Ads_gameover_Reward3);
        });
        txt_defen = contentPane.GetChild("txt_defen").asTextField;
        txt_jiacheng = contentPane.GetChild("txt_jiacheng").asTextField;
        txt_xijin = contentPane.GetChild("txt_xijin").asTextField;
        txt_total = contentPane.GetChild("txt_total").asTextField;
        // Removed in OnBack; each battle builds a new panel, whose init registers it again.
        Messenger.AddListener(AdsEvents.Ads_gameover_Reward3, OnAdsFinish);
    }
    void OnAdsFinish()
    {
        OnGetReward(3);
        OnBack();
    }
    protected override void OnShown()
    {
        float sb_gold = 0;
        if (GameManager.Instance.success_failed == 1)
        {
            AdsManager.Instance.OnFinish(GameManager.Instance.game_level);
            contentPane.GetChild("success").visible = true;
            contentPane.GetChild("failed").visible = false;
            contentPane.GetChild("txt_sb").visible = false;
            contentPane.GetChild("txt_sbn").visible = false;
            sb_gold = 0;
        }
        else
        {
            contentPane.GetChild("success").visible = false;
            contentPane.GetChild("failed").visible = true;
            contentPane.GetChild("txt_sb").visible = true;
            contentPane.GetChild("txt_sbn").visible = true;
            // A loss takes 50% off through sb_gold and shows it in txt_sbn; a win hides those
            // labels and adds nothing.
            sb_gold = -0.5f;
        }
        OnScaleShow();
        txt_defen.text = EnemyPos.Instance.reward_gold.ToString();
        float jc = DataManager.cfg_TuoLuoBase[MyPlayerTuoLuo.Instance.select_tuoluoid].IncomeAdd;
        txt_jiacheng.text = (jc * 100) + "%";
        float xj = GameManager.Instance.super_leng > 0 ? 0.5f : 0;
        txt_xijin.text = (xj * 100) + "%";
        contentPane.GetChild("txt_sbn").text = (sb_gold * 100) + "%";
        // The bonuses add into one multiplier and the product is truncated to int. Example:
        // reward_gold 1000, IncomeAdd 0.2, super_leng above 0 (xj 0.5) and a loss (sb_gold -0.5)
        // give 1000 × (1 + 0.2 + 0.5 − 0.5) = 1200.
        _total_gold = (int)(EnemyPos.Instance.reward_gold * (1 + jc + xj + sb_gold));
        txt_total.text = _total_gold.ToString();
        ShowType();
        GameObject[] gold = GameObject.FindGameObjectsWithTag("Gold");
        foreach (var item in gold)
        {
            GameObject.Destroy(item);
        }

    }

    void ShowType()
    {
        // Looks up the row for the next level, game_level + 1, and only on a win; the check
        // against Count relies on rows keyed from 1 to Count. A loss, or a level past the last
        // row, selects page 2 with a tip.
        int _newid = GameManager.Instance.game_level + 1;
        if (_newid <= DataManager.cfg_EnemyUnlock.Count && GameManager.Instance.success_failed == 1)
        {
            EnemyUnlock _enemyUnlock = DataManager.cfg_EnemyUnlock[_newid];
            if (_enemyUnlock.BType == -1)
            {
                c_type.selectedIndex = 1;
                // For BType -1, LockRate holds a bullet id, cast to int to index cfg_BulletBase.
                // The save writes 200 for that bullet, replacing any count it had.
                contentPane.GetChild("q_icon").asLoader.url = ResPath.Res_Common + DataManager.cfg_BulletBase[(int)_enemyUnlock.LockRate].Icon;
                contentPane.GetChild("txt_qiang").text = "已解锁" + DataManager.cfg_BulletBase[(int)_enemyUnlock.LockRate].Name + "\n奖励200发子弹";
                PlayerPrefs.SetInt(DataCounts.Data_Bullet_id_Number + (int)_enemyUnlock.LockRate, 200);
                GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_unlock, 80, false);
            }
            else
            {
                float _sb = 1;
                c_type.selectedIndex = 0;
                i_tuo.title = DataManager.cfg_EnemyBase[_enemyUnlock.BType].Name + "\n" + (_enemyUnlock.LockRate * 100) + "%";

                Color _cc;
                ColorUtility.TryParseHtmlString("#" + DataManager.cfg_EnemyBase[_enemyUnlock.BType].Color, out _cc);
                i_tuo.GetChild("n0").asImage.color = _cc;
                // The fill runs from 1 down to 1 − LockRate over one second. With LockRate 0.3,
                // the title reads 30% and the fill ends at 0.7; the unlock sound plays only when
                // LockRate is at least 1.
                GTween.To(_sb, 1 - _enemyUnlock.LockRate, 1f).OnUpdate((tweenr) =>
                {
                    i_tuo.GetChild("n1").asImage.fillAmount = tweenr.value.x;
                }).OnComplete(() =>
                {
                    if (_enemyUnlock.LockRate >= 1)
                    {
                        GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_unlock, 80, false);
                    }
                });
            }
        }
        else
        {
            c_type.selectedIndex = 2;
            // The int overload of Random.Range excludes its upper bound, so the index stays within
            // Tips_List.
            contentPane.GetChild("txt_tishi").text = DataTips.Tips_List[Random.Range(0, DataTips.Tips_List.Length)];
        }
    }
    void OnGetReward(int _number)
    {
        DataManager.OnChangeTotalGold(_total_gold * _number);
    }
    void OnBack()
    {
        // The level only advances and is saved on a win; a loss returns to the main UI at the same
        // level.
        if (GameManager.Instance.success_failed == 1)
        {
            GameManager.Instance.game_level++;
            PlayerPrefs.SetInt(DataCounts.Data_Game_Level, GameManager.Instance.game_level);
        }
        _uiManager.MainUIManager();
        MyPlayerTuoLuo.Instance.OnCreatePlayer();
        CameraState.Instance.OnMainCamera();
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_gameover_Reward3, OnAdsFinish);
        AdsManager.Instance.UI_HideBanner();
    }
}
