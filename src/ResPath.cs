/*
 * Central list of Resources paths and UI package URLs, each built by joining a folder prefix with
 * a file name, so a folder can be renamed in one place.
 */
using UnityEngine;

public class ResPath
{
    /// <summary>
    /// FairyGUI package URL prefix; ShopPanel appends icon and name fields from the config tables
    /// to form loader URLs.
    /// </summary>
    public static string Res_Common = "ui://Res_Common/";

    public static readonly string prefabsPath = "Prefabs/";
    public static readonly string audiosPath = "Music/";
    public static readonly string clip_shou_sandan = audiosPath + "shou_sandan";//开始游戏陀螺旋转
    public static readonly string clip_chuanxinjian = audiosPath + "chuanxinjian";//子弹射击
    public static readonly string clip_dapao = audiosPath + "dapao";
    public static readonly string clip_penhuoqiang = audiosPath + "penhuoqiang";
    public static readonly string clip_buyTuoLuo = audiosPath + "buyTuoLuo";
    /// <summary>
    /// clip_buyBullet and clip_upgrade both resolve to the same "Music/buy" clip.
    /// </summary>
    public static readonly string clip_buyBullet = audiosPath + "buy";
    public static readonly string clip_gameover = audiosPath + "gameover";
    public static readonly string clip_upgrade = audiosPath + "buy";//攻击增加
    public static readonly string clip_unlock = audiosPath + "unlock";
    public static readonly string clip_gold_get = audiosPath + "gold-get";//金币数值动画

    /// <summary>
    /// Paths have no extension, as Resources.Load expects; DataManager.OnJsonInit loads each one as
    /// a TextAsset.
    /// </summary>
    public static readonly string configsPath = "Configs/";
    public static readonly string attackUpPath = configsPath + "AttackUP";
    public static readonly string bulletBasePath = configsPath + "BulletBase";
    public static readonly string enemyBasePath = configsPath + "EnemyBase";
    public static readonly string levelBasePath = configsPath + "LevelBase";
    public static readonly string tuoluoBasePath = configsPath + "TuoLuoBase";
    public static readonly string enemyUnlockPath = configsPath + "EnemyUnlock";
}
