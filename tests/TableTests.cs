/*
 * Checks the loaded config tables and the first-run prefs in-process. It covers saved defaults,
 * gap-free key runs, enemy shares per level, weapon unlock rows, and whether every asset path the
 * tables name loads through Resources. AssertRun is the shared check: it sorts the keys and
 * compares them with an arithmetic run, so duplicates, gaps and extra keys all fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The data rules of DESIGN.md "Data", on the tables that the collection's fixture loaded.
/// </summary>
[Collection("in-process")]
public class TableTests
{
    /// <summary>
    /// Example: first 100, count 6 and step 100 expect exactly 100, 200, 300, 400, 500, 600 after
    /// sorting.
    /// </summary>
    static void AssertRun(IEnumerable<int> keys, int first, int count, int step = 1)
    {
        // count must be positive so that an empty table cannot pass as an empty run.
        Assert.True(count > 0);
        Assert.Equal(Enumerable.Range(0, count).Select(i => first + i * step), keys.OrderBy(k => k));
    }

    [Fact]
    public void FirstRunDefaultsAreSaved()
    {
        // Reads the prefs file on disk, so this checks what the first run actually wrote.
        JsonElement saved = JsonDocument.Parse(File.ReadAllText(InProcess.PrefsFile)).RootElement;
        // Gold is stored as the string "0", while the other defaults are integers.
        Assert.Equal("0", saved.GetProperty(DataCounts.Data_Total_Gold).GetString());
        foreach (string key in new[] { DataCounts.Data_Game_Level, DataCounts.Player_Up_gold_number, DataCounts.Data_tuoluo_id + 1,
            DataCounts.Data_Select_TuoLuoId, DataCounts.Data_audio_state, DataCounts.Data_vitate_state })
        {
            Assert.Equal(1, saved.GetProperty(key).GetInt32());
        }
        // Only top 1 is owned at first, and top 2 is saved as 0.
        Assert.Equal(0, saved.GetProperty(DataCounts.Data_tuoluo_id + 2).GetInt32());
    }

    [Fact]
    public void TableKeysRunWithoutGaps()
    {
        Assert.True(DataManager.cfg_AttackUp.Count >= 100);
        AssertRun(DataManager.cfg_AttackUp.Keys, 1, DataManager.cfg_AttackUp.Count);
        Assert.True(DataManager.cfg_LevelBase.Count >= 30);
        AssertRun(DataManager.cfg_LevelBase.Keys, 1, DataManager.cfg_LevelBase.Count);
        AssertRun(DataManager.cfg_BulletBase.Keys, 1, 5);
        AssertRun(DataManager.cfg_EnemyBase.Keys, 1, 5);
        AssertRun(DataManager.cfg_EnemyUnlock.Keys, 1, DataManager.cfg_EnemyUnlock.Count);
        // Ids from 100 upward are the six collection tops, one per hundred. The plain tops sit
        // below 100 and must run from 1.
        AssertRun(DataManager.cfg_TuoLuoBase.Keys.Where(id => id >= 100), 100, 6, 100);
        List<int> tops = DataManager.cfg_TuoLuoBase.Keys.Where(id => id < 100).ToList();
        AssertRun(tops, 1, tops.Count);
        // The collections' "first,last" ranges cover tops 1..K in turn.
        IEnumerable<int> collected = Enumerable.Range(1, 6).SelectMany(i =>
        {
            // A collection's Gold field holds its range as "first,last", so "6,10" yields tops 6
            // to 10.
            int[] range = DataManager.cfg_TuoLuoBase[i * 100].Gold.Split(',').Select(int.Parse).ToArray();
            return Enumerable.Range(range[0], range[1] - range[0] + 1);
        });
        // Together the ranges must cover every plain top exactly once, so no top is in two
        // collections or in none.
        AssertRun(collected, 1, tops.Count);
    }

    [Fact]
    public void EnemySharesAddUpToAtMostOne()
    {
        // The small tolerance above 1 absorbs float rounding in the summed shares.
        Assert.All(DataManager.cfg_LevelBase.Values, l => Assert.True(l.Enemy1 + l.Enemy2 + l.Enemy3 + l.Enemy4 + l.Enemy5 <= 1.0001f, "level " + l.Level));
    }

    [Fact]
    public void WeaponsUnlockAtTheirUnlockRow()
    {
        // Weapon 1 has unlock 0. Each of weapons 2 to 5 points at an EnemyUnlock row whose BType
        // is -1 and whose LockRate equals the weapon's id.
        Assert.Equal(0, DataManager.cfg_BulletBase[1].Unlock);
        for (int id = 2; id <= 5; id++)
        {
            EnemyUnlock row = DataManager.cfg_EnemyUnlock[DataManager.cfg_BulletBase[id].Unlock];
            Assert.Equal((-1, (float)id), (row.BType, row.LockRate));
        }
    }

    [Fact]
    public void EveryNamedAssetLoads()
    {
        List<string> prefabs = new List<string> { "GameManager", "Prefabs/Enemy/Ta", "Prefabs/Enemy/gold", "Prefabs/Enemy/warn",
            "Prefabs/Enemy/xiao_fenliebing", "Prefabs/citie", "Effects/dun", "Effects/Dead_light", "Effects/hit", "Effects/shengli_single" };
        prefabs.AddRange(DataManager.cfg_EnemyBase.Values.Select(e => "Prefabs/Enemy/" + e.Prefab));
        prefabs.AddRange(DataManager.cfg_BulletBase.Values.Select(b => "Prefabs/WuQi/" + b.Prefab));
        // Only weapons 1 to 4 are checked for a bullet prefab.
        prefabs.AddRange(DataManager.cfg_BulletBase.Values.Where(b => b.ID <= 4).Select(b => "Prefabs/WuQi/Bullets/" + b.Prefab));
        prefabs.AddRange(DataManager.cfg_TuoLuoBase.Values.Select(t => "Prefabs/Tuoluo/gyro_" + t.Icon));
        // Clip paths are gathered by reflection from every public static ResPath field whose name
        // starts with clip_, so a new clip constant is checked without editing this test.
        IEnumerable<string> clips = typeof(ResPath).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.Name.StartsWith("clip_")).Select(f => (string)f.GetValue(null));
        Assert.All(prefabs, p => Assert.NotNull(Resources.Load<GameObject>(p)));
        Assert.All(clips, c => Assert.NotNull(Resources.Load<AudioClip>(c)));
    }
}
