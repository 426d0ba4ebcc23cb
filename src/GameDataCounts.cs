/*
 * Holds the shared string constants: PlayerPrefs key names, tip texts, Messenger event names, and
 * analytics and ad event names. Each is a plain static string, so callers must use the same field
 * rather than retype the text, or they will read a different key.
 */
using UnityEngine;

/// <summary>
/// Data_tuoluo_id and Data_Bullet_id_Number act as prefixes: DataManager and ShopPanel append an
/// entry ID to make one key per entry, so ID 3 gives the prefix followed by 3.
/// </summary>
public class DataCounts
{
    public static string Data_Total_Gold = "Data_Total_Gold";
    public static string Data_Game_Level = "Data_Game_Level";
    public static string Player_Up_ads_number = "Player_Up_ads_number";
    public static string Player_Up_gold_number = "Player_Up_gold_number";

    public static string Data_player_offline_time = "Data_player_offline_time";
    public static string Data_shouyi_money = "Data_shouyi_money";
    public static string Data_audio_state = "Data_audio_state";
    public static string Data_vitate_state = "Data_vitate_state";
    public static string Data_tuoluo_id = "Data_tuoluo_id";
    public static string Data_Select_TuoLuoId = "Data_Select_TuoLuoId";
    public static string Data_Bullet_id_Number = "Data_Bullet_id_Number";
    public static string Data_OpenAds_time = "Data_OpenAds_time";
    public static string Data_xijin_number = "Data_xijin_number";
    public static string Data_attack_number = "Data_attack_number";
    public static string Data_speed_number = "Data_speed_number";
}
public class DataTips
{
    public static string[] Tips_List = { "升级更高级的枪，破坏力更强", "敌人会越来越强大，记得升级攻击力", "闯关越多，解锁的枪越多", "要记得去商店购买子弹", "不同的敌人有不同的能力，要小心哦", "越高级的陀螺金币加成越高" };
}
/// <summary>
/// Names used with Messenger; DataManager broadcasts Evt_refresh_gold only after a nonzero gold
/// change.
/// </summary>
public class DataEvents
{
    public static string Evt_refresh_enemynumber = "Evt_refresh_enemynumber";
    public static string Evt_Player_Die = "Evt_Player_Die";
    public static string Evt_refresh_gold = "Evt_refresh_gold";
    public static string Evt_Ta_Boom = "Evt_Ta_Boom";
}

/// <summary>
/// ShopPanel appends the bought ID to buy_wuqi_ and buy_tuoluo_ before sending them through
/// AdsManager.Game_SendTestEvent.
/// </summary>
public class UMevt
{
    public static string Open_shop_number = "Open_shop_number";
    public static string player_up_number = "player_up_number";
    public static string game_rebirth_number = "game_rebirth_number";
    public static string buy_wuqi_ = "buy_wuqi_";
    public static string buy_tuoluo_ = "buy_tuoluo_";
}

public class AdsEvents
{
    public static string Ads_gameover_Reward3 = "Ads_gameover_Reward3";
    public static string Ads_Rebirth = "Ads_Rebirth";
    public static string Ads_up_ads = "Ads_up_ads";
    public static string Ads_super_gold = "Ads_super_gold";
    public static string Ads_speed_max = "Ads_speed_max";
    public static string Ads_attack_max = "Ads_attack_max";
}
