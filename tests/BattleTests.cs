/*
 * Drives whole player runs through PlayerRun scripts of semicolon-separated commands and checks
 * the battle from the first press on the arena to the game-over screen. Each test reads the
 * captured output in three ways: the full log, the slice after a given command, and the snapshots
 * taken by each show, counted from zero.
 */
using Xunit;

/// <summary>
/// Job 8: the battle, from the press on the arena to victory.
/// </summary>
public class BattleTests
{
    [Fact]
    public void LevelOneIsWonByATopThatStandsStill()
    {
        // The press at 500 500 lands on the arena rather than a button, so it starts level 1. The
        // second show comes 15 seconds after the release, which is long enough for a top that
        // never moves to win.
        PlayerRun run = PlayerRun.Start("wait 1; press 500 500; release; wait 1; show; wait 14; show");
        Assert.Contains("[analytics] level started 1", run.Output);
        Assert.Contains("[ads] banner shown", run.After("press 500 500"));
        string start = run.Shown(0);
        // At the start the first weapon is selected with unlimited rounds, the bar and percentage
        // are empty and no gold is earned. Contains checks the block as written, so the line order
        // matters too.
        Assert.Contains("btn_at title=1\n  btn_next title=2\n  btn_qiang title=∞ icon=ui://Res_Common/wq_icon1\n  bar value=0\n  txt_bai text=0%\n  btn_gold title=0\n", start);
        Assert.Matches("towers \\([^)]*\\); soldiers", start);
        string end = run.Shown(1);
        // A won level 1 shows full progress and pays 50 gold.
        Assert.Contains("txt_bai text=100%\n  btn_gold title=50\n", end);
        Assert.Contains("[GameOverPanel]", end);
        Assert.Contains("\n  success\n", end);
        Assert.Contains("[sound] play gameover", run.Output);
        Assert.Contains("[analytics] level finished 1", run.Output);
    }

    [Fact]
    public void HoldingAPressOnTheMenusUIStartsTheBattleAfterAQuarterSecond()
    {
        PlayerRun run = PlayerRun.Start("wait 1; press btn_start; wait 0.1; show; wait 0.2; show");
        Assert.Contains("[MainPanel]", run.Shown(0));
        Assert.Contains("[GameFirePanel]", run.Shown(1));
    }

    [Fact]
    public void SplittingSoldiersAndLeapersComeDownWithinReachAndTheBattleIsWon()
    {
        string commands = "wait 1; click com_skill/btn_attack; press 500 500; release";
        // Ten rounds of waiting and reviving keep the top going through level 22, and the tenth
        // snapshot, index 9, must show the win.
        for (int i = 0; i < 10; i++)
        {
            commands += "; wait 2; click btn_fuhuo; show";
        }
        // The second argument seeds the saved prefs as JSON, here starting the run at level 22.
        PlayerRun run = PlayerRun.Start(commands, "{\"Data_Game_Level\":22}");
        Assert.Contains("fenliebing", run.Output);
        // The regex requires the leaper's warning line to report an alpha written with two
        // decimals.
        Assert.Matches("tiaotiaobing [^\n]*warnings alpha 0\\.\\d\\d", run.Output);
        Assert.Contains("[analytics] level finished 22", run.Output);
        Assert.Contains("\n  success\n", run.Shown(9));
    }

    [Fact]
    public void DraggingOnTheArenaSteersTheTop()
    {
        // The first press and release start the battle. The next drag goes 100 pixels right for
        // one second, and the last goes 10 pixels down for two seconds.
        PlayerRun run = PlayerRun.Start("wait 1; press 500 500; release; wait 1; press 500 500; move 600 500; wait 1; release; show; "
            + "press 500 500; move 500 510; wait 2; release; show");
        Assert.Contains("[arena] top at (5.00, 0.00, 0.00)", run.Shown());
        // Away from the middle, the top faces the way it is dragged.
        Assert.Contains(" facing (0.00, 0.00, 1.00)", run.Shown(1));
    }

    [Fact]
    public void AHigherWeaponSpendsItsRoundsThenTheBestLeftTakesOver()
    {
        // Two seeded rounds of weapon 2 make it the weapon at the start. Three seconds of firing
        // spend both, and the unlimited weapon 1 takes over.
        PlayerRun run = PlayerRun.Start("wait 1; press 500 500; release; wait 1; show; wait 3; show", "{\"Data_Bullet_id_Number2\":2}");
        Assert.Contains("btn_qiang title=2 icon=ui://Res_Common/wq_icon2\n", run.Shown(0));
        Assert.Contains("[sound] play shou_sandan", run.After("wait 3"));
        Assert.Contains("武器名字==</color>1", run.After("wait 3"));
        Assert.Contains("btn_qiang title=∞ icon=ui://Res_Common/wq_icon1\n", run.Shown(1));
        // The spent count is written back to prefs as zero.
        Assert.Equal(0, run.Pref("Data_Bullet_id_Number2").GetInt32());
    }
}
