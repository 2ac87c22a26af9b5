/*
 * Base for animators that pass each In, Out or InThenOut request to every entry in Others, then
 * wrap the subclass's own coroutine in a UniRx observable. Subclasses supply the five abstract
 * members. The base only picks which coroutine runs, and Reverse swaps In and Out. The IO_ methods
 * return cold observables, so this object's coroutine starts only when something subscribes, while
 * the Animator_ methods subscribe at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;

public abstract class BaseRxAnimator : ObvoTra.Kernel.FenraroComponent
{
    public List<BaseRxAnimator> Others;
    public bool ResetOnStart;
    public bool DeactiveAfterOut = true;
    public bool Reverse;
    public BoolReactiveProperty Busy;
    public RxAnimatorState State = RxAnimatorState.Idle;

    public AudioClip AnimInClip;
    public AudioClip AnimOutClip;
    public SoundEnum AnimInSound;
    public SoundEnum AnimOutSound;

    public float DelayBeforeIn;
    public float DelayBeforeOut;

    protected override void Awake()
    {
        base.Awake();
        if (ResetOnStart)
        {
            ResetAnimation();
        }
        // This runs for flagged children whether or not this animator reset itself; when it did,
        // its ResetAnimation has already reset every child once.
        Others.ForEach(x =>
        {
            if (x.ResetOnStart)
            {
                x.ResetAnimation();
            }
        });
    }

    protected override void Register()
    {
        base.Register();
    }

    public virtual void ResetAnimation(bool setActive = false)
    {
        if (setActive)
        {
            gameObject.SetActive(true);
        }
        // Kills tweens whose target is this transform before the children are reset. Children are
        // always reset with setActive left false, even when this call passed true.
        transform.DOKill();

        Others.ForEach(x =>
        {
            x.ResetAnimation();
        });
    }

    public virtual bool IsAnimating()
    {
        return Busy.Value;
    }

    [ContextMenu("Animate In")]
    public virtual void Animator_In()
    {
        IO_AnimatorIn().Subscribe();
    }

    [ContextMenu("Animate Out")]
    public virtual void Animator_Out()
    {
        IO_AnimatorOut().Subscribe();
    }

    [ContextMenu("Animate In then Out")]
    public virtual void Animator_InThenOut()
    {
        IO_AnimatorInThenOut().Subscribe();
    }

    /// <summary>
    /// Others are started through their own Animator_In when this method is called, before the
    /// returned observable is subscribed, so they never wait for this one.
    /// </summary>
    public IObservable<Unit> IO_AnimatorIn()
    {
        Others.ForEach(x =>
        {
            x.Animator_In();
        });

        if (!Reverse)
        {
            return Observable.FromCoroutine(DoAnimate_In);
        }
        return Observable.FromCoroutine(DoAnimate_Out);
    }

    public IObservable<Unit> IO_AnimatorOut()
    {
        Others.ForEach(x =>
        {
            x.Animator_Out();
        });

        if (Reverse)
        {
            return Observable.FromCoroutine(DoAnimate_In);
        }
        return Observable.FromCoroutine(DoAnimate_Out);
    }

    public IObservable<Unit> IO_AnimatorInThenOut()
    {
        Others.ForEach(x =>
        {
            x.Animator_InThenOut();
        });
        // Reverse is not consulted here.
        return Observable.FromCoroutine(DoAnimate_InThenOut);
    }

    public abstract bool HasOut();
    public abstract bool HasIn();
    public abstract IEnumerator DoAnimate_In();
    public abstract IEnumerator DoAnimate_Out();
    public abstract IEnumerator DoAnimate_InThenOut();
}
