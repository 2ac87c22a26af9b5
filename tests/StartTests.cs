using System;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTheLoadingProgressThenContinuesAtTheFirstLevel()
    {
        using var run = new GameRun();
        var output = run.Play("wait 1.5", "show", "wait 6.5", "show");

        Assert.Matches(@"label: TxtProgress = Loading \d+%", output);
        var show = GameRun.LastShow(output);
        Assert.Contains("screen: PlayScreen", show);
        Assert.Contains("popup: None", show);
        Assert.Contains("label: TxtCategoryName = Basics", show);
        Assert.Contains("label: TxtLevel = Level 1", show);
        Assert.Equal(3, GameRun.Vertices(output).Count);
        // A first start saves today as the last day and shows no daily gift.
        Assert.Equal(DateTime.Today.ToEpoch(), (int) run.Prefs["LastDay"]);
    }
}
