using System.Collections.Generic;
using System.Linq;
using Xunit;

public class LevelSelectTests
{
    /// <summary>The values of the named labels of a `show`, in order, space separated.</summary>
    static string Labels(List<string> show, params string[] names)
    {
        return string.Join(" ", show.Where(x => names.Any(n => x.StartsWith("label: " + n + " = ")))
            .Select(x => x.Substring(x.IndexOf(" = ") + 3)));
    }

    [Fact]
    public void LevelSelectShowsStarsLocksAndTheLastPlayedLevelAndALockedPackTellsWhatOpensIt()
    {
        using var run = new GameRun();
        run.Save(Board.At("001", "000"));
        var output = run.Play("wait 8", "click BtnBack", "wait 2", "show",
            "click BtnBack", "wait 2", "click BtnPack 2", "wait 1", "show");

        // Levels open one after another: the won first one has its star, the second is the current one.
        Assert.Equal("1 * 2 Current 3 Locked 4 Locked",
            Labels(GameRun.Show(output, 0), "TxtLevelNumber", "TxtStar", "TxtCurrent", "TxtLocked"));
        var packs = GameRun.Show(output, 1);
        Assert.Equal("Stars: 1 Stars 1/4 Stars 0/3 Stars 0/3", Labels(packs, "TxtTotalStar", "TxtPackProgress"));
        Assert.Contains("popup: Unlock", packs);
        Assert.Contains("label: TxtUnlockMessage = Clear Basics to unlock this pack", packs);
    }

    [Fact]
    public void WinningTheLastLevelOfAGroupOpensTheNextAndAPackOfAnotherGroupShowsItsOwnName()
    {
        using var run = new GameRun();
        run.Save(Board.At("022", "000 001 002 003 010 011 012 020 021"));
        var output = run.Play("wait 8", "drag 152 533 539 533 926 533 733 959 539 533 346 959 733 959 539 1385 346 959 152 533",
            "wait 2", "click BtnNext", "wait 2", "click BtnBack", "wait 2", "click BtnBack", "wait 2", "click BtnBack", "wait 2",
            "show", "click BtnGroup", "wait 2", "click BtnPack", "wait 2", "show");

        // Without a restart: Easy is complete and Hard open; from Doubles back to Easy's first pack.
        Assert.Equal("Easy 10/10 Hard 0/6", Labels(GameRun.Show(output, 0), "TxtGroupName", "TxtGroupProgress", "TxtLocked"));
        Assert.Contains("label: TxtCategoryName = Basics", GameRun.Show(output, 1));
    }

    [Theory]
    // Arrows opens when all of Basics is won, Shapes when the last level of Arrows is, Hard when all of Easy is.
    [InlineData("", "Basics Arrows Locked Shapes Locked", "Easy Hard Locked")]
    [InlineData("000 001 002 003", "Basics Arrows Shapes Locked", "Easy Hard Locked")]
    [InlineData("012", "Basics Arrows Locked Shapes", "Easy Hard Locked")]
    [InlineData("000 001 002 003 010 011 012 020 021 022", "Basics Arrows Shapes", "Easy Hard")]
    public void PacksAndGroupsOpenByTheirUnlockCondition(string won, string packs, string groups)
    {
        using var run = new GameRun();
        run.Save(Board.At("000", won));
        var output = run.Play("wait 8", "click BtnBack", "wait 2", "click BtnBack", "wait 2", "show",
            "click BtnBack", "wait 2", "show");

        Assert.Equal(packs, Labels(GameRun.Show(output, 0), "TxtPackName", "TxtLocked"));
        Assert.Equal(groups, Labels(GameRun.Show(output, 1), "TxtGroupName", "TxtLocked"));
    }
}
