using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void ScreensGoBackByEscapeAndButtonsAndForwardByButtonsWithInputOffDuringTheTransition()
    {
        using var run = new GameRun();
        var output = run.Play("wait 8", "key escape", "click BtnBack", "wait 2", "show",
            "key escape", "wait 2", "show",
            "click BtnBack", "wait 2", "show",
            "click BtnPlay", "wait 2", "click BtnPack", "wait 2", "click BtnLevel", "wait 2", "show");

        Assert.Contains("click BtnBack: nothing happened (input is off", output);
        var screens = Regex.Matches(output, @"^screen: (\w+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value);
        Assert.Equal(new[] {"LevelSelectScreen", "CategorySelectScreen", "MenuScreen", "PlayScreen"}, screens);
    }

    [Fact]
    public void PauseStopsDrawingAndBtnResumeOrEscapeResumes()
    {
        using var run = new GameRun();
        var output = run.Play("wait 8", "click BtnPause", "wait 1", "drag 346 746 733 746", "show",
            "click BtnResume", "wait 1", "drag 346 746 733 746", "show",
            "click BtnPause", "wait 1", "key escape", "wait 1", "show");

        Assert.Contains("popup: Pause", GameRun.Show(output, 0));
        Assert.Equal(0, Board.Marked(GameRun.Show(output, 0)));
        Assert.Contains("popup: None", GameRun.Show(output, 1));
        Assert.Equal(1, Board.Marked(GameRun.Show(output, 1)));
        Assert.Contains("popup: None", GameRun.Show(output, 2));
        Assert.Equal(GameState.Playing, BaseGameRoot.Instance.State.Value);
    }
}
