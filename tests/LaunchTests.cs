/*
 * Checks start-up in two runs. The first covers the splash ad, the arena load half a second later
 * and the menu's first-run values. The second starts from the first run's prefs file and must keep
 * what the G and L keys added.
 */
using Xunit;

/// <summary>
/// Jobs 1 and 2: the launch scene, then the boot of the arena scene into the main menu.
/// </summary>
public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheSplashAndLoadsTheArenaAfterHalfASecond()
    {
        PlayerRun run = PlayerRun.Start("wait 0.4; show; wait 0.2; show");
        // Only output written before the first command is searched, so the splash must be shown at
        // launch itself.
        Assert.Contains("[ads] splash", run.Output.Substring(0, run.Output.IndexOf("> wait")));
        Assert.DoesNotContain("[MainPanel]", run.Shown(0));
        Assert.Contains("[MainPanel]", run.Shown(1));
    }

    [Fact]
    public void BootShowsTheMenuWithTheTopAndASecondStartKeepsProgress()
    {
        // Keys G and L are sent after the snapshot. The second run sees their effect only through
        // the prefs file that first.PrefsFile points to.
        PlayerRun first = PlayerRun.Start("wait 1; show; key G; key L");
        string menu = first.Shown();
        Assert.Contains("btn_gold title=0\n", menu);
        Assert.Contains("txt_level text=1\n", menu);
        Assert.Contains("txt_attack text=攻击力：    20\n", menu);
        Assert.Contains("btn_upgrade title=50\n", menu);
        Assert.Contains("c_skill page 3\n", menu);
        Assert.Contains("[sound] play bgm", first.Output);
        Assert.Contains("陀螺名字==gyro_tl1", first.Output);
        Assert.Contains("武器名字==</color>1", first.Output);
        Assert.Contains("(0.00, 18.00, -15.00)", first.Output);

        string again = PlayerRun.Start("wait 1; show", prefsFile: first.PrefsFile).Shown();
        // Key G left 900 gold and key L one more level.
        Assert.Contains("btn_gold title=900\n", again);
        Assert.Contains("txt_level text=2\n", again);
    }
}
