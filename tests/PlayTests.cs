using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Saved states to start from, and what the board shows, for the play tests.</summary>
static class Board
{
    /// <summary>The first level's triangle a, b, c, a at the screen positions `show` lists.</summary>
    public const string Triangle = "drag 346 746 733 746 539 1172 346 746";

    /// <summary>
    /// PlayerPrefs that continue at group g, category c, level l (as "gcl"), with the levels of won
    /// ("gcl gcl ...") finished and today's gift already taken.
    /// </summary>
    public static JObject At(string gcl, string won = "")
    {
        Func<string, string> index = x => $"{{\"GroupId\":{x[0]},\"CategoryId\":{x[1]},\"LevelId\":{x[2]}}}";
        var records = won.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(x => $"{{\"GroupId\":{x[0]},\"CategoryId\":{x[1]},\"LevelId\":{x[2]},\"nStar\":1}}");
        return new JObject
        {
            ["LastDay"] = DateTime.Today.ToEpoch(),
            ["LevelIndexSaver"] = "[" + index(gcl) + "]",
            ["LastIndexSaver"] = index(gcl),
            ["PlayerData"] = "[" + string.Join(",", records) + "]"
        };
    }

    /// <summary>Edges a `show` lists as drawn.</summary>
    public static int Marked(List<string> show)
    {
        return show.Count(x => x.StartsWith("edge:") && !x.Contains("line LineDefault"));
    }

    /// <summary>Passes over the edges of the board now (a double edge counts up to two).</summary>
    public static int Passes => Object.FindObjectsOfType<OneLine_EdgeView>().Sum(x => x.Passed.Value);
}

public class PlayTests
{
    [Fact]
    public void DrawingEveryEdgeWinsSavesTheResultAndTheNextStartContinuesAtTheNextLevel()
    {
        using var run = new GameRun();
        var output = run.Play("wait 8", Board.Triangle, "wait 2", "show");

        Assert.Contains("popup: Win", GameRun.LastShow(output));
        var record = (JObject) JArray.Parse((string) run.Prefs["PlayerData"]).Single();
        Assert.Equal(new[] {0, 0, 0, 1}, new[] {"GroupId", "CategoryId", "LevelId", "nStar"}.Select(x => (int) record[x]));
        Assert.Equal(1, (int) JObject.Parse((string) run.Prefs["LastIndexSaver"])["LevelId"]);

        Assert.Contains("label: TxtLevel = Level 2", GameRun.LastShow(run.Play("wait 8", "show")));
    }

    [Theory]
    // Bowtie: a and d share no edge.
    [InlineData("003", "drag 346 746 733 746", 0, "None")]
    // Square with the one-way edge a -> b: backwards opens the tutorial, along it counts.
    [InlineData("010", "drag 733 746 346 746", 0, "Tutorial")]
    [InlineData("010", "drag 346 746 733 746", 1, "None")]
    // Triangle with a double edge a - b: a third pass is refused; one pass of it is no win, two are.
    [InlineData("100", "drag 346 746 733 746 346 746 733 746", 2, "None")]
    [InlineData("100", "drag 346 746 733 746 539 1172 346 746", 3, "None")]
    [InlineData("100", "drag 346 746 733 746 539 1172 346 746 733 746", 4, "Win")]
    public void OnlyExistingEdgesCountOneWayEdgesOnlyForwardDoubleEdgesTwiceAndAllEdgesWin(string level, string drag, int passes, string popup)
    {
        using var run = new GameRun();
        run.Save(Board.At(level));
        var output = run.Play("wait 8", drag, "wait 2", "show");

        Assert.Equal(passes, Board.Passes);
        Assert.Contains("popup: " + popup, GameRun.LastShow(output));
    }

    [Theory]
    // The last level of a pack leads to the next pack, the last of a group to the next group, the very
    // last level stays.
    [InlineData("003", "010")]
    [InlineData("022", "100")]
    [InlineData("112", "112")]
    public void AWinSavesOneRecordAndTheNextLevelToContinueAt(string level, string next)
    {
        using var run = new GameRun();
        run.Save(Board.At(level));
        run.Play("wait 8");

        LevelManager.Instance.Publish(new GameWinEvent {Stars = 1});

        var last = LevelIndexSaver.Last;
        Assert.Equal(next, $"{last.GroupId}{last.CategoryId}{last.LevelId}");
        var record = ((StandardLevelRoot) LevelManager.Instance).PlayerData.Data.Single();
        Assert.Equal(level, $"{record.GroupId}{record.CategoryId}{record.LevelId}");
        Assert.Single(JArray.Parse((string) run.Prefs["PlayerData"]));
    }

    [Fact]
    public void NextFromAOnePackGroupStartsTheFirstLevelOfTheNextGroup()
    {
        using var run = new GameRun();
        run.Save(Board.At("003"));
        run.Play("wait 8");
        var root = (StandardLevelRoot) LevelManager.Instance;
        // Easy keeps only Basics, so its last pack and Hard's first have the same index.
        root.Database.CategoryGroups[0].Categories.RemoveRange(1, 2);

        root.Next();

        Assert.Same(root.Database.CategoryGroups[1].Categories[0][0], root.CurrentLevelView.Value.Descriptor);
        Assert.Equal("Doubles", root.CategoryName.Value);
    }

    [Fact]
    public void UndoRemovesTheLastStepReplayRestartsAndNextShowsRateUsEveryThirdWinUntilNever()
    {
        using var run = new GameRun();
        var prefs = Board.At("000");
        prefs["win_times"] = 2;
        run.Save(prefs);
        var output = run.Play("wait 8", "drag 346 746 733 746 539 1172", "click BtnUndo", "show",
            "click BtnReplay", "wait 1", "show",
            Board.Triangle, "wait 2", "click BtnNext", "wait 1", "show",
            "click BtnNever", "wait 2.5", "show");

        Assert.Equal(1, Board.Marked(GameRun.Show(output, 0)));
        Assert.Equal(0, Board.Marked(GameRun.Show(output, 1)));
        Assert.Contains("popup: RateUs", GameRun.Show(output, 2));
        Assert.Contains("label: TxtLevel = Level 2", GameRun.Show(output, 3));
        Assert.Equal(1, (int) run.Prefs["StopShowingRateUs"]);
    }

    [Theory]
    // The fourth win is off the every-third interval; after BtnNever even the sixth win shows none.
    [InlineData(3, false)]
    [InlineData(5, true)]
    public void NextGoesStraightOnOffTheRateUsIntervalAndAfterNever(int winsBefore, bool never)
    {
        using var run = new GameRun();
        var prefs = Board.At("000");
        prefs["win_times"] = winsBefore;
        prefs["StopShowingRateUs"] = never ? 1 : 0;
        run.Save(prefs);
        var show = GameRun.LastShow(run.Play("wait 8", Board.Triangle, "wait 2", "click BtnNext", "wait 1", "show"));

        Assert.Contains("popup: None", show);
        Assert.Contains("label: TxtLevel = Level 2", show);
    }

    [Fact]
    public void UndoOfOneOrTwoMovesClearsThePath()
    {
        using var run = new GameRun();
        // One move: pressed on a, undone while held, so moving on to b draws nothing. Two moves: a, b
        // undone, a new stroke from b to c draws only b - c.
        var output = run.Play("wait 8", "down 346 746", "click BtnUndo", "move 733 746", "up", "show",
            "drag 346 746 733 746", "click BtnUndo", "drag 733 746 539 1172", "show");

        Assert.Equal(0, Board.Marked(GameRun.Show(output, 0)));
        Assert.Equal(1, Board.Marked(GameRun.Show(output, 1)));
    }
}
