/*
 * Runs the in-battle HUD. OnInitPannel caches the buttons and subscribes to the enemy-count and
 * player-death events, and OnHide removes those listeners. OnShown prepares each battle: it spawns
 * the boss, then snapshots the remaining-enemy count as the base for the kill percentage. Every
 * time a SingleEnemy is disabled it lowers EnemyPos.Instance.enemy_total_number and broadcasts the
 * refresh event, which lands in OnRefreshData. When that count reaches zero, OnRefreshData
 * converts the kill count into gold and moves to the game-over panel after a delay. PlayerWuQi
 * reaches the panel through the static Instace to refresh the ammo display after every shot.
 */
using FairyGUI;
using UnityEngine;

public class GameFirePanel : BasePanel
{
    /// <summary>
    /// Assigned in the constructor, so it points at the most recently constructed panel;
    /// PlayerWuQi.OnFireBullet calls OnQiang through it.
    /// </summary>
    public static GameFirePanel Instace;
    /// <summary>
    /// Read in OnShown only after OnCreteEnemyBoss, so it includes whatever that call adds; it is
    /// the denominator of the kill percentage.
    /// </summary>
    private int    total_enemy;
    private int    game_level;
    private GButton btn_at;
    private GButton btn_next;
    private GButton btn_qiang;

    public GameFirePanel(string packageName, UIPanelType uiPanelTypeype, UIManager uiManager) :
        base(packageName, uiPanelTypeype, uiManager)
    {
        Instace = this;
    }

    protected override void OnInitPannel()
    {
        btn_at   = contentPane.GetChild("btn_at").asButton;
        btn_next = contentPane.GetChild("btn_next").asButton;
        btn_qiang = contentPane.GetChild("btn_qiang").asButton;
        // Paired with the guarded removals in OnHide.
        Messenger.AddListener(DataEvents.Evt_refresh_enemynumber, OnRefreshData);
        Messenger.AddListener(DataEvents.Evt_Player_Die, OnDie);
    }

    private void OnDie()
    {
        ToOtherPanel(UIPanelType.GameFuHuoPanel, false,true);
    }

    private void OnRefreshData()
    {
        // Remaining-over-total gives the fraction still alive. For example, 5 left of 20 gives (1
        // - 0.25) * 100 = 75.
        contentPane.GetChild("bar").asProgress.value =
            (1f - EnemyPos.Instance.enemy_total_number * 1f / total_enemy * 1f) * 100;
        contentPane.GetChild("txt_bai").text =
            ((int) ((1f - EnemyPos.Instance.enemy_total_number * 1f / total_enemy * 1f) * 100f)).ToString() + "%";
        contentPane.GetChild("btn_gold").asButton.title =
            (DataManager.cfg_LevelBase[game_level].Enymy_Gold * EnemyPos.Instance.reward_gold).ToString();
        if (EnemyPos.Instance.enemy_total_number <= 0)
        {
            // Broadcasts only when the event table has an entry for the bomb event.
            if (Messenger.eventTable.ContainsKey(DataEvents.Evt_Ta_Boom))
            {
                Messenger.Broadcast(DataEvents.Evt_Ta_Boom);//所有炸弹爆炸
            }
            
            // Turns reward_gold from a kill count into gold. The multiplication happens once, on
            // this path or in OnUpdate.
            EnemyPos.Instance.reward_gold = DataManager.cfg_LevelBase[game_level].Enymy_Gold *
                                                 EnemyPos.Instance.reward_gold;
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_gameover, 80, false);
            GameObject shengli_single = GameObject.Instantiate(Resources.Load<GameObject>("Effects/shengli_single"));
            shengli_single.transform.position = MyPlayerTuoLuo.Instance.player.transform.position;
            GameObject.Destroy(shengli_single, 3f);
            // The 4.5 s delay outlasts the 3 s victory effect, and the battle flags stay untouched
            // until it elapses.
            GTween.DelayedCall(4.5f).OnComplete(() =>
            {
                // Set to 1 on this win path; the death path goes to GameFuHuoPanel and does not
                // set it here.
                GameManager.Instance.success_failed = 1;
                MyPlayerTuoLuo.Instance.isBattle           = false;
                ToOtherPanel(UIPanelType.GameOverPanel, false,true);
            }); ;
        }
    }

    protected override void OnShown()
    {
        MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnShowCitie(GameManager.Instance.super_leng > 0);
        OnQiang(GameManager.Instance.select_wuqi_id);
        MyPlayerTuoLuo.Instance.isDie = false;
        game_level                     = GameManager.Instance.game_level;
        AdsManager.Instance.OnStar(game_level);
        EnemyPos.Instance.OnCreteEnemyBoss();
        CameraState.Instance.OnBattleCamera();
        // Must follow OnCreteEnemyBoss. Reading the count earlier would leave total_enemy out of
        // step with what later refreshes decrement.
        total_enemy                       = EnemyPos.Instance.enemy_total_number;
        contentPane.GetChild("bar").asProgress.value = 0;
        contentPane.GetChild("txt_bai").text         = "0%";
        contentPane.GetChild("btn_gold").asButton.title = "0";
        OnAtNext();
        AdsManager.Instance.UI_ShowBanner();
    }

    private void OnAtNext()
    {
        btn_at.title = game_level.ToString();
        btn_at.icon = "";
        btn_next.title = (game_level + 1).ToString();
        // When the next level's unlock entry has BType -1, its LockRate, cast to int, picks the
        // bullet whose icon is shown on the next-level button.
        if (game_level < DataManager.cfg_EnemyUnlock.Count && DataManager.cfg_EnemyUnlock[game_level + 1].BType == -1)
        {
            btn_next.icon = ResPath.Res_Common + DataManager.cfg_BulletBase[(int) DataManager.cfg_EnemyUnlock[game_level + 1].LockRate].Icon;
        }
        else
        {
            btn_next.icon = "";
        }
        
    }

    public void OnQiang(int wuqiId)
    {
        btn_qiang.icon = ResPath.Res_Common + DataManager.cfg_BulletBase[wuqiId].Icon;
        // Ids 0 and 1 show "∞". Higher ids show the count stored under Data_Bullet_id_Number plus
        // the id, the same key PlayerWuQi decrements.
        if (wuqiId > 1)
        {
            btn_qiang.title = PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + wuqiId).ToString();
        }
        else
        {
            btn_qiang.title = "∞";
        }
    }

    protected override void OnHide()
    {
        if (Messenger.eventTable.ContainsKey(DataEvents.Evt_refresh_enemynumber))
        {
            Messenger.RemoveListener(DataEvents.Evt_refresh_enemynumber, OnRefreshData);
        }

        if (Messenger.eventTable.ContainsKey(DataEvents.Evt_Player_Die))
        {
            Messenger.RemoveListener(DataEvents.Evt_Player_Die, OnDie);
        }
    }

    protected override void OnUpdate()
    {
        // Pressing O ends the battle at once. It applies the same gold multiplication as a win but
        // skips the effect and the delay, and does not set success_failed.
        if (Input.GetKeyDown(KeyCode.O))
        {
            EnemyPos.Instance.reward_gold = DataManager.cfg_LevelBase[game_level].Enymy_Gold *
                                                 EnemyPos.Instance.reward_gold;
            MyPlayerTuoLuo.Instance.isBattle = false;
            ToOtherPanel(UIPanelType.GameOverPanel, false,true);
        }
    }
}
