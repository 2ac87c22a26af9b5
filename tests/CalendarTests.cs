/*
 * Drives the game through GameRun from seeded PlayerPrefs to check the calendar screen, daily
 * levels and check-ins. Seed builds the saved state each start reads; ToCalendar and ToDaily chain
 * commands from the menu to the calendar and on to the last day of the previous month, and the
 * `show` blocks are picked by their order.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using Object = UnityEngine.Object;

public class CalendarTests
{
    static readonly DateTime Today = DateTime.Today;
    static readonly DateTime Last = new DateTime(Today.Year, Today.Month, 1).AddDays(-1); // of the previous month

    /// <summary>Today's gift taken, every day of the previous month checked in but its last, a saved pack level.</summary>
    static JObject Seed(int savedLevel = 0)
    {
        // The same JSON text goes into both saver keys, so after a win each can be compared with
        // what was written.
        var index = "{\"GroupId\":0,\"CategoryId\":0,\"LevelId\":" + savedLevel + "}";
        // Days 1 to Last.Day − 1 leave the month one check-in short of complete; the array is
        // saved as a string, the form the tests parse back.
        return new JObject
        {
            ["LastDay"] = Today.ToEpoch(),
            ["CalendarCheckIn"] = new JArray(Enumerable.Range(1, Last.Day - 1).Select(d => new DateTime(Last.Year, Last.Month, d).ToEpoch())).ToString(),
            ["LevelIndexSaver"] = "[" + index + "]",
            ["LastIndexSaver"] = index
        };
    }

    static readonly string[] ToCalendar = GameRun.ToMenu.Concat(new[] {"click BtnCalendar", "wait 2", "show"}).ToArray();

    /// <summary>
    /// Goes back one month and plays Last.Day, the one unchecked day, so a ToDaily run yields three
    /// `show` blocks, 0 to 2.
    /// </summary>
    static readonly string[] ToDaily = ToCalendar.Concat(new[]
        {"click BtnPrevMonth", "wait 1", "show", "click BtnDay " + Last.Day, "click BtnPlayDaily", "wait 2", "show"}).ToArray();

    static OneLine_CalendarRootView Calendar => Object.FindObjectOfType<OneLine_CalendarRootView>();

    [Fact]
    public void ADailyWinChecksTheDayInKeepsTheSavedLevelAndNextShowsTheFollowingDay()
    {
        using var run = new GameRun();
        run.Save(Seed());
        var output = run.Play(ToDaily);

        var month = GameRun.Show(output, 0);
        Assert.Contains("label: TxtMonth = " + Today.ToString("MMMM yyyy"), month);
        Assert.Contains("label: TxtDate = " + Today.ToString("MM/dd/yyyy"), month);
        Assert.Equal(DateTime.DaysInMonth(Today.Year, Today.Month), month.Count(x => x.StartsWith("button: BtnDay")));
        Assert.Equal(Today.Day, month.Count(x => x == "button: BtnDay")); // days after today not interactable
        Assert.Single(month, "label: TxtSelected = selected");
        var previous = GameRun.Show(output, 1);
        Assert.Contains("label: TxtMonth = " + Last.ToString("MMMM yyyy"), previous);
        Assert.Equal(Last.Day - 1, previous.Count(x => x == "label: TxtChecked = checked"));
        Assert.Contains("label: TxtDailyTitle = Daily Challenge", GameRun.LastShow(output));

        // The same date plays the same level in the next start; the saved pack level is one it is not.
        var daily = BaseGameRoot.Instance.LevelId.Value;
        var solve = ((OneLineLevel) BaseGameRoot.Instance.LevelDescriptor).Solve;
        var vertices = GameRun.Vertices(output);
        // Adding one modulo 4 always gives a value other than daily, so the saved pack level
        // differs from the daily one.
        var saved = (daily + 1) % 4;
        run.Save(Seed(saved));
        // The drag visits the solution's vertices at their shown screen positions; its `show` is
        // the fourth, index 3.
        output = run.Play(ToDaily.Concat(new[]
            {"drag " + string.Join(" ", solve.Select(i => vertices[i])), "wait 2", "show", "click BtnNext", "wait 2", "show"}).ToArray());

        Assert.Equal(daily, BaseGameRoot.Instance.LevelId.Value);
        Assert.Contains("popup: Win", GameRun.Show(output, 3));
        var next = GameRun.LastShow(output);
        Assert.Contains("screen: CalendarScreen", next);
        // Next moves on to the day after Last, the first of this month.
        Assert.Contains("label: TxtDate = " + Last.AddDays(1).ToString("MM/dd/yyyy"), next);
        Assert.Contains(Last.ToEpoch(), JArray.Parse((string) run.Prefs["CalendarCheckIn"]).Select(x => (int) x));
        // Both saver keys still hold the seeded text: a daily win leaves the pack progress alone.
        Assert.Equal((string) Seed(saved)["LevelIndexSaver"], (string) run.Prefs["LevelIndexSaver"]);
        Assert.Equal((string) Seed(saved)["LastIndexSaver"], (string) run.Prefs["LastIndexSaver"]);
    }

    [Fact]
    public void ACheckInIsSavedAndCompletingAMonthShowsItsTrophyAtOnce()
    {
        using var run = new GameRun();
        run.Save(Seed());
        run.Play(ToCalendar);
        var calendar = Calendar;
        calendar.Publish(new CalendarDateSelectEvent(Last));
        // Any date in Last's month works here; with Last unchecked the month is not complete.
        Assert.False(calendar.CheckList.IsMonthChecked(Last.AddDays(-3)));
        Assert.Equal("TrophyOff" + Last.Month, calendar.Trophy.sprite.name);

        calendar.Publish(new CalendarDateCheckInEvent());

        Assert.Equal("TrophyOn" + Last.Month, calendar.Trophy.sprite.name);
        var loaded = new CalendarCheckList();
        // A fresh list loaded from the saved prefs sees the check-in, so it was written out.
        loaded.Load();
        Assert.True(loaded.IsChecked(Last.ToEpoch()));
        Assert.True(loaded.IsMonthChecked(Last.AddDays(-3)));
    }
}
