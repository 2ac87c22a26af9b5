/*
 * Plays a scripted sequence of pointer steps (appear, move, press, release, click, disappear) on
 * the Pointer transform. StartActions stops any running sequence and returns an observable that
 * runs the steps as a coroutine once subscribed, and Stop cancels it. The _mouseOn property
 * switches the sprite and OnMouseAnimators whenever a MouseDown or MouseUp step changes it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;


/// <summary>
/// One step: Enum picks the action, Position the target, Time the move duration or the wait after
/// Disappear, and DelayAfter the wait after the other steps.
/// </summary>
public class MyPointerAction
{
    public PointerActionEnum Enum;
    public Vector3 Position;
    public float Time;
    public float DelayAfter;
    public bool IsLocalPosition;
    public AnimationCurve Curve;
}

public class CursorPointer : MonoBehaviour
{
    public Transform Pointer;
    public SpriteRenderer PointerRenderer;
    public Sprite PointerRealseSprite;
    public Sprite PointerHoldSprite;
    public List<BaseRxAnimator> OnMouseAnimators;
    /// <summary>
    /// True selects the release sprite and calls MoveIn on the animators; false selects the hold
    /// sprite and calls MoveOut.
    /// </summary>
    public BoolReactiveProperty _mouseOn = new BoolReactiveProperty();
    private System.IDisposable _disposable;


    private void Awake()
    {
        // A reactive property pushes its current value on subscribe, so the false state is applied
        // once here in Awake.
        _mouseOn.Subscribe(value =>
        {
            if (value)
            {
                if (PointerRealseSprite != null)
                {
                    PointerRenderer.sprite = PointerRealseSprite;
                }

                OnMouseAnimators.MoveIn();
            }
            else
            {
                if (PointerHoldSprite != null)
                {
                    PointerRenderer.sprite = PointerHoldSprite;
                }

                OnMouseAnimators.MoveOut();
            }
        });
    }

    /// <summary>
    /// Resets to the released state, hides the pointer, kills its tweens and stops the sequence
    /// that StartActions last started.
    /// </summary>
    public void Stop()
    {
        _mouseOn.Value = false;
        Pointer.gameObject.SetActive(false);
        Pointer.DOKill();
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }

    public IObservable<Unit> StartActions(List<MyPointerAction> steps, bool loop = false)
    {
        Stop();
        Pointer.gameObject.SetActive(true);
        // Nothing runs until the result is subscribed; the inner subscription is kept in
        // _disposable so the next Stop or StartActions cancels this sequence.
        return Observable.Create<Unit>(observer => _disposable = Guide(steps, loop).Subscribe(observer));
    }

    private IObservable<Unit> Guide(List<MyPointerAction> steps, bool loop = false)
    {
        return Observable.FromCoroutine(() => IEStartActions(steps, loop));
    }

    IEnumerator IEStartActions(List<MyPointerAction> steps, bool loop)
    {
        // With loop set, the steps repeat until the subscription is disposed.
        do
        {
            foreach (MyPointerAction step in steps)
            {
                if (step.Enum == PointerActionEnum.Appear)
                {
                    Pointer.gameObject.SetActive(true);
                    if (step.IsLocalPosition)
                    {
                        Pointer.localPosition = step.Position;
                    }
                    else
                    {
                        Pointer.position = step.Position;
                    }

                    yield return new WaitForSeconds(step.DelayAfter);
                }

                // A click runs the animators in and then out without touching _mouseOn, so the
                // sprite stays as it is.
                if (step.Enum == PointerActionEnum.Click)
                {
                    OnMouseAnimators.WhenAllMoveInThenOut().Subscribe();
                    yield return new WaitForSeconds(step.DelayAfter);
                }

                if (step.Enum == PointerActionEnum.MouseDown)
                {
                    _mouseOn.Value = true;
                    yield return new WaitForSeconds(step.DelayAfter);
                }

                if (step.Enum == PointerActionEnum.MouseUp)
                {
                    _mouseOn.Value = false;
                    yield return new WaitForSeconds(step.DelayAfter);
                }

                if (step.Enum == PointerActionEnum.MoveTo)
                {
                    // The start point is read in the same space the step targets, so local and
                    // world positions are not mixed.
                    var startPos = step.IsLocalPosition ? Pointer.localPosition : Pointer.position;
                    float t = 0;
                    // If Time is zero or less, the loop never runs and the pointer stays put. With
                    // Time 0.5 and 0.1-second frames, the first frame moves 20% of the way; the
                    // last frame can push t past Time, and Lerp's clamp holds the pointer at
                    // Position.
                    while (t < step.Time)
                    {
                        t += Time.deltaTime;
                        Vector3 pos = step.Curve == null
                            ? Vector3.Lerp(startPos, step.Position, t / step.Time)
                            : Vector3.Lerp(startPos, step.Position, step.Curve.Evaluate(t / step.Time));
                        if (step.IsLocalPosition)
                        {
                            Pointer.localPosition = pos;
                        }
                        else
                        {
                            Pointer.position = pos;
                        }

                        yield return new WaitForEndOfFrame();
                    }

                    yield return new WaitForSeconds(step.DelayAfter);
                }

                if (step.Enum == PointerActionEnum.Disappear)
                {
                    Pointer.gameObject.SetActive(false);
                    // Disappear waits for Time, not DelayAfter.
                    yield return new WaitForSeconds(step.Time);
                }
            }
        } while (loop);
    }
}
