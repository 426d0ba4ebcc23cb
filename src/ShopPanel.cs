/*
 * Shop screen with two virtual lists: guns, bought 300 rounds at a time for a price tied to the
 * current level, and tuoluo entries, bought with gold or unlocked by owning a range of other
 * entries. The renderers map list indexes to config IDs and rebind click handlers whenever a cell
 * is reused. Selecting a tuoluo goes through OnSelectTuoLuo, which updates the preview, may equip
 * the entry at once, and rewires the shared buy button. Ownership, round counts and the chosen
 * entry are all kept in PlayerPrefs.
 */
using FairyGUI;
using UnityEngine;

public class ShopPanel : BasePanel
{
    private Controller c_tab;
    private Controller c_tbuy;//选中购买界面
    private GList tuoluo_list;
    /// <summary>
    /// Holds a config ID, not a list index; OnShown reloads it from the saved selection.
    /// </summary>
    public int select_TLID;//在陀螺列表界面选中的下标
    private GGroup buy_tuoluo;  //只有选中没有解锁的才可以购买
    private GList wuqi_list;

    private GGraph _model = null;
    private GoWrapper _goWrapper;
    

    public ShopPanel(string packageName, UIPanelType uiPanelTypeype,UIManager uiManager) : base(packageName, uiPanelTypeype, uiManager)
    {

    }
    protected override void OnInitPannel()
    {
        _goWrapper = new GoWrapper();
        // Preview graph inside the buy_item button; setShowModel places 3D models into it through
        // _goWrapper.
        _model = contentPane.GetChild("buy_item").asButton.GetChild("model").asGraph;
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            ToOtherPanel(UIPanelType.MainPanel,true);
        });
        buy_tuoluo=contentPane.GetChild("buy_tuoluo").asGroup;
        c_tbuy = contentPane.GetController("c_tbuy");
        c_tab = contentPane.GetController("c_tab");
        tuoluo_list = contentPane.GetChild("tuoluo_list").asCom.GetChild("tuoluo_list").asList;
        tuoluo_list.SetVirtual();
        tuoluo_list.itemRenderer = TuoLuoItemRenderer;
        // Item counts come from the config tables, so DataManager.OnInitData must already have
        // run.
        tuoluo_list.numItems = DataManager.cfg_TuoLuoBase.Count;

        contentPane.GetChild("btn_close_buy").onClick.Add(() =>
        {
            buy_tuoluo.visible = false;
        });
        wuqi_list = contentPane.GetChild("wuqi_list").asList;
        wuqi_list.SetVirtual();
        wuqi_list.itemRenderer = WuQiItemRenderer;
        wuqi_list.numItems = DataManager.cfg_BulletBase.Count;
    }

    private void WuQiItemRenderer(int index, GObject item)
    {
        GComponent item2 = item.asCom;
        // Index 0 maps to ID 1, so BulletBase IDs must run from 1 to Count with no gaps, or this
        // lookup throws.
        BulletBase _bulletBase = DataManager.cfg_BulletBase[index + 1];
        item2.GetChild("wq_name").asLoader.url = ResPath.Res_Common + _bulletBase.NameIcon;
        item2.GetChild("wq_icon").asLoader.url = ResPath.Res_Common + _bulletBase.Icon;

        // Unlock 0 means the gun is always available with unlimited rounds; otherwise it opens
        // once the current level reaches Unlock.
        if (_bulletBase.Unlock == 0)
        {
            item2.GetController("c1").selectedIndex = 0;
            item2.GetChild("wx_lock").asLoader.url = ResPath.Res_Common + "wuxian";
            item2.GetChild("wq_icon").asLoader.color = Color.white;
            item2.GetChild("txt_number").text = "∞";
        }
        else
        {
            if (GameManager.Instance.game_level >= _bulletBase.Unlock)
            {
                item2.GetChild("txt_number").text = (PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + _bulletBase.ID)).ToString();
                item2.GetChild("wq_icon").asLoader.color = Color.white;
                item2.GetController("c1").selectedIndex = 1;

                item2.GetChild("buy300").asLoader.url = ResPath.Res_Common + "buy300";
                GButton btn_buy = item2.GetChild("btn_buy").asButton;
                // The price of 300 rounds is the current level's Enymy_Gold times 300, so 5 gives
                // 1500; the current level must exist in cfg_LevelBase.
                int _gold = DataManager.cfg_LevelBase[GameManager.Instance.game_level].Enymy_Gold*300;
                btn_buy.title = _gold.ToString();
                // Set, not Add, replaces the previous handler, so a reused virtual cell does not
                // keep another gun's purchase.
                btn_buy.onClick.Set(() =>
                {
                    // OnChangeTotalGold(0) only reads the balance; the deduction happens only
                    // after this check passes.
                    if (DataManager.OnChangeTotalGold(0) >= _gold)
                    {
                        GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_buyBullet, 80f, false);
                        DataManager.OnChangeTotalGold(-_gold);
                        int _Idnumber = PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + _bulletBase.ID);
                        _Idnumber = _Idnumber + 300;
                        PlayerPrefs.SetInt(DataCounts.Data_Bullet_id_Number + _bulletBase.ID, _Idnumber);
                        // Buying also switches the player to this gun and redraws the list so the
                        // new count shows.
                        MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnChangeWuQi(_bulletBase.ID);
                        wuqi_list.RefreshVirtualList();
                        AdsManager.Instance.Game_SendTestEvent(UMevt.buy_wuqi_ + _bulletBase.ID, "wuqi");
                    }
                    else
                    {
                        Debug.Log("购买子弹金币不够");
                        OnSendTipBoxUI("金币不足");
                    }
                });
            }
            else
            {
                item2.GetChild("txt_number").text = "0";
                item2.GetChild("wq_icon").asLoader.color = Color.black;
                item2.GetController("c1").selectedIndex = 0;
                item2.GetChild("wx_lock").asLoader.url = ResPath.Res_Common + "lock" + _bulletBase.Unlock;
            }
        }
    }

    private void TuoLuoItemRenderer(int index, GObject item)
    {
        // The list's item resource must be bound to ShopItem, or this cast throws.
        ShopItem item2 = (ShopItem)item;

        int _tuoluoId = 0;

        // Indexes 0 to 5 show IDs 100 to 600; later indexes show 1, 2 and so on, so index 6 is ID
        // 1 and index 9 is ID 4. The table must hold exactly these keys for the list length it was
        // given.
        if (index<6)
        {
            _tuoluoId = (index + 1) * 100;
        }
        else
        {
            _tuoluoId = index-5;
        }

        TuoLuoBase _tuoLuoBase = DataManager.cfg_TuoLuoBase[_tuoluoId];

        item2.setButtonInfo(_tuoluoId, select_TLID);

        item2.onClick.Set(() =>
        {
            // IDs below 100 use buy page 1; IDs of 100 and above use page 0.
            c_tbuy.selectedIndex = _tuoluoId < 100 ? 1 : 0;
            Debug.Log(PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + _tuoluoId) + "  <color=red>选中陀螺 == </color>" + _tuoluoId);
            OnSelectTuoLuo(_tuoLuoBase, false);
        });
    }
    public void setShowModel(TuoLuoBase _tuoLuoBase)
    {
        // Only IDs of 100 and above get a 3D preview. Any old model is destroyed first, so a new
        // one is always built from Prefabs/TuoLuo/gyro_ plus the Icon field.
        if (_tuoLuoBase.ID >= 100)
        {
            if (_goWrapper.wrapTarget)
            {
                Object.Destroy(_goWrapper.wrapTarget);
                _goWrapper.wrapTarget = null;
            }
            if (_goWrapper.wrapTarget == null)
            {
                GameObject enemy = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/TuoLuo/gyro_" + _tuoLuoBase.Icon));
                // Placed 500 units forward, scaled 120 times and tilted so the prefab fits the UI
                // graph.
                enemy.transform.localPosition = new Vector3(0f, 0, 500);
                enemy.transform.localScale = Vector3.one * 120;
                enemy.transform.localEulerAngles = new Vector3(-120, 0, 0);
                _goWrapper.wrapTarget = enemy;
                _model.SetNativeObject(_goWrapper);
            }
        }
    }
    private void OnSelectTuoLuo(TuoLuoBase _tuoBase, bool is100_600)
    {
        select_TLID = _tuoBase.ID;
        GButton item = contentPane.GetChild("buy_item").asButton;
        item.GetChild("number").text = select_TLID + "";
        contentPane.GetChild("txt_add").text = (_tuoBase.IncomeAdd * 100) + "%";
        contentPane.GetChild("txt_gold").text = _tuoBase.Gold;
        //已经解锁之后点击直接使用这个陀螺
        if (PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + select_TLID) == 1)
        {
            // An owned entry is equipped at once and saved as the selection, and the method
            // returns without opening the buy group.
            item.GetChild("n5").visible = false;
            item.GetChild("title").visible = false;
            item.GetChild("icon").position = new Vector3(11, 0, 0);
            item.GetChild("icon").asLoader.color = Color.white;
            Debug.Log("解锁后直接 使用当前陀螺===" + select_TLID);
            MyPlayerTuoLuo.Instance.select_tuoluoid = select_TLID;
            MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnChangeTuoLuo(select_TLID);
            PlayerPrefs.SetInt(DataCounts.Data_Select_TuoLuoId, select_TLID);
            tuoluo_list.RefreshVirtualList();
            return;
        }
        item.GetChild("n5").visible = false;
        item.GetChild("title").visible = false;
        item.GetChild("icon").position = new Vector3(11, 0, 0);
        item.GetChild("icon").asLoader.color = Color.black;
        item.GetChild("icon").asLoader.alpha = 0.8f;
        if (!is100_600)
        {
            buy_tuoluo.visible = true;//如果没有解锁陀螺显示购买
        }
        // IDs below 100 are bought with gold, with the Gold field read as a plain integer. IDs of
        // 100 and above are not sold, and their Gold field holds a range instead.
        if (select_TLID<100)
        {
            item.icon = ResPath.Res_Common + _tuoBase.Icon;
            item.title = _tuoBase.Gold;
            item.GetController("c_tuoluo").selectedIndex = 1;
        }
        else
        {
            setShowModel(_tuoBase);
            // For these IDs, Gold holds "first,last", and the lock text shows that range.
            string[] t_gold = _tuoBase.Gold.Split(',');
            contentPane.GetChild("txt_lock").text = string.Format("收集 {0}-{1} 号陀螺后解锁", t_gold[0], t_gold[1]);

            item.GetController("c_tuoluo").selectedIndex = 0;
            item.GetChild("TL_type").asLoader.url = ResPath.Res_Common + _tuoBase.Name;
            if (PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + select_TLID) == 0)
            {
                string[] a = _tuoBase.Gold.Split(',');
                int _finishNumber = 0;
                // The entry unlocks when every ID from first to last is owned: for "1,5",
                // _totalNumber is 5 and keys 1 to 5 must all be 1. The flag is saved here, but the
                // entry is equipped only when btn_buy is pressed.
                int _totalNumber = int.Parse(a[1]) - int.Parse(a[0]) + 1;
                for (int i = int.Parse(a[0]); i <= int.Parse(a[1]); i++)
                {
                    if (PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + i) == 1)
                    {
                        _finishNumber++;
                    }
                }
                if (_finishNumber == _totalNumber)
                {
                    //解锁成功
                    contentPane.GetChild("txt_lock").text = "已成功解锁" + _tuoBase.Name;
                    PlayerPrefs.SetInt(DataCounts.Data_tuoluo_id + _tuoBase.ID, 1);
                }
            }
        }
        // This shared button is rebound on every selection. It reads select_TLID at click time but
        // uses the _tuoBase captured here. For a locked ID of 100 or above, a click only closes
        // the buy group.
        contentPane.GetChild("btn_buy").onClick.Set(() =>
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + select_TLID) == 1)
            {
                Debug.Log("使用当前陀螺===" + select_TLID);
                MyPlayerTuoLuo.Instance.select_tuoluoid = select_TLID;
                MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnChangeTuoLuo(select_TLID);
                PlayerPrefs.SetInt(DataCounts.Data_Select_TuoLuoId, select_TLID);
            }
            else
            {
                if (select_TLID < 100)
                {
                    if (DataManager.OnChangeTotalGold(0) >= int.Parse(_tuoBase.Gold))
                    {
                        GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_buyTuoLuo, 80f, false);
                        // Deducting gold, equipping the entry and marking it owned all happen
                        // after the balance check.
                        DataManager.OnChangeTotalGold(-int.Parse(_tuoBase.Gold));
                        MyPlayerTuoLuo.Instance.select_tuoluoid = select_TLID;
                        MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnChangeTuoLuo(select_TLID);
                        PlayerPrefs.SetInt(DataCounts.Data_tuoluo_id + select_TLID, 1);
                        tuoluo_list.RefreshVirtualList();
                        AdsManager.Instance.Game_SendTestEvent(UMevt.buy_tuoluo_ + select_TLID, "tuoluo");
                    }
                    else
                    {
                        OnSendTipBoxUI("金币不足");
                    }
                }
            }
            buy_tuoluo.visible = false;
        });
        tuoluo_list.RefreshVirtualList();
    }
    protected override void OnShown()
    {
        // Opens on the tab that MainPanel chose and restores the saved selection before the lists
        // redraw, so highlights and counts match the save.
        c_tab.selectedIndex = MainPanel.Instace.shop_type;
        AdsManager.Instance.Game_SendTestEvent(UMevt.Open_shop_number, "shop");
        select_TLID = PlayerPrefs.GetInt(DataCounts.Data_Select_TuoLuoId);
        OnScaleShow();
        tuoluo_list.RefreshVirtualList();
        wuqi_list.RefreshVirtualList();
        AdsManager.Instance.UI_ShowBanner();
    }
    protected override void OnHide()
    {
        // Hides the banner that OnShown displayed.
        AdsManager.Instance.UI_HideBanner();
    }

}
