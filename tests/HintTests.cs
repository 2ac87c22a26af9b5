/*
 * Checks hints in GameRun starts from a saved level, and one CursorPointer on a fresh stage.
 * Board.At supplies the save written before a start, and Board.Marked reads a count from a `show`
 * block that tells how far a hint has pre-drawn.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;

public class HintTests
{
    [Fact]
    public void HintSpendsASavedHintThePointerWalksTheSolutionAndTheNextHintPreDrawsFiveSteps()
    {
        using var run = new GameRun();
        // The house, a GuideHint level solved d, e, c, d, a, b, c.
        run.Save(Board.At("002"));
        var output = run.Play("wait 8", "show", "click BtnHint", "wait 0.1", "show", "wait 1", "show",
            "click BtnHint", "wait 0.1", "show");

        Assert.Contains("label: TxtGuide = Tap the hint button to see the way", GameRun.Show(output, 0));
        var first = GameRun.Show(output, 1);
        // One hint spent from the starting 3.
        Assert.Contains("label: TxtHint = 2", first);
        Assert.DoesNotContain("label: TxtGuide = Tap the hint button to see the way", first);
        Assert.Contains("pointer: HandDown at (346, 1066)", first);
        // A second later the pointer has moved on along the solution.
        Assert.Contains("pointer: HandDown at (539, 1279)", GameRun.Show(output, 2));
        Assert.Equal(0, Board.Marked(first));
        var second = GameRun.Show(output, 3);
        Assert.Contains("label: TxtHint = 1", second);
        // The second hint pre-draws: 4 marked where the first left 0, and one hint is left in the
        // prefs.
        Assert.Equal(4, Board.Marked(second));
        Assert.Equal(1, (int) run.Prefs["HintCount"]);
    }

    [Fact]
    public void ANewPointerRunOrAStopEndsTheLoopingRunBeforeIt()
    {
        Stage.Fresh();
        var go = Stage.Obj("CursorPointer");
        var cursor = go.AddComponent<CursorPointer>();
        cursor.Pointer = new GameObject("Pointer").transform;
        cursor.PointerRenderer = cursor.Pointer.gameObject.AddComponent<SpriteRenderer>();
        cursor.OnMouseAnimators = new List<BaseRxAnimator>();
        go.SetActive(true);
        var walk = new List<MyPointerAction>
        {
            new MyPointerAction {Enum = PointerActionEnum.Appear, IsLocalPosition = true},
            new MyPointerAction {Enum = PointerActionEnum.MoveTo, Position = new Vector3(4, 0, 0), Time = 1, IsLocalPosition = true}
        };
        var stay = new MyPointerAction {Enum = PointerActionEnum.Appear, Position = new Vector3(0, 3, 0), IsLocalPosition = true};

        // The first run loops; the later run must end it, or the pointer would go on toward (4, 0,
        // 0).
        cursor.StartActions(walk, true).Subscribe();
        Stage.Wait(0.5f);
        cursor.StartActions(new List<MyPointerAction> {stay}).Subscribe();
        Stage.Wait(1.5f);
        Assert.True(cursor.Pointer.localPosition == new Vector3(0, 3, 0));

        cursor.StartActions(walk, true).Subscribe();
        Stage.Wait(0.5f);
        cursor.Stop();
        Stage.Wait(1.5f);
        // Stop hides the pointer and ends the loop.
        Assert.False(cursor.Pointer.gameObject.activeSelf);
    }

    [Fact]
    public void PreDrawingStopsOneStepShortOfTheSolution()
    {
        using var run = new GameRun();
        run.Save(Board.At("002"));
        var show = GameRun.LastShow(run.Play("wait 8", "click BtnHint", "click BtnHint", "click BtnHint", "wait 0.1", "show"));

        // Three clicks leave the level unsolved: no Win popup opens.
        Assert.Equal(5, Board.Marked(show));
        Assert.Contains("popup: None", show);
    }

    [Fact]
    public void AForceHintLevelStartsAHintByItselfWithoutSpendingOne()
    {
        using var run = new GameRun();
        run.Save(Board.At("001"));
        var show = GameRun.LastShow(run.Play("wait 8", "show"));

        Assert.Contains(show, x => x.StartsWith("pointer: "));
        // The hint count stays at its starting 3.
        Assert.Contains("label: TxtHint = 3", show);
    }

    [Fact]
    public void LeavingTheGuideUnusedLetsTheNextLevelTakeDrags()
    {
        using var run = new GameRun();
        run.Save(Board.At("002"));
        var show = GameRun.LastShow(run.Play("wait 8", "click BtnBack", "wait 2", "click BtnLevel 1", "wait 2",
            "drag 346 746 733 746", "show"));

        Assert.Contains("label: TxtLevel = Level 1", show);
        // A horizontal drag on level 1 marks one; the unused guide from 002 does not block it.
        Assert.Equal(1, Board.Marked(show));
    }
}
