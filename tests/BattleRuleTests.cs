/*
 * Checks the battle rules by building each scene in process on the stub engine and stepping frames
 * by hand. Each test starts from InProcess.Clear. World then sets the static singletons
 * GameManager, MyPlayerTuoLuo and AdsManager, puts the player's top at x 1000, calls
 * Program.BuildEnemyPos and runs one frame. Tests add soldiers, towers or weapons, advance with
 * Engine.Frame or InProcess.Frames, and assert on the counts, positions and targets that result.
 * The static singletons are shared, so the class sits in the "in-process" collection, whose tests
 * xUnit runs one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The battle rules, each in a small world: the level, a top in battle far from the arena, and
/// EnemyPos with 20 slots on a ring, as the player builds them.
/// </summary>
[Collection("in-process")]
public class BattleRuleTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so InProcess.Clear runs before every one of them.
    /// </summary>
    public BattleRuleTests()
    {
        InProcess.Clear();
    }

    /// <summary>
    /// The singletons are assigned before Program.BuildEnemyPos runs, and one Engine.Frame runs
    /// before EnemyPos.Instance is returned, so every test starts from a world that has already
    /// stepped once.
    /// </summary>
    static EnemyPos World(int level)
    {
        GameManager.Instance = InProcess.Asleep<GameManager>();
        GameManager.Instance.game_level = level;
        MyPlayerTuoLuo.Instance = InProcess.Asleep<MyPlayerTuoLuo>();
        MyPlayerTuoLuo.Instance.isBattle = true;
        MyPlayerTuoLuo.Instance.player = new GameObject("PlayerTuoLuo");
        MyPlayerTuoLuo.Instance.player.transform.position = new Vector3(1000, 0, 0);
        AdsManager.Instance = InProcess.Asleep<AdsManager>();
        Program.BuildEnemyPos();
        Engine.Frame();
        return EnemyPos.Instance;
    }

    static GameObject At(Vector3 position)
    {
        GameObject go = new GameObject("soldier");
        go.transform.position = position;
        return go;
    }

    // Up to level 3 towers stand only on level_smallPos, never two on one slot; total soldiers
    // count type 4 four times.
    [Theory]
    [InlineData(3, 12, true)]
    [InlineData(16, 42, false)]
    public void TowersStandOnSlots(int level, int total, bool smallSlotsOnly)
    {
        EnemyPos enemyPos = World(level);
        HashSet<int> used = new HashSet<int>();
        // Placement is random, so ten rounds give it several draws; used gathers every slot a
        // tower took across all of them.
        for (int round = 0; round < 10; round++)
        {
            enemyPos.OnCreteEnemyBoss();
            Assert.Equal(total, enemyPos.enemy_total_number);
            Assert.Equal(DataManager.cfg_LevelBase[level].Tower_Number, enemyPos.random_obj.Count);
            Assert.Equal(enemyPos.pos.Count, enemyPos.pos.Distinct().Count());
            foreach (GameObject tower in enemyPos.random_obj)
            {
                // A tower stands 1.3 below its slot: a slot at (2, 1.3, 0) matches a tower at (2,
                // 0, 0). Vector3 == allows 1e-5, so float error in the sum still matches.
                int slot = enemyPos.List_pos.FindIndex(s => s.transform.position + new Vector3(0, -1.3f, 0) == tower.transform.position);
                Assert.True(slot >= 0, "tower off its slot");
                used.Add(slot);
            }
        }
        // For level 16 the expected result is false, so at least one tower must have taken a slot
        // outside level_smallPos.
        Assert.Equal(smallSlotsOnly, used.IsSubsetOf(enemyPos.level_smallPos));
    }

    [Fact]
    public void TowerSpawnsSoldiersByShares()
    {
        EnemyPos enemyPos = World(16);
        EnemyTa tower = new GameObject("Ta").AddComponent<EnemyTa>();
        InProcess.Frames(600);
        Assert.Equal(0, tower.enemy_Number);
        // Counts the listed soldiers by _EnemyBase.ID from 1 to 5, so every entry must carry a
        // SingleEnemy; the expected 5, 2, 2, 1, 0 sums to 10.
        int[] byType = Enumerable.Range(1, 5).Select(type => enemyPos.enemy_list.Count(g => g.GetComponent<SingleEnemy>()._EnemyBase.ID == type)).ToArray();
        Assert.Equal(new[] { 5, 2, 2, 1, 0 }, byType);
    }

    [Theory]
    [InlineData("fenliebing", 4)]
    [InlineData("xiao_fenliebing", 0)]
    public void SplitterLeavesFourSmallOnes(string prefab, int children)
    {
        EnemyPos enemyPos = World(16);
        // Starting from 10 makes the change visible: removing the big soldier leaves 9 and 1 gold
        // in both rows.
        enemyPos.enemy_total_number = 10;
        GameObject soldier = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/" + prefab));
        SingleEnemy enemy = soldier.AddComponent<SingleEnemy>();
        enemy._EnemyBase = DataManager.cfg_EnemyBase[4];
        enemy.blood = 100;
        Engine.Frame();
        // Destroy waits for the end of a frame, so the second Engine.Frame is what removes the
        // soldier.
        Object.Destroy(soldier);
        Engine.Frame();
        Assert.Equal(children, enemyPos.enemy_list.Count(g => g && g.name == "xiao_fenliebing(Clone)"));
        Assert.Equal(children, enemyPos.enemy_list.Count);
        Assert.Equal((9, 1), (enemyPos.enemy_total_number, enemyPos.reward_gold));
    }

    [Fact]
    public void WeaponTargetsTheNearestLiveSoldier()
    {
        EnemyPos enemyPos = World(1);
        GameObject gone = At(new Vector3(3, 0, 0));
        GameObject six = At(new Vector3(6, 0, 0));
        // Their distances from the origin are 3, 7 and 6. The one at 3 is destroyed before the
        // weapon exists, so the one at 6 must win.
        enemyPos.enemy_list.AddRange(new[] { gone, At(new Vector3(0, 0, 7)), six });
        Object.Destroy(gone);
        Engine.Frame();
        PlayerWuQi weapon = Object.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/shouqiang")).AddComponent<PlayerWuQi>();
        weapon.wuqiId = 1;
        Engine.Frame();
        Assert.Same(six, weapon.Target);
    }
    [Fact]
    public void WithNoSoldierInReachTheWeaponTurnsTheWayOfTheDrag()
    {
        World(1);
        InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
        PlayerWuQi weapon = Object.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/shouqiang")).AddComponent<PlayerWuQi>();
        weapon.wuqiId = 1;
        weapon.transform.position = new Vector3(1000, 0, 0);
        Engine.Frame();
        // The top and the weapon both sit at x 1000. A drag toward +z must turn the weapon's
        // forward to within 0.01 of (0, 0, 1) within 100 frames.
        input.Direction = new Vector3(0, 0, 10);
        InProcess.Frames(100);
        Assert.True(Vector3.Distance(Vector3.forward, weapon.transform.forward) < 0.01f);
    }

    // A coin's one-shot takes the flame's place, and the flame's looping source goes with it.
    [Fact]
    public void AOneShotOverTheFlameLeavesNoLoopPlaying()
    {
        GameManager manager = InProcess.Asleep<GameManager>();
        manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
        manager.audioSource.Play();
        AudioSourceManager audio = new AudioSourceManager(manager);
        audio.OnPlayClip(ResPath.clip_penhuoqiang, 80, true);
        audio.OnPlayClip(ResPath.clip_gold_get, 80, false);
        InProcess.Frames(50);
        audio.OnPlayClip(ResPath.clip_penhuoqiang, 80, true);
        audio.OnDeleteClip();
        Engine.Frame();
        // FindGameObjectsWithTag returns only objects active in the hierarchy. An object with no
        // AudioSource gives null, which is not equal to true.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), g => g.GetComponent<AudioSource>()?.loop == true);
    }

    // The leaper warns for a second, then leaps 8 forward and 1 up, and gravity brings it down.
    [Fact]
    public void LeaperWarnsThenLeaps()
    {
        World(21);
        MyPlayerTuoLuo.Instance.player.transform.position = Vector3.zero;
        GameObject soldier = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/tiaotiaobing"));
        soldier.transform.position = new Vector3(5, 0, 0);
        SingleEnemy enemy = soldier.AddComponent<SingleEnemy>();
        enemy._EnemyBase = DataManager.cfg_EnemyBase[5];
        enemy.blood = 100;
        InProcess.Frames(2);
        Assert.True(enemy.isTiaoTiao);
        Vector3 launch = soldier.transform.position;
        InProcess.Frames(110);
        Assert.False(enemy.isTiaoTiao);
        // Landed 8 past the launch point, back on the ground, then walking back toward the top.
        Assert.Equal(0, soldier.transform.position.y, 3);
        // If the launch point is at x 5, this accepts x from -3 to -2.
        Assert.InRange(soldier.transform.position.x, launch.x - 8, launch.x - 7);
    }
}
