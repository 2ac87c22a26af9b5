/*
 * Starts the game with a LastDay before today and checks the daily gift popup: claiming raises the
 * hints from 3 to 6 and saves them, while escaping gives nothing and keeps LastDay, so the gift
 * returns on the next start.
 */
using System;
using Newtonsoft.Json.Linq;
using Xunit;

public class DailyGiftTests
{
    static readonly int Today = DateTime.Today.ToEpoch();

    [Fact]
    public void ALaterDayShowsTheGiftWhoseClaimAddsThreeHintsOnceThatDay()
    {
        using var run = new GameRun();
        run.Save(new JObject {["LastDay"] = Today - 1});
        var output = run.Play("wait 8", "show", "click BtnClaim", "wait 1", "show");

        Assert.Contains("popup: DailyGift", GameRun.Show(output, 0));
        var show = GameRun.LastShow(output);
        Assert.Contains("popup: None", show);
        Assert.Contains("label: TxtHint = 6", show);
        Assert.Equal(6, (int) run.Prefs["HintCount"]);

        // A second start on the same day shows no popup.
        Assert.Contains("popup: None", GameRun.LastShow(run.Play("wait 8", "show")));
    }

    [Fact]
    public void AGiftClosedWithoutClaimGivesNothingAndShowsAgainOnTheNextStart()
    {
        using var run = new GameRun();
        run.Save(new JObject {["LastDay"] = Today - 3});
        var output = run.Play("wait 8", "key escape", "wait 1", "show");

        Assert.Contains("popup: None", GameRun.LastShow(output));
        Assert.Contains("label: TxtHint = 3", GameRun.LastShow(output));
        // LastDay still holds the seeded value, so the next start again counts as a later day.
        Assert.Equal(Today - 3, (int) run.Prefs["LastDay"]);
        Assert.Contains("popup: DailyGift", GameRun.LastShow(run.Play("wait 8", "show")));
    }
}
