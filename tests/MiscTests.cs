/*
 * Tests single components in-process: CreateYuan's ring and coil of cubes, the warn prefab's
 * pulsing alpha, RotateVector3, DataManager.OnVibrate and AdsManager's calls. InProcess advances
 * frames and captures output. InProcess.Clear runs in the constructor, which xUnit calls before
 * every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 11's pieces (ring of cubes, pulsing marker, spinning magnet, vibration) and AdsManager.
/// </summary>
[Collection("in-process")]
public class MiscTests
{
    public MiscTests()
    {
        InProcess.Clear();
    }

    /// <summary>
    /// Drops y so that only the distance across the ground plane counts.
    /// </summary>
    static float Flat(Vector3 v)
    {
        return new Vector3(v.x, 0, v.z).magnitude;
    }

    [Fact]
    public void RingCubesFaceTheGround()
    {
        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(2, 1, 5);
        // The ground is placed away from the origin, so the checks prove the ring is built around
        // the ground's own position.
        ground.AddComponent<CreateYuan>().CreateCubeAngle30();
        Assert.Equal(120, ground.transform.childCount);
        for (int i = 0; i < 120; i++)
        {
            Transform cube = ground.transform.GetChild(i);
            // lossyScale includes any parent scale, so the combined scale must come to (1.3, 3,
            // 1).
            Assert.True(Vector3.Distance(new Vector3(1.3f, 3, 1), cube.lossyScale) < 1e-4f);
            // Around the ground, at its height.
            Assert.Equal(1, cube.position.y, 4);
            Assert.Equal(24, Flat(cube.position - ground.transform.position), 3);
            Vector3 toGround = (ground.transform.position - cube.position).normalized;
            // Facing is tested by comparing each cube's forward with the unit vector toward the
            // ground's centre, within 1e-4.
            Assert.True(Vector3.Distance(toGround, cube.forward) < 1e-4f, "cube " + i + " looks away");
        }
    }

    [Fact]
    public void CoilGrowsOutward()
    {
        CreateYuan yuan = new GameObject("Ground").AddComponent<CreateYuan>();
        yuan.CreateMosquitoCoil();
        Assert.Equal(120, Cubes().Count);
        // A second call adds 120 more cubes instead of replacing the first ones.
        yuan.CreateMosquitoCoil();
        // The ground is at the origin here, so Flat of each position is that cube's distance from
        // the coil's centre.
        List<float> distances = Cubes().Select(c => Flat(c.transform.position)).ToList();
        Assert.Equal(240, distances.Count);
        for (int i = 1; i < distances.Count; i++)
        {
            Assert.True(distances[i] > distances[i - 1], "cube " + i + " is not further out");
        }
    }

    static List<GameObject> Cubes()
    {
        // The coil's cubes carry the default Untagged tag and the name Cube.
        return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "Cube").ToList();
    }

    [Fact]
    public void WarningAlphaPulses()
    {
        GameObject warn = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/warn"));
        // Forty frames give the 0.8 s noted below, so one in-process frame lasts 0.02 s.
        InProcess.Frames(40);
        // 0.8 s: |sin(4)|, where sin is negative.
        Assert.Equal(Math.Abs(Math.Sin(4)), warn.GetComponent<MeshRenderer>().material.color.a, 4);
    }

    [Fact]
    public void RotateVector3TurnsDegreesASecond()
    {
        GameObject magnet = new GameObject("citie");
        magnet.AddComponent<RotateVector3>()._Vector3 = new Vector3(0, 90, 0);
        // Fifty frames of 0.02 s make one second, so a rate of 90 degrees per second turns y to
        // 90.
        InProcess.Frames(50);
        Assert.Equal(90, magnet.transform.eulerAngles.y, 2);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void VibratesOnlyWhenOn(int setting, bool vibrates)
    {
        PlayerPrefs.SetInt(DataCounts.Data_vitate_state, setting);
        try
        {
            Assert.Equal(vibrates, InProcess.Output(DataManager.OnVibrate).Contains("[vibration] vibrate"));
        }
        finally
        {
            // Restores 1, the first-run default, so later tests see vibration on.
            PlayerPrefs.SetInt(DataCounts.Data_vitate_state, 1);
        }
    }

    static AdsManager Ads()
    {
        return new GameObject("AdsManager").AddComponent<AdsManager>();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RewardBroadcastsOnlyToListeners(bool listening)
    {
        AdsManager ads = Ads();
        int heard = 0;
        if (listening)
        {
            // The listener is added only when listening. The false case therefore checks that a
            // reward nobody listens to reaches no one and does not throw.
            Messenger.AddListener("Ads_test_reward", () => heard++);
        }
        ads.GameShowReward("Ads_test_reward");
        Assert.Equal(listening ? 1 : 0, heard);
    }

    /// <summary>
    /// Maps each theory label to one AdsManager call, so the InlineData rows can name calls as
    /// plain strings.
    /// </summary>
    static readonly Dictionary<string, Action<AdsManager>> calls = new Dictionary<string, Action<AdsManager>>
    {
        ["interstitial"] = a => a.UI_ShowIntersitial(),
        ["splash"] = a => a.UI_ShowSplash(),
        ["test"] = a => a.UI_SendTestEvent(),
        ["event"] = a => a.Game_SendTestEvent("Open_shop_number"),
        ["event with data"] = a => a.Game_SendTestEvent("buy_wuqi_", "3"),
        ["start"] = a => a.OnStar(7),
        ["failed"] = a => a.OnFailed(7),
        ["finish"] = a => a.OnFinish(7)
    };

    [Theory]
    [InlineData("interstitial", "[ads] interstitial")]
    [InlineData("splash", "[ads] splash")]
    [InlineData("test", "[analytics] test_event ")]
    [InlineData("event", "[analytics] Open_shop_number ")]
    [InlineData("event with data", "[analytics] buy_wuqi_ 3")]
    [InlineData("start", "[analytics] level started 7")]
    [InlineData("failed", "[analytics] level failed 7 ")]
    [InlineData("finish", "[analytics] level finished 7")]
    public void CallsReachTheSdk(string call, string line)
    {
        AdsManager ads = Ads();
        string output = InProcess.Output(() => calls[call](ads));
        // The output is split into lines and one line must equal the expected text exactly, so
        // trailing spaces must match too.
        Assert.Contains(line, output.Split(Environment.NewLine));
    }
}
