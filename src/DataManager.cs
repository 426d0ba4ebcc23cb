/*
 * Loads the game's JSON config tables from Resources into static dictionaries keyed by level or
 * ID, and seeds PlayerPrefs with default save values for any key that does not exist yet.
 * OnInitData must run before anything reads the cfg_ tables. It fills the tables first, creating
 * per-entry keys as it goes, and then writes the global defaults. The gold total is kept in
 * PlayerPrefs as a decimal string so it can go beyond int range. OnChangeTotalGold reads that
 * total, adds to it, rewrites it and broadcasts a refresh event when the amount changes.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using MoreMountains.NiceVibrations;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public class DataManager
{
    /// <summary>
    /// Config tables filled by OnJsonInit; nothing clears them, so a second OnInitData call would
    /// add duplicate keys and Dictionary.Add would throw.
    /// </summary>
    public static Dictionary<int, AttackUP> cfg_AttackUp = new Dictionary<int, AttackUP>();
    public static Dictionary<int, BulletBase> cfg_BulletBase = new Dictionary<int, BulletBase>();
    public static Dictionary<int, EnemyBase> cfg_EnemyBase = new Dictionary<int, EnemyBase>();
    public static Dictionary<int, LevelBase> cfg_LevelBase = new Dictionary<int, LevelBase>();
    public static Dictionary<int, TuoLuoBase> cfg_TuoLuoBase = new Dictionary<int, TuoLuoBase>();
    public static Dictionary<int, EnemyUnlock> cfg_EnemyUnlock = new Dictionary<int, EnemyUnlock>();//解锁敌人表

    public static void OnInitData()
    {
        OnJsonInit();
        CountBaseData();
    }
    public static void OnVibrate()
    {
        // Vibrates only when the stored switch is exactly 1; CountBaseData sets it to 1 on a fresh
        // save.
        if (PlayerPrefs.GetInt(DataCounts.Data_vitate_state) == 1)//震动开关
        {
            MMVibrationManager.Vibrate();
        }
    }
    public static void CountBaseData()
    {

        // Each key is written only when absent, so an existing save is never overwritten. The gold
        // total is stored as a string because OnChangeTotalGold parses it as a BigInteger.
        if (!PlayerPrefs.HasKey(DataCounts.Data_Total_Gold))//金币数量
        {
            PlayerPrefs.SetString(DataCounts.Data_Total_Gold, "0");
        }
        if (!PlayerPrefs.HasKey(DataCounts.Data_Game_Level))//可以作为波数
        {
            PlayerPrefs.SetInt(DataCounts.Data_Game_Level, 1);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Player_Up_gold_number))
        {
            PlayerPrefs.SetInt(DataCounts.Player_Up_gold_number, 1);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Player_Up_ads_number))
        {
            PlayerPrefs.SetInt(DataCounts.Player_Up_ads_number, 0);
        }

        if (!PlayerPrefs.HasKey(DataCounts.Data_xijin_number))//经验池数量
        {
            PlayerPrefs.SetInt(DataCounts.Data_xijin_number, 0);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Data_attack_number))//点击次数-升级攻击
        {
            PlayerPrefs.SetInt(DataCounts.Data_attack_number, 0);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Data_speed_number))//点击次数-提速
        {
            PlayerPrefs.SetInt(DataCounts.Data_speed_number, 0);
        }

        if (!PlayerPrefs.HasKey(DataCounts.Data_Select_TuoLuoId))//选中陀螺id储游戏开始时候读取当前选中陀螺属性
        {
            PlayerPrefs.SetInt(DataCounts.Data_Select_TuoLuoId, 1);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Data_audio_state))//游戏音乐开关
        {
            PlayerPrefs.SetInt(DataCounts.Data_audio_state, 1);
        }
        if (!PlayerPrefs.HasKey(DataCounts.Data_vitate_state))//震动开关
        {
            PlayerPrefs.SetInt(DataCounts.Data_vitate_state, 1);
        }
    }
    public static BigInteger OnChangeTotalGold(int _gold)//相加变动
    {
        // Passing 0 returns the current total without firing the refresh event, which is how
        // ShopPanel reads the balance. Negative amounts are subtracted as given and nothing here
        // stops the total going below zero, so callers compare first. Example: stored "1500" with
        // _gold -300 gives 1200, saved back as "1200".
        BigInteger _totalGold = BigInteger.Parse(PlayerPrefs.GetString(DataCounts.Data_Total_Gold)) + _gold;
        PlayerPrefs.SetString(DataCounts.Data_Total_Gold, _totalGold.ToString());
        // Broadcasts only when some listener has registered the event and the amount is nonzero.
        if (Messenger.eventTable.ContainsKey(DataEvents.Evt_refresh_gold) && _gold != 0)
        {
            Messenger.Broadcast(DataEvents.Evt_refresh_gold);
        }
        return _totalGold;
    }
    private static void OnJsonInit()
    {
        TextAsset asset;

        // Every file is deserialized through the same DataJsonRoot type, reading only the list
        // that matches that file; a repeated Level or ID within a file makes Dictionary.Add throw.
        asset = Resources.Load(ResPath.enemyUnlockPath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).EnemyUnlock)
            {
                cfg_EnemyUnlock.Add(m.Level, m);
            }
        }
        asset = Resources.Load(ResPath.attackUpPath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).AttackUP)
            {
                cfg_AttackUp.Add(m.Level, m);
            }
        }
        asset = Resources.Load(ResPath.bulletBasePath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).BulletBase)
            {
                cfg_BulletBase.Add(m.ID, m);
            }
        }
        asset = Resources.Load(ResPath.enemyBasePath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).EnemyBase)
            {
                cfg_EnemyBase.Add(m.ID, m);
                // Creates the per-ID count key (prefix followed by the entry ID) at 0 only when it
                // is missing, so saved counts survive a restart.
                if (!PlayerPrefs.HasKey(DataCounts.Data_Bullet_id_Number +m.ID))
                {
                    PlayerPrefs.SetInt(DataCounts.Data_Bullet_id_Number + m.ID, 0);
                }
            }
        }
        asset = Resources.Load(ResPath.levelBasePath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).LevelBase)
            {
                cfg_LevelBase.Add(m.Level, m);
            }
        }
        asset = Resources.Load(ResPath.tuoluoBasePath, typeof(TextAsset)) as TextAsset;
        if (asset.text != null)
        {
            foreach (var m in JsonConvert.DeserializeObject<DataJsonRoot>(asset.text).TuoLuoBase)
            {
                cfg_TuoLuoBase.Add(m.ID, m);
                if (!PlayerPrefs.HasKey(DataCounts.Data_tuoluo_id + m.ID))
                {
                    // On a fresh save only entry 1 starts owned (1) and every other entry starts
                    // locked (0). Example: IDs 1, 2 and 100 give keys ending in 1, 2 and 100, set
                    // to 1, 0 and 0.
                    if (m.ID==1)
                    {
                        PlayerPrefs.SetInt(DataCounts.Data_tuoluo_id + m.ID, 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(DataCounts.Data_tuoluo_id + m.ID, 0);
                    }
                }
            }
        }
    }
}
