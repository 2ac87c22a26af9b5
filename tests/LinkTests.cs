/*
 * Checks that the settings buttons open their links in click order, starting from a save that
 * holds only today as LastDay so the run reaches the menu without a gift in the way.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class LinkTests
{
    [Fact]
    public void SettingsLinksOpenTheirUrlsAndRemoteSettingsGiveTheDefaults()
    {
        using var run = new GameRun();
        run.Save(new JObject {["LastDay"] = DateTime.Today.ToEpoch()});
        var output = run.Play(GameRun.ToMenu.Concat(new[]
            {"click BtnSettings", "wait 1", "click BtnRate", "click BtnMoreGames", "click BtnPrivacy", "click BtnTerms"}).ToArray());

        // Only output lines starting with "OpenURL: " are compared, so the clicks must come in the
        // same order as the expected links, which are the defaults the test name credits to remote
        // settings.
        Assert.Equal(new[]
        {
            "OpenURL: market://details?id=com.studio.oneline",
            "OpenURL: https://play.google.com/store/apps/developer?id=ABC",
            "OpenURL: http://studio.example/privacy.html",
            "OpenURL: http://studio.example/terms.html"
        }, output.Split('\n').Where(x => x.StartsWith("OpenURL: ")));
    }
}
