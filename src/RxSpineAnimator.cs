/*
 * Plays Spine animations on track 0 of the SkeletonGraphic. The in pass reinitializes the
 * skeleton, waits its delays and queues AnimationInNames; the out pass waits its delays and queues
 * AnimationOutNames. The first name replaces whatever is playing, and each later one is queued
 * behind it. The coroutines wait the fixed AnimationInTime or AnimationOutTime, not the length of
 * the animations.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonGraphic))]
public class RxSpineAnimator : BaseRxAnimator
{
    public string[] AnimationInNames;

    public bool AnimationInLoop;

    public float AnimationInDelay;

    public float AnimationInTime;

    public string[] AnimationOutNames;

    public float AnimationOutDelay;

    public float AnimationOutTime;

    private SkeletonGraphic _skeletonGraphic;

    protected override void Register()
    {
        base.Register();
        _skeletonGraphic = GetComponent<SkeletonGraphic>();
    }

    public override bool HasOut()
    {
        return true;
    }

    public override bool HasIn()
    {
        return false;
    }

    public override IEnumerator DoAnimate_In()
    {
        _skeletonGraphic.Initialize(overwrite: true);
        yield return new WaitForSeconds(DelayBeforeIn);
        yield return new WaitForSeconds(AnimationInDelay);
        for (int i = 0; i < AnimationInNames.Length; i++)
        {
            if (i == 0)
            {
                // Only the last name can loop, and only with AnimationInLoop: the names a, b, c
                // play a and b once, then loop c.
                _skeletonGraphic.AnimationState.SetAnimation(0, AnimationInNames[i], i == AnimationInNames.Length - 1 && AnimationInLoop);
            }
            else
            {
                _skeletonGraphic.AnimationState.AddAnimation(0, AnimationInNames[i], i == AnimationInNames.Length - 1 && AnimationInLoop, 0f);
            }
        }

        yield return new WaitForSeconds(AnimationInTime);
    }

    public override IEnumerator DoAnimate_Out()
    {
        yield return new WaitForSeconds(DelayBeforeOut);
        yield return new WaitForSeconds(AnimationOutDelay);
        // Out animations never loop; with an empty name list nothing is set and only the waits
        // run.
        for (int i = 0; i < AnimationOutNames.Length; i++)
        {
            if (i == 0)
            {
                _skeletonGraphic.AnimationState.SetAnimation(0, AnimationOutNames[i], loop: false);
            }
            else
            {
                _skeletonGraphic.AnimationState.AddAnimation(0, AnimationOutNames[i], loop: false, 0f);
            }
        }

        yield return new WaitForSeconds(AnimationOutTime);
    }

    public override IEnumerator DoAnimate_InThenOut()
    {
        yield return DoAnimate_In();
        yield return DoAnimate_Out();
    }
}
