/*
 * Checks game start in two ways: one test plays a scripted run through GameRun and reads its
 * printed screen state and saved prefs, while the other builds the kernel and loading screen by
 * hand with Stage and checks them directly.
 */
using System;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTheLoadingProgressThenContinuesAtTheFirstLevel()
    {
        using var run = new GameRun();
        // The first show comes 1.5 s in, during loading, so the progress label can match; the last
        // show, 8 s in, is read for the level screen.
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

    [Fact]
    public void AKernelAlreadyThereCountsAsLoadedAndAFullProgressFillsTheLoadingScreenOnce()
    {
        Stage.Fresh();
        // The static flag can be left set by an earlier test, so it is cleared first.
        SceneLoader.IsKernelLoaded = false;
        new GameObject("FenraroKernel").AddComponent<FenraroKernel>();
        new GameObject("SceneLoader").AddComponent<SceneLoader>();
        var loaded = false;
        // The flag is set only on completion, not on emitted values.
        SceneLoader.WaitToKernelLoaded().Subscribe(_ => { }, () => loaded = true);
        // Six frames at 60 a second.
        Stage.Wait(0.1f);
        Assert.True(loaded);

        var screen = Stage.Obj("AssetLoadingScreen", true).AddComponent<AssetLoadingScreen>();
        screen.ProgressBar = Stage.Obj("ImgProgress", true).AddComponent<Image>();
        screen.TxtProgress = Stage.Obj("TxtProgress", true).AddComponent<Text>();
        screen.TxtLoading = Stage.Obj("TxtLoading", true).AddComponent<Text>();
        // Progress starts full before injection and then drops; the display is expected to stay at
        // 100% and a fill of 1.
        var progress = new FloatReactiveProperty {Value = 1f};
        screen.InjectProgress(progress);
        progress.Value = 0.5f;
        Assert.Equal(("100%", 1f), (screen.TxtProgress.text, screen.ProgressBar.fillAmount));
    }
}
