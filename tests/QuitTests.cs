using Xunit;

/// <summary>
/// Job 11: Escape twice within half a second quits.
/// </summary>
public class QuitTests
{
    [Theory]
    [InlineData("key Escape; key Escape", true)]
    [InlineData("key Escape", false)]
    [InlineData("key Escape; wait 0.6; key Escape", false)]
    public void EscapeTwiceQuickly(string keys, bool quits)
    {
        PlayerRun run = PlayerRun.Start("wait 1; " + keys + "; show");
        Assert.Equal(quits, run.Output.Contains("退出游戏"));
        Assert.Equal(quits, !run.Output.Contains("> show"));
    }
}
