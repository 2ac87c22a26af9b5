/*
 * Each pass waits its delays, then steps sizeDelta once per frame by lerping over ResizeInTime or
 * ResizeOutTime, and writes the end size after the loop. Busy and State track the pass. With
 * DeactiveAfterOut, the object is activated at the start of an in pass and deactivated at the end
 * of an out pass. DoAnimate_InThenOut runs both passes back to back in one coroutine.
 * ResetAnimation uses _rectTransform, so Register must have run first.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Grows the RectTransform from ResizeInSize to the size it had at registration; the out pass goes
/// from that size to ResizeOutSize.
/// </summary>
public class RxResizeAnimator : BaseRxAnimator
{
    [Header("Resize In")]
    public float ResizeInTime = 0.5f;

    public Vector2 ResizeInSize;

    public Ease ResizeInEase = Ease.Linear;

    public float ResizeInDelay;

    public float ResizeInDelayAfter;

    [Header("Resize Out")]
    public float ResizeOutTime = 0.5f;

    public Vector2 ResizeOutSize;

    public Ease ResizeOutEase = Ease.Linear;

    public float ResizeOutDelay;

    public float ResizeOutDelayAfter;

    private RectTransform _rectTransform;

    private Vector2 _originSize;

    public override bool HasOut()
    {
        return true;
    }

    public override bool HasIn()
    {
        return true;
    }

    protected override void Register()
    {
        base.Register();
        _rectTransform = GetComponent<RectTransform>();
        // The authored sizeDelta is the end size of the in pass and the start size of the out pass, so
        // it must be captured before any reset overwrites it.
        _originSize = _rectTransform.sizeDelta;
    }

    public override void ResetAnimation(bool setAcive = false)
    {
        base.ResetAnimation(setAcive);
        // A reset sets the start size of the in pass, not the size captured in Register.
        _rectTransform.sizeDelta = ResizeInSize;
    }

    public override IEnumerator DoAnimate_In()
    {
        CheckRegister();
        Busy.Value = true;
        State = RxAnimatorState.MovingIn;
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(DelayBeforeIn);
        // Both delays are waited in turn, so DelayBeforeIn 0.2 and ResizeInDelay 0.3 delay the
        // growth by 0.5 seconds.
        yield return new WaitForSeconds(ResizeInDelay);
        float t = 0f;
        while (t < ResizeInTime)
        {
            t += Time.deltaTime;
            // The size is written after the end-of-frame wait. With ResizeInSize (0, 0), an origin
            // of (200, 100) and ResizeInTime 0.5, t 0.25 gives (100, 50).
            yield return new WaitForEndOfFrame();
            _rectTransform.sizeDelta = Vector2.Lerp(ResizeInSize, _originSize, t / ResizeInTime);
        }

        // Vector2.Lerp clamps the factor, so an overshoot of t past ResizeInTime still lands
        // exactly on _originSize.
        _rectTransform.sizeDelta = Vector2.Lerp(ResizeInSize, _originSize, t / ResizeInTime);
        yield return new WaitForSeconds(ResizeInDelayAfter);
        Busy.Value = false;
        State = RxAnimatorState.Idle;
    }

    public override IEnumerator DoAnimate_Out()
    {
        CheckRegister();
        State = RxAnimatorState.MovingOut;
        Busy.Value = true;
        yield return new WaitForSeconds(DelayBeforeOut);
        yield return new WaitForSeconds(ResizeOutDelay);
        float t = 0f;
        while (t < ResizeOutTime)
        {
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            // The lerp starts from _originSize, not from the current size, so a rect at any other
            // size jumps there on the first step.
            _rectTransform.sizeDelta = Vector2.Lerp(_originSize, ResizeOutSize, t / ResizeOutTime);
        }

        _rectTransform.sizeDelta = Vector2.Lerp(_originSize, ResizeOutSize, t / ResizeOutTime);
        yield return new WaitForSeconds(ResizeOutDelayAfter);
        State = RxAnimatorState.Reset;
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(false);
        }

        // Busy is cleared last, after State becomes Reset and after the object is deactivated when
        // DeactiveAfterOut is set.
        Busy.Value = false;
    }

    /// <summary>
    /// Repeats the steps of DoAnimate_In and then those of DoAnimate_Out, with every delay waited
    /// in order between them; Busy stays true across both halves.
    /// </summary>
    public override IEnumerator DoAnimate_InThenOut()
    {
        CheckRegister();
        Busy.Value = true;
        State = RxAnimatorState.MovingIn;
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(DelayBeforeIn);
        yield return new WaitForSeconds(ResizeInDelay);
        float t = 0f;
        while (t < ResizeInTime)
        {
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            _rectTransform.sizeDelta = Vector2.Lerp(ResizeInSize, _originSize, t / ResizeInTime);
        }

        _rectTransform.sizeDelta = Vector2.Lerp(ResizeInSize, _originSize, t / ResizeInTime);
        yield return new WaitForSeconds(ResizeInDelayAfter);
        yield return new WaitForSeconds(DelayBeforeOut);
        yield return new WaitForSeconds(ResizeOutDelay);
        t = 0f;
        while (t < ResizeOutTime)
        {
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            _rectTransform.sizeDelta = Vector2.Lerp(_originSize, ResizeOutSize, t / ResizeOutTime);
        }

        _rectTransform.sizeDelta = Vector2.Lerp(_originSize, ResizeOutSize, t / ResizeOutTime);
        yield return new WaitForSeconds(ResizeOutDelayAfter);
        State = RxAnimatorState.Reset;
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(false);
        }

        Busy.Value = false;
    }
}
