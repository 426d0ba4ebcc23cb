/*
 * Plays shop scripts for tops and ammunition. They cover buying with gold, equipping, the
 * short-gold tip, collection tops that unlock when a range of tops is owned, weapons locked below
 * their level, and closing the shop. Tops is the nested list path, and items are clicked by index.
 */
using Xunit;

/// <summary>
/// Jobs 6 and 7: tops and ammunition in the shop.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// The clicks below show that indexes 0 and 1 are the collection tops 100 and 200, and indexes
    /// 6, 7 and 8 are tops 1, 2 and 3.
    /// </summary>
    const string Tops = "tuoluo_list/tuoluo_list/";

    [Fact]
    public void TopsAreBoughtWithGoldAndEquippedAndBackLeavesNoMask()
    {
        // With 600 gold, top 2 is bought for 500, leaving 100. Top 3 then cannot be afforded, and
        // top 1 is clicked just before back.
        PlayerRun run = PlayerRun.Start("wait 1; click btn_shop; show; click " + Tops + "7; show; click btn_buy; show; click " + Tops + "8; click btn_buy; show; "
            + "click " + Tops + "6; click btn_back; show", "{\"Data_Total_Gold\":\"600\"}");
        Assert.Contains("[mask]\n[ShopPanel]\n  c_tab page 0\n", run.Shown(0));
        Assert.Contains("[ads] banner shown", run.After("click btn_shop"));
        Assert.Contains("txt_gold text=500\n", run.Shown(1));
        Assert.Contains("[sound] play buyTuoLuo", run.After("click btn_buy"));
        Assert.Contains("陀螺名字==gyro_tl2", run.After("click btn_buy"));
        Assert.Contains("btn_gold title=100\n", run.Shown(2));
        Assert.Contains(Tops + "7/select\n", run.Shown(2));
        Assert.Contains("title text=金币不足", run.Shown(3));
        Assert.Contains("陀螺名字==gyro_tl1", run.After("click " + Tops + "6"));
        Assert.DoesNotContain("[mask]", run.Shown(4));
        Assert.DoesNotContain("[ShopPanel]", run.Shown(4));
        Assert.Contains("[ads] banner hidden", run.After("click btn_back"));
        Assert.Equal(1, run.Pref("Data_tuoluo_id2").GetInt32());
        // The failed buy leaves top 3 unowned, and the click on top 1 re-equips it.
        Assert.Equal(0, run.Pref("Data_tuoluo_id3").GetInt32());
        Assert.Equal(1, run.Pref("Data_Select_TuoLuoId").GetInt32());
    }

    [Fact]
    public void CollectionTopUnlocksOnlyWhenItsRangeIsOwned()
    {
        // Tops 2 to 5, plus top 1 owned from the first run, cover 1 to 5. Collection top 100
        // therefore unlocks when clicked, while 200 still needs tops 6 to 10.
        PlayerRun run = PlayerRun.Start("wait 1; click btn_shop; click " + Tops + "1; show; click " + Tops + "0; show",
            "{\"Data_tuoluo_id2\":1,\"Data_tuoluo_id3\":1,\"Data_tuoluo_id4\":1,\"Data_tuoluo_id5\":1}");
        Assert.Contains("txt_lock text=收集 6-10 号陀螺后解锁\n", run.Shown(0));
        Assert.Contains("txt_lock text=已成功解锁tl_type1\n", run.Shown(1));
        Assert.Equal(1, run.Pref("Data_tuoluo_id100").GetInt32());
        // Only the clicked collection is unlocked and saved, so 200 stays 0.
        Assert.Equal(0, run.Pref("Data_tuoluo_id200").GetInt32());
    }

    [Fact]
    public void AmmunitionIsLockedBelowItsLevelAndBoughtByThreeHundred()
    {
        // At level 3 with 4000 gold, weapon 2 costs 3900 for 300 rounds. The second buy has only
        // 100 gold left and fails.
        PlayerRun run = PlayerRun.Start("wait 1; click btn_pt; show; click wuqi_list/1/btn_buy; show; click wuqi_list/1/btn_buy; click btn_back; show",
            "{\"Data_Game_Level\":3,\"Data_Total_Gold\":\"4000\"}");
        string shop = run.Shown(0);
        Assert.Contains("c_tab page 1\n", shop);
        Assert.Contains("wuqi_list/0/txt_number text=∞\n", shop);
        Assert.Contains("wuqi_list/1/btn_buy title=3900\n", shop);
        // Row 2, weapon 3, is still locked at level 3.
        Assert.Contains("wuqi_list/2/wx_lock url=ui://Res_Common/lock9\n", shop);
        Assert.Contains("wuqi_list/1/txt_number text=300\n", run.Shown(1));
        Assert.Contains("btn_gold title=100\n", run.Shown(1));
        Assert.Contains("武器名字==</color>2", run.After("click wuqi_list/1/btn_buy"));
        // The second argument selects the later of the two buy clicks.
        Assert.Contains("金币不足", run.After("click wuqi_list/1/btn_buy", 1));
        // Buying also equips weapon 2, which the weapon button shows with its 300 rounds.
        Assert.Contains("btn_gj title=300 icon=ui://Res_Common/wq_icon2\n", run.Shown(2));
        Assert.Equal(300, run.Pref("Data_Bullet_id_Number2").GetInt32());
    }
}
