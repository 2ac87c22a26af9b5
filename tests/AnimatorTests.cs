/*
 * Builds objects with Stage, adds the game's animators, lets time pass with Stage.Wait and then
 * checks their Busy flag, their State, their completion callbacks and the values they tween. Each
 * test begins with Stage.Fresh. RxAnimator covers fading, scaling and moving in and out. The other
 * animators fill an Image, resize a RectTransform and loop an idle effect.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimatorTests
{
    [Fact]
    public void RxAnimatorInOutAndInThenOutCompleteWithBusyAndStateFollowingEachPhase()
    {
        Stage.Fresh();
        // A popup as the scenes hold it: fades a CanvasGroup, grows from 0.8 and slides down from 400.
        var go = Stage.Obj("Popup", true);
        var group = go.AddComponent<CanvasGroup>();
        var anim = go.AddComponent<RxAnimator>();
        anim.FadeIn = anim.FadeOut = anim.ScaleIn = anim.ScaleOut = anim.MoveIn = anim.MoveOut = true;
        anim.FadeInTime = anim.FadeOutTime = anim.ScaleInTime = anim.ScaleOutTime = anim.MoveInTime = anim.MoveOutTime = 0.3f;
        anim.ScaleInFrom = anim.ScaleOutTo = new Vector3(0.8f, 0.8f, 1f);
        anim.MoveInFrom = anim.MoveOutTo = new Vector3(0, 400, 0);
        go.SetActive(true);
        // After activation the object is inactive again, and only the In run makes it visible.
        Assert.False(go.activeSelf);
        var done = new List<string>();

        anim.IO_AnimatorIn().Subscribe(_ => { }, () => done.Add("in"));
        // Every phase lasts 0.3 s, so at 0.1 s the popup is partway through, and at 0.5 s it has
        // finished with 0.2 s to spare.
        Stage.Wait(0.1f);
        Assert.True(go.activeSelf && anim.Busy.Value && anim.State == RxAnimatorState.MovingIn);
        Stage.Wait(0.4f);
        Assert.Equal(new[] {"in"}, done);
        Assert.False(anim.Busy.Value);
        Assert.Equal(RxAnimatorState.Idle, anim.State);
        Assert.Equal(1f, group.alpha, 3);
        // The In run ends at the object's resting values (alpha 1, scale 1, anchoredPosition
        // zero), not at the From values.
        Assert.True(go.transform.localScale == Vector3.one && ((RectTransform) go.transform).anchoredPosition == Vector2.zero);

        anim.IO_AnimatorOut().Subscribe(_ => { }, () => done.Add("out"));
        Stage.Wait(0.1f);
        Assert.True(anim.Busy.Value && anim.State == RxAnimatorState.MovingOut);
        Stage.Wait(0.4f);
        Assert.Equal(new[] {"in", "out"}, done);
        Assert.False(go.activeSelf || anim.Busy.Value);
        // After an Out run the state is Reset, not Idle, and alpha stays at 0.
        Assert.Equal(RxAnimatorState.Reset, anim.State);
        Assert.Equal(0f, group.alpha, 3);

        anim.IO_AnimatorInThenOut().Subscribe(_ => { }, () => done.Add("in then out"));
        Stage.Wait(0.1f);
        Assert.True(go.activeSelf && anim.Busy.Value && anim.State == RxAnimatorState.MovingIn);
        // In then Out takes 0.6 s: at 0.5 s the In part is done and the Out part is running, and
        // by 0.9 s both are over.
        Stage.Wait(0.4f);
        Assert.True(anim.Busy.Value && anim.State == RxAnimatorState.MovingOut);
        Stage.Wait(0.4f);
        Assert.Equal("in then out", done.Last());
        Assert.False(go.activeSelf || anim.Busy.Value);
        Assert.Equal(RxAnimatorState.Reset, anim.State);
    }

    [Fact]
    public void WhenAllMoveInThenOutGrowsThePressRingFullyBeforeItShrinksAway()
    {
        Stage.Fresh();
        // The cursor pointer's press ring: grows from half size, shrinks back and hides.
        var go = Stage.Obj("Press");
        go.AddComponent<SpriteRenderer>();
        var anim = go.AddComponent<RxAnimator>();
        anim.ScaleIn = anim.ScaleOut = true;
        anim.ScaleInFrom = anim.ScaleOutTo = new Vector3(0.5f, 0.5f, 1f);
        anim.ScaleInTime = anim.ScaleOutTime = 0.15f;
        anim.ScaleInEase = anim.ScaleOutEase = Ease.Linear;
        go.SetActive(true);
        var animators = new List<BaseRxAnimator> {anim};

        var completed = false;
        animators.WhenAllMoveInThenOut().Subscribe(_ => { }, () => completed = true);
        var largest = 0f;
        // Thirty frames of 1/60 s make 0.5 s, more than the 0.15 s grow plus the 0.15 s shrink.
        // The largest sampled scale must reach 1, so the shrink may not start before the grow has
        // finished.
        for (var i = 0; i < 30; i++)
        {
            Stage.Wait(1 / 60f);
            largest = Mathf.Max(largest, go.transform.localScale.x);
        }

        Assert.Equal(1f, largest, 3);
        Assert.True(completed);
        Assert.False(go.activeSelf || animators.IsAnimating());
    }

    [Fact]
    public void FillResizeAndIdleAnimatorsPlayToTheirEnds()
    {
        Stage.Fresh();
        var fill = Stage.Obj("Fill", true).AddComponent<RxImageFillAnimator>();
        fill.FillTime = 0.5f;
        var resizeGo = Stage.Obj("Bar", true);
        var rect = (RectTransform) resizeGo.transform;
        rect.sizeDelta = new Vector2(400, 100);
        var resize = resizeGo.AddComponent<RxResizeAnimator>();
        resize.ResizeInSize = resize.ResizeOutSize = new Vector2(0, 100);
        resize.ResizeInTime = resize.ResizeOutTime = 0.3f;
        var idle = Stage.Obj("Glow").AddComponent<RxIdleAnimator>();
        idle.Scale = true;
        foreach (var x in new BaseRxAnimator[] {fill, resize, idle})
        {
            x.gameObject.SetActive(true);
        }

        var done = 0;
        fill.IO_AnimatorIn().Subscribe(_ => done++);
        resize.IO_AnimatorIn().Subscribe(_ => done++);
        idle.IO_AnimatorIn().Subscribe(_ => done++);
        Stage.Wait(0.15f);
        // The bar starts at ResizeInSize, 0 wide, and grows back to its 400 width over 0.3 s, so
        // at 0.15 s its width must lie between 100 and 300.
        Assert.InRange(rect.sizeDelta.x, 100f, 300f);
        Assert.InRange(fill.GetComponent<Image>().fillAmount, 0.1f, 0.5f);
        Assert.True(resize.Busy.Value && idle.Busy.Value);
        Assert.NotEqual(Vector3.one, idle.transform.localScale);
        Stage.Wait(0.5f);
        // By 0.65 s all three In runs have ended, the idle one included, giving three OnNext calls
        // in all.
        Assert.Equal(3, done);
        Assert.Equal(1f, fill.GetComponent<Image>().fillAmount);
        Assert.True(rect.sizeDelta == new Vector2(400, 100));

        resize.IO_AnimatorOut().Subscribe(_ => done++);
        idle.IO_AnimatorOut().Subscribe(_ => done++);
        Stage.Wait(0.15f);
        Assert.True(rect.sizeDelta.x < 400 && resize.State == RxAnimatorState.MovingOut);
        Stage.Wait(0.3f);
        Assert.Equal(5, done);
        // The Out run leaves the bar at ResizeOutSize and deactivates it, while the idle animator
        // puts its scale back to one.
        Assert.True(rect.sizeDelta == new Vector2(0, 100));
        Assert.False(resizeGo.activeSelf || resize.Busy.Value || idle.Busy.Value);
        Assert.True(idle.transform.localScale == Vector3.one);
    }

    [Fact]
    public void IdleAnimatorRunsOneLoopAtATimeAndOnlyItsEnabledEffects()
    {
        Stage.Fresh();
        // A glow that grows from 1 to 2 each second, restarted while it runs.
        var glow = Stage.Obj("Glow").AddComponent<RxIdleAnimator>();
        glow.Scale = true;
        glow.ScaleTo = new Vector3(2, 2, 2);
        glow.DelayBeforeIn = 0.5f;
        glow.gameObject.SetActive(true);
        glow.Animator_In();
        Stage.Wait(1f);
        // The 0.5 s delay has passed, so the glow is scaling.
        Assert.NotEqual(Vector3.one, glow.transform.localScale);
        glow.Animator_In();
        Stage.Wait(0.25f);
        // Calling Animator_In again restarts from the beginning: 0.25 s into the new 0.5 s delay
        // the scale is back at one, instead of a second loop running on top of the first.
        Assert.True(glow.transform.localScale == Vector3.one);

        // A spinner on one shared period: it turns, and keeps its size and alpha.
        var spinGo = Stage.Obj("Spinner");
        var sprite = spinGo.AddComponent<SpriteRenderer>();
        var spin = spinGo.AddComponent<RxIdleAnimator>();
        spin.Rotate = true;
        spin.IdleTime = 1f;
        spinGo.SetActive(true);
        spin.Animator_In();
        Stage.Wait(0.5f);
        Assert.True(spinGo.transform.localScale == Vector3.one);
        Assert.Equal(1f, sprite.color.a);
        // Only Rotate is enabled, so the scale and alpha stay untouched. Halfway through the 1 s
        // IdleTime, the z angle must lie between 90 and 270 degrees.
        Assert.InRange(spinGo.transform.localEulerAngles.z, 90f, 270f);
    }
}
