/*
 * Runs the main menu. It shows saved gold, level and attack, sells attack upgrades for gold or, at
 * every fifth row, for a rewarded ad, opens the shop, toggles audio and offers one pre-battle
 * boost chosen by level. Progress lives in PlayerPrefs counters that OnBattleUpgrade and
 * OnSkillState read back to set GameManager values and button states. Ad completion events reach
 * the same handlers as the free first use; these listeners are registered in OnInitPannel and
 * removed in OnHide. Each frame, OnEnterGame watches the mouse to start the game.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using FairyGUI;
using UnityEngine;


public class MainPanel : BasePanel
{
    /// <summary>
    /// Set by the constructor, so it points to the most recently constructed MainPanel.
    /// </summary>
    public static MainPanel Instace;
    GButton btn_gold;
    GButton btn_gj;
    GButton btn_audio;
    /// <summary>
    /// True while the current press counts toward the hold timer in OnEnterGame, meaning no panel
    /// mask was open at the last check.
    /// </summary>
    bool isCahangAn;
    float _clickTime;
    /// <summary>
    /// Blocks OnEnterGame from calling GameUIManager again until the button is released.
    /// </summary>
    bool isEnterGame;
    GTextField txt_attack;
    GButton btn_upgrade;
    GButton btn_ads;
    /// <summary>
    /// Set to 0 by btn_shop and to 1 by btn_gj or btn_pt, always before ToOtherPanel, so the value
    /// is in place when ShopPanel opens.
    /// </summary>
    public int shop_type = 0;
    GComponent com_skill;
    Controller c_skill;
    GImage i_super;
    GButton btn_xijin;
    GButton btn_speed;
    GButton btn_attack;
    GImage i_attack;
    GImage i_speed;
    public MainPanel(string packageName, UIPanelType uiPanelTypeype, UIManager uiManager) : base(packageName, uiPanelTypeype, uiManager)
    {
        Instace = this;
    }

    protected override void OnInitPannel()
    {
        com_skill = contentPane.GetChild("com_skill").asCom;
        c_skill = com_skill.GetController("c_skill");
        i_super = com_skill.GetChild("gold").asImage;
        btn_xijin = com_skill.GetChild("btn_xijin").asButton;
        i_speed = com_skill.GetChild("speedmax").asImage;
        btn_speed = com_skill.GetChild("btn_speed").asButton;
        i_attack = com_skill.GetChild("attack").asImage;
        btn_attack = com_skill.GetChild("btn_attack").asButton;
        btn_audio = contentPane.GetChild("btn_audio").asButton;
        btn_upgrade = contentPane.GetChild("btn_upgrade").asButton;
        btn_ads = contentPane.GetChild("btn_ads").asButton;
        txt_attack = contentPane.GetChild("txt_attack").asTextField;
        btn_gold = contentPane.GetChild("btn_gold").asButton;
        btn_gj = contentPane.GetChild("btn_gj").asButton;
        contentPane.GetChild("btn_shop").onClick.Add(() =>
        {
            shop_type = 0;
            ToOtherPanel(UIPanelType.ShopPanel, false, true);
        });
        btn_gj.onClick.Add(() =>
        {
            shop_type = 1;
            ToOtherPanel(UIPanelType.ShopPanel, false, true);
        });

        contentPane.GetChild("btn_pt").onClick.Add(() =>
        {
            shop_type = 1;
            ToOtherPanel(UIPanelType.ShopPanel, false, true);
        });
        contentPane.GetChild("btn_start").onClick.Add(() => 
        {
        });
        Messenger.AddListener(DataEvents.Evt_refresh_gold, OnRefreshData);
        btn_upgrade.onClick.Add(() =>
        {
            int _gold_number = PlayerPrefs.GetInt(DataCounts.Player_Up_gold_number);
            // The cost is that of the next level shown on the button: the row after the combined
            // count of gold and ad upgrades in cfg_AttackUp.
            int _chengben = DataManager.cfg_AttackUp[_gold_number + PlayerPrefs.GetInt(DataCounts.Player_Up_ads_number) + 1].Gold;
            // OnChangeTotalGold(0) serves as a read of the current total. The count is saved
            // before the cost is taken, and OnRefreshData then redraws gold, attack and the next
            // price.
            if (DataManager.OnChangeTotalGold(0) >= _chengben)
            {
                GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_upgrade, 80, false);
                PlayerPrefs.SetInt(DataCounts.Player_Up_gold_number, _gold_number + 1);
                DataManager.OnChangeTotalGold(-_chengben);
                OnSendTipBoxUI("升级成功");
                AdsManager.Instance.Game_SendTestEvent(UMevt.player_up_number, "up");
                OnRefreshData();
            }
            else
                OnSendTipBoxUI("金币不足");
        });
        Messenger.AddListener(AdsEvents.Ads_up_ads, OnAdsUpFinish);
        btn_ads.onClick.Add(() =>
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_upgrade, 80, false);
            AdsManager.Instance.GameShowReward(AdsEvents.Ads_up_ads);
        });
        btn_audio.onChanged.Add(() =>
        {
            Debug.Log("btn_audio= " + btn_audio.selected);
            // A selected button means sound off, saved as 0; a saved 1 means sound on.
            PlayerPrefs.SetInt(DataCounts.Data_audio_state, btn_audio.selected ? 0 : 1);
            OnChengAudioVitate();
        });
        Messenger.AddListener(AdsEvents.Ads_super_gold, OnSuperGold);
        Messenger.AddListener(AdsEvents.Ads_attack_max, OnAttackMax);
        Messenger.AddListener(AdsEvents.Ads_speed_max, OnSpeedMax);
        btn_xijin.onClick.Add(() =>
        {
            // The first use of each boost is free. Once its saved count is above 0, the button
            // requests a rewarded ad instead, and the matching Ads event calls the same handler.
            if (PlayerPrefs.GetInt(DataCounts.Data_xijin_number) == 0)
            {
                OnSuperGold();
            }
            else
            {
                AdsManager.Instance.GameShowReward(AdsEvents.Ads_super_gold);
            }
        });
        btn_attack.onClick.Add(() =>
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_attack_number) == 0)
            {
                OnAttackMax();
            }
            else
            {
                AdsManager.Instance.GameShowReward(AdsEvents.Ads_attack_max);
            }
        });
        btn_speed.onClick.Add(() =>
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_speed_number) == 0)
            {
                OnSpeedMax();
            }
            else
            {
                AdsManager.Instance.GameShowReward(AdsEvents.Ads_speed_max);
            }
        });
    }
    void OnAttackMax()
    {
        i_attack.visible = true;
        // c_skill moves to page 3, the same page OnSkillState picks for level 1 or below.
        c_skill.selectedIndex = 3;
        GameManager.Instance.attack_max = 3000;
        int _number = PlayerPrefs.GetInt(DataCounts.Data_attack_number);
        PlayerPrefs.SetInt(DataCounts.Data_attack_number, _number + 1);
        // attack_max is now above 0, so OnBattleUpgrade recomputes play_attack with the 250AA
        // bonus included.
        OnBattleUpgrade();
    }
    void OnSpeedMax()
    {
        i_speed.visible = true;
        c_skill.selectedIndex = 3;
        GameManager.Instance.speed_max = 3;
        int _number = PlayerPrefs.GetInt(DataCounts.Data_speed_number);
        PlayerPrefs.SetInt(DataCounts.Data_speed_number, _number + 1);
    }
    void OnSuperGold()
    {
        i_super.visible = true;
        c_skill.selectedIndex = 3;
        MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnShowCitie(true);
        GameManager.Instance.super_leng = 3000;
        int _number = PlayerPrefs.GetInt(DataCounts.Data_xijin_number);
        PlayerPrefs.SetInt(DataCounts.Data_xijin_number, _number + 1);
    }
    void OnAdsUpFinish()
    {
        AdsManager.Instance.Game_SendTestEvent(UMevt.player_up_number, "up");
        int _number = PlayerPrefs.GetInt(DataCounts.Player_Up_ads_number);
        PlayerPrefs.SetInt(DataCounts.Player_Up_ads_number, _number + 1);
        OnRefreshData();
    }
    void OnChengAudioVitate()
    {
        // PlayerPrefs.GetInt returns 0 for an unset key, so with no saved state the audio stays
        // stopped and the button shows as selected.
        if (PlayerPrefs.GetInt(DataCounts.Data_audio_state) == 1)
        {
            btn_audio.selected = false;
            GameManager.Instance.audioSourceManager.PlayAudio();
        }
        else
        {
            btn_audio.selected = true;
            GameManager.Instance.audioSourceManager.StopAudio();
        }
    }
    protected override void OnShown()
    {
        isCahangAn = false;
        _clickTime = 0;
        isEnterGame = false;
        OnRefreshData();
        OnSkillState();
        OnChengAudioVitate();
    }
    public void OnRefreshData()
    {
        btn_gold.title = MathChange.OnChangeGlodNumber(DataManager.OnChangeTotalGold(0).ToString());

        contentPane.GetChild("txt_level").text = "" + GameManager.Instance.game_level;
        OnSetHightFire();
        OnBattleUpgrade();
        // OnBattleUpgrade runs now and again 0.1 seconds later through a GTween delayed call.
        GTween.DelayedCall(0.1f).OnComplete(()=> 
        {
            OnBattleUpgrade();
        });
    }
    void OnSetHightFire()
    {
        int _number = 0;
        int _wuqiid = 1;
        // Scans bullet ids from 5 down to 1 and keeps the highest one with a saved count above 0.
        // Example: counts of 0 for ids 5 and 4 and 200 for id 3 give id 3, with 200 shown on
        // btn_gj. With no positive count, id 1 stays selected and btn_gj is hidden.
        for (int i = 5; i >= 1; i--)
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + i) > 0)
            {
                _wuqiid = i;
                _number = PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + i);
                break;
            }
        }
        GameManager.Instance.select_wuqi_id = _wuqiid;
        if (_wuqiid > 1)
        {
            btn_gj.icon = ResPath.Res_Common + DataManager.cfg_BulletBase[_wuqiid].Icon;
            btn_gj.title = _number.ToString();
            btn_gj.visible = true;
        }
        else
        {
            btn_gj.visible = false;
        }
    }
    protected override void OnUpdate()
    {
        // Key L raises and saves the level and refreshes the menu; key G adds 900 gold.
        if (Input.GetKeyDown(KeyCode.L))
        {
            GameManager.Instance.game_level++;
            PlayerPrefs.SetInt(DataCounts.Data_Game_Level, GameManager.Instance.game_level);
            OnRefreshData();
            OnSkillState();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            DataManager.OnChangeTotalGold(900);
        }
        OnEnterGame();
    }
    void OnEnterGame()
    {
        // Starts the game on a press outside the UI, or after holding any press on the menu, its
        // UI too, for 0.25 seconds; a press over a mask (the shop open) does not count.
        // isEnterGame stops repeated calls until release.
        if(Input.GetMouseButton(0)&& !isEnterGame)
        {
            if (!isCahangAn && !Stage.isTouchOnUI)
            {
                isEnterGame = true;
                GameManager.Instance.currentUiManager.GameUIManager();
            }
            // The hold timer only grows on frames with no panel mask open. It keeps its value
            // through masked frames and is reset only on release.
            isCahangAn = _uiManager.PanelMasks.Count == 0;
            if (isCahangAn)
            {
                _clickTime += Time.deltaTime;
                if (_clickTime >= 0.25f)
                {
                    isEnterGame = true;
                    GameManager.Instance.currentUiManager.GameUIManager();
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isCahangAn = false;
            _clickTime = 0;
            isEnterGame = false;
        }
    }
    void OnBattleUpgrade()
    {
        // The null check skips the work when OnRefreshData runs before OnInitPannel has found
        // btn_upgrade.
        if (btn_upgrade != null)
        {

            // Combined count of gold and ad upgrades is the row in cfg_AttackUp; at the last row no
            // further upgrade is offered.
            int _gold_number = PlayerPrefs.GetInt(DataCounts.Player_Up_ads_number) + PlayerPrefs.GetInt(DataCounts.Player_Up_gold_number);

            txt_attack.text = "攻击力：    " + DataManager.cfg_AttackUp[_gold_number].Attack;
            if (GameManager.Instance.attack_max > 0)
            {
                // play_attack is half of the row's Attack value, plus the full 250AA amount while
                // attack_max is above 0.
                GameManager.Instance.play_attack = MathChange.GetChangeNumber("250AA") + MathChange.GetChangeNumber(DataManager.cfg_AttackUp[_gold_number].Attack) / 2;
            }
            else
            {
                GameManager.Instance.play_attack = MathChange.GetChangeNumber(DataManager.cfg_AttackUp[_gold_number].Attack) / 2;
            }
            Debug.Log("<color=red>攻击力====</color>" + GameManager.Instance.play_attack);
            if (!DataManager.cfg_AttackUp.ContainsKey(_gold_number + 1))
            {
                btn_ads.visible = false;
                btn_upgrade.visible = false;
            }
            else if ((_gold_number + 1) % 5 == 0)
            {
                btn_ads.visible = true;
                btn_upgrade.visible = false;
            }
            else
            {
                btn_upgrade.visible = true;
                btn_ads.visible = false;
                btn_upgrade.title = MathChange.OnChangeGlodNumber(DataManager.cfg_AttackUp[_gold_number + 1].Gold.ToString());
                btn_upgrade.GetChild("red").visible = DataManager.cfg_AttackUp[_gold_number + 1].Gold <= DataManager.OnChangeTotalGold(0);
            }
        }
    }
    /// <summary>
    /// 设置隐藏技能状态
    /// </summary>
    void OnSkillState()
    {
        i_super.visible = false;
        i_speed.visible = false;
        i_attack.visible = false;
        if (GameManager.Instance.game_level > 1)
        {
            // Levels above 1 rotate the boosts: level 2 gives page 0 (btn_xijin), level 3 gives
            // page 1 (speed), level 4 gives page 2 (attack), and level 5 gives page 0 again.
            c_skill.selectedIndex = (GameManager.Instance.game_level + 1) % 3;
        }
        else
        {
            c_skill.selectedIndex = 3;
        }
        if (c_skill.selectedIndex == 0)
        {
            // Page 0 switches btn_xijin's icon between gold_free and gold_ad depending on whether
            // the boost has been used.
            if (PlayerPrefs.GetInt(DataCounts.Data_xijin_number) == 0)
            {
                btn_xijin.icon = ResPath.Res_Common + "gold_free";
            }
            else
            {
                btn_xijin.icon = ResPath.Res_Common + "gold_ad";
            }
        }
        if (c_skill.selectedIndex == 1)
        {
            // An unused speed boost gets a second line of text, with the title placed at x 46.
            // After use, the single line sits at x 92 and the ads badge appears. Page 2 does the
            // same for attack.
            if (PlayerPrefs.GetInt(DataCounts.Data_speed_number) == 0)
            {
                btn_speed.title = "[size=50]攻速max[/size]" + "\n[size=35](天下武功唯快不破)[/size]";
                btn_speed.GetChild("title").position = new Vector3(46, 2, 0);
                btn_speed.GetChild("ads").visible = false;
            }
            else
            {
                btn_speed.title = "[size=50]攻速max[/size]";
                btn_speed.GetChild("title").position = new Vector3(92, 2, 0);
                btn_speed.GetChild("ads").visible = true;
            }
        }
        if (c_skill.selectedIndex == 2)
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_attack_number) == 0)
            {
                btn_attack.title = "[size=50]攻击力max[/size]" + "\n[size=35](一击秒杀敌人)[/size]";
                btn_attack.GetChild("title").position = new Vector3(46, 2, 0);
                btn_attack.GetChild("ads").visible = false;
            }
            else
            {
                btn_attack.title = "[size=50]攻击力max[/size]";
                btn_attack.GetChild("title").position = new Vector3(92, 2, 0);
                btn_attack.GetChild("ads").visible = true;
            }
        }
    }
    protected override void OnHide()
    {
        // Removes the listeners registered in OnInitPannel. The new Callback wrappers match the
        // originals because delegates compare by target and method.
        AdsManager.Instance.OnDeleteEvents(DataEvents.Evt_refresh_gold, new Callback(OnRefreshData));
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_up_ads, new Callback(OnAdsUpFinish));
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_super_gold, new Callback(OnSuperGold));
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_speed_max, OnSpeedMax);
        AdsManager.Instance.OnDeleteEvents(AdsEvents.Ads_attack_max, OnAttackMax);
        isCahangAn = false;
        _clickTime = 0;
        isEnterGame = false;
    }
}
