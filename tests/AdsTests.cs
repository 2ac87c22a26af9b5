/*
 * Plays scripted runs of the game through GameRun and checks its text output and state. The tests
 * cover when interstitial and rewarded-video ads show, when the watch-video offer appears, and
 * that only a closed video grants a hint.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

public class AdsTests
{
    const string Interstitial = "AdNetwork: showing Interstitial";

    static GameRun Start()
    {
        var run = new GameRun();
        run.Save(new JObject {["LastDay"] = DateTime.Today.ToEpoch()});
        return run;
    }

    static OneLine_GameRootView Game => (OneLine_GameRootView) BaseGameRoot.Instance;

    [Fact]
    public void ReplayAndWinShowAnInterstitialAndAVideoTakenFromTheOfferGivesAHint()
    {
        using var run = Start();
        var output = run.Play("wait 8", "click BtnReplay", "wait 16", "show", "click BtnWatchVideo", "wait 1", "show",
            "drag 346 746 733 746 539 1172 346 746", "wait 2");

        // Only output before the text "> wait 16" is searched, so the interstitial must come from
        // the first wait or the replay click.
        Assert.Contains(Interstitial, output.Substring(0, output.IndexOf("> wait 16", StringComparison.Ordinal)));
        Assert.Contains("button: BtnWatchVideo", GameRun.Show(output, 0));
        Assert.Contains("AdNetwork: showing RewardedVideo", output);
        var afterVideo = GameRun.Show(output, 1);
        Assert.Contains("label: TxtHint = 4", afterVideo);
        Assert.Contains(afterVideo, x => x.StartsWith("pointer: "));
        Assert.Equal(2, Regex.Matches(output, Interstitial).Count);
    }

    [Fact]
    public void TheOfferCountStartsAgainAfterLeavingThePlayScreen()
    {
        using var run = Start();
        var output = run.Play("wait 16", "click BtnBack", "wait 3", "click BtnLevel", "wait 8", "show", "wait 11", "show");

        // After 16 seconds on the play screen, leaving and coming back restarts the count: 8
        // seconds in, there is no offer; 19 seconds in, it shows.
        Assert.DoesNotContain("button: BtnWatchVideo", GameRun.Show(output, 0));
        Assert.Contains("button: BtnWatchVideo", GameRun.Show(output, 1));
    }

    [Fact]
    public void OnlyAClosedVideoGivesAHint()
    {
        using var run = Start();
        run.Play("wait 8");
        var game = Game;

        // Every callback is sent for interstitials, and every callback but Closed for videos; none
        // of them may change the hint count from 3 or show the pointer.
        foreach (AdsCallBackEnum callBack in Enum.GetValues(typeof(AdsCallBackEnum)))
        {
            game.Publish(new AdsCallBackEvent(AdsType.Interstitial, callBack));
            if (callBack != AdsCallBackEnum.Closed)
            {
                game.Publish(new AdsCallBackEvent(AdsType.Video, callBack));
            }
        }
        Assert.Equal(3, game.HintCount.Value);
        Assert.False(game.Pointer.Pointer.gameObject.activeSelf);

        game.Publish(new AdsCallBackEvent(AdsType.Video, AdsCallBackEnum.Closed));
        Assert.Equal(4, game.HintCount.Value);
        Assert.True(game.Pointer.Pointer.gameObject.activeSelf);
    }
}
