/*
 * Covers screen navigation in a full game run, a delayed popup on a PopupManager built by hand,
 * and pausing during play. The first and last tests drive GameRun with scripted commands and read
 * its text output. The popup test wires the manager's fields after Stage.Fresh and steps time with
 * Stage.Wait to see the popup before and after its delay.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void ScreensGoBackByEscapeAndButtonsAndForwardByButtonsWithInputOffDuringTheTransition()
    {
        using var run = new GameRun();
        // Escape from play starts the move to level select, and the click right after it falls
        // inside the transition and is ignored. Each show then prints one screen: level select,
        // then category select after escape, the menu after BtnBack, and play again after the
        // three forward buttons.
        var output = run.Play("wait 8", "key escape", "click BtnBack", "wait 2", "show",
            "key escape", "wait 2", "show",
            "click BtnBack", "wait 2", "show",
            "click BtnPlay", "wait 2", "click BtnPack", "wait 2", "click BtnLevel", "wait 2", "show");

        Assert.Contains("click BtnBack: nothing happened (input is off", output);
        // Takes the word after "screen: " at the start of each output line, one per show.
        var screens = Regex.Matches(output, @"^screen: (\w+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value);
        Assert.Equal(new[] {"LevelSelectScreen", "CategorySelectScreen", "MenuScreen", "PlayScreen"}, screens);

        // A request for a screen the manager does not hold leaves the shown one, free and with input on.
        ScreenManager.Instance.Publish(new RequestScreenCommand(typeof(IntroScreen)));
        Stage.Wait(2);
        Assert.True(!ScreenManager.Instance.Busy.Value && ScreenManager.Instance.EventSystem.enabled);
        Assert.Equal(typeof(PlayScreen), ScreenManager.Instance.CurrentScreenType.Value);
    }

    [Fact]
    public void APopupAnimatedOnlyByItsAnimsShowsAfterTheDelayItIsGiven()
    {
        Stage.Fresh();
        var managerGo = Stage.Obj("PopupManager");
        var manager = managerGo.AddComponent<PopupManager>();
        manager.PopupUI = new GameObject("PopupUI");
        manager.UIBlock = new GameObject("UIBlock");
        manager.BtnClickOutsideToClose = new GameObject("BtnCloseOutside").AddComponent<Button>();
        manager.PopupContainer = new GameObject("PopupContainer").transform;
        var popup = Stage.Obj("PopupTutorial", true).AddComponent<PopupItem>();
        popup.Popup = PopupEnum.Tutorial;
        popup.transform.SetParent(manager.PopupContainer, false);
        var panel = Stage.Obj("Panel", true);
        panel.transform.SetParent(popup.transform, false);
        panel.AddComponent<CanvasGroup>();
        var anim = panel.AddComponent<RxAnimator>();
        anim.FadeIn = anim.FadeOut = true;
        anim.FadeInTime = anim.FadeOutTime = 0.2f;
        popup.Anims.Add(anim);
        foreach (var go in new[] {managerGo, popup.gameObject, panel})
        {
            go.SetActive(true);
        }
        // Lets the freshly activated objects run briefly before the popup is requested.
        Stage.Wait(0.1f);

        // With a 0.5 s delay nothing shows at 0.3 s, and the popup is up by 0.9 s.
        manager.ShowPopup(PopupEnum.Tutorial, 0.5f);
        Stage.Wait(0.3f);
        Assert.Equal(PopupEnum.None, manager.CurrentPopup);
        Stage.Wait(0.6f);
        Assert.True(manager.CurrentPopup == PopupEnum.Tutorial && popup.State == PopupState.Showing && panel.activeSelf);
        // Closing runs the 0.2 s fade out, so after 0.5 s the popup object is inactive and no
        // popup is current.
        manager.ClosePopup();
        Stage.Wait(0.5f);
        Assert.True(manager.CurrentPopup == PopupEnum.None && !popup.gameObject.activeSelf);

        var showed = false;
        // The params overload also takes a delay; OnShowed must not fire before it and must have
        // fired by 0.9 s.
        manager.ShowPopup(PopupEnum.Tutorial, new ShowPopupParams {Delay = 0.5f, OnShowed = () => showed = true});
        Stage.Wait(0.3f);
        Assert.False(showed || popup.gameObject.activeSelf);
        Stage.Wait(0.6f);
        Assert.True(showed && popup.State == PopupState.Showing);
    }

    [Fact]
    public void PauseStopsDrawingAndBtnResumeOrEscapeResumes()
    {
        using var run = new GameRun();
        // While paused the drag from a to b draws nothing; after BtnResume the same drag marks one
        // edge, and escape also closes Pause and leaves the state Playing.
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
