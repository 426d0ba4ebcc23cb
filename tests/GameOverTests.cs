/*
 * Plays level 4, which a still top loses, and level 1, which it wins. The tests check the revive
 * panel, the failure and victory screens, and what a claim writes to prefs. Battle is put in front
 * of each script, so every run starts with the menu loaded and the battle already begun.
 */
using Xunit;

/// <summary>
/// Jobs 9 and 10: death, revive, and the game-over screen with its reward.
/// </summary>
public class GameOverTests
{
    // Level 4 is lost by a top that stands still.
    const string Lost = "{\"Data_Game_Level\":4}";
    const string Battle = "wait 1; press 500 500; release; ";

    [Fact]
    public void DeathOffersARevivalThatGoesOnWithAShield()
    {
        // Six seconds into level 4 the top is down, and the revive panel counts from 4 s over a
        // mask. Reviving clears both, and the top is still shielded four seconds later.
        PlayerRun run = PlayerRun.Start(Battle + "wait 6; show; click btn_fuhuo; show; wait 4; show", Lost);
        Assert.Contains("[mask]\n[GameFuHuoPanel]\n  txt_time text=4s\n", run.Shown(0));
        Assert.Contains("[analytics] game_rebirth_number fuhuo", run.After("click btn_fuhuo"));
        string revived = run.Shown(1);
        Assert.DoesNotContain("[mask]", revived);
        Assert.DoesNotContain("[GameFuHuoPanel]", revived);
        Assert.Contains(" shielded;", run.Shown(2));
        Assert.DoesNotContain("玩家死亡", run.After("click btn_fuhuo"));
    }

    [Theory]
    [InlineData("click btn_reset")]
    [InlineData("wait 6")]
    public void GivingUpOrTimingOutLosesWithHalfTheReward(string command)
    {
        PlayerRun run = PlayerRun.Start(Battle + "wait 6; " + command + "; show; click btn_get; show", Lost);
        string over = run.Shown(0);
        Assert.Contains("[analytics] level failed 4", run.After(command));
        Assert.Contains("\n  failed\n", over);
        // A loss shows -50% against the reward and a score of 0.
        Assert.Contains("txt_sbn text=-50%\n", over);
        Assert.Contains("txt_defen text=0\n", over);
        Assert.DoesNotContain("[mask]", run.Shown(1));
        // Claiming from the failure screen returns to the menu without raising level 4.
        Assert.Contains("txt_level text=4\n", run.Shown(1));
    }

    [Fact]
    public void AWinIsClaimedAndRaisesTheLevel()
    {
        // Fifteen seconds is enough for level 1's win, and claiming returns to the menu with 50
        // gold and level 2.
        PlayerRun run = PlayerRun.Start(Battle + "wait 15; click btn_get; show");
        string menu = run.Shown();
        Assert.Contains("[MainPanel]", menu);
        Assert.DoesNotContain("[mask]", menu);
        Assert.Contains("btn_gold title=50\n", menu);
        Assert.Contains("txt_level text=2\n", menu);
        // This run's play time is far below two minutes, so no interstitial may appear.
        Assert.DoesNotContain("[ads] interstitial", run.Output);
        Assert.Equal(2, run.Pref("Data_Game_Level").GetInt32());
    }

    [Fact]
    public void BonusesAddUpAndAWinBeforeAWeaponsLevelGrantsItsRounds()
    {
        // Runs level 2 with the owned top 600 selected and the magnet boost bought before the
        // press.
        PlayerRun run = PlayerRun.Start("wait 1; click com_skill/btn_xijin; press 500 500; release; wait 25; show; click btn_ads; show",
            "{\"Data_Game_Level\":2,\"Data_tuoluo_id600\":1,\"Data_Select_TuoLuoId\":600}");
        string over = run.Shown(0);
        Assert.Contains("c_type page 1\n", over);
        // Worked reward: a base score of 80 with two 50% bonuses gives 80 + 40 + 40 = 160.
        Assert.Contains("txt_defen text=80\n  txt_jiacheng text=50%\n  txt_xijin text=50%\n  txt_total text=160\n", over);
        Assert.Contains("q_icon url=ui://Res_Common/wq_icon2\n  txt_qiang text=已解锁散弹枪\\n奖励200发子弹\n", over);
        Assert.Contains("[sound] play unlock", run.Output);
        Assert.Contains("[sound] play gold-get", run.Output);
        // Claiming by ad pays 480, three times the 160 total, on top of the starting 0 gold.
        Assert.Contains("btn_gold title=480\n", run.Shown(1));
        Assert.Contains("txt_level text=3\n", run.Shown(1));
        // Winning level 2 unlocks weapon 2 and saves its 200 rounds.
        Assert.Equal(200, run.Pref("Data_Bullet_id_Number2").GetInt32());
    }

    [Fact]
    public void AClaimAfterTwoMinutesOfPlayShowsAnInterstitial()
    {
        // The 121 seconds waited before the battle count as play time, which pushes the claim past
        // the two-minute mark.
        PlayerRun run = PlayerRun.Start("wait 121; press 500 500; release; key O; click btn_get");
        Assert.Contains("[ads] interstitial", run.After("click btn_get"));
    }
}
