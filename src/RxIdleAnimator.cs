/*
 * Runs an open-ended idle loop that can scale, fade and rotate the object at the same time. The in
 * pass only restarts DoAnimate_Loop as its own subscription. The loop ends when _stop is set,
 * which ResetAnimation does, so Animator_Out, DoAnimate_Out and a fresh in pass all stop it.
 * Register captures the starting scale, rotation and alpha, and every reset writes them back. Fade
 * reads and writes only one component, chosen by a fixed order of checks.
 */
using System;
using System.Collections;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RxIdleAnimator : BaseRxAnimator
{
    /// <summary>
    /// Seconds that DoAnimate_Out waits before it stops the loop and restores the captured values.
    /// </summary>
    public float WaitToOut;

    /// <summary>
    /// PingPong plays every other period backwards; any other value starts each period over from
    /// the beginning of the curve.
    /// </summary>
    [ConditionalField("Scale", null)]
    public AnimatorLoopType ScaleLoopType = AnimatorLoopType.PingPong;

    [ConditionalField("Scale", null)]
    public Vector3 ScaleFrom = new Vector3(1f, 1f, 1f);

    [ConditionalField("Scale", null)]
    public Vector3 ScaleTo = new Vector3(1.1f, 1.1f, 1.1f);

    /// <summary>
    /// Maps the linear phase 0..1 to the lerp factor. Vector3.Lerp clamps that factor to 0..1, so
    /// curve values outside that range hold at the end points.
    /// </summary>
    [ConditionalField("Scale", null)]
    public AnimationCurve ScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    /// <summary>
    /// Turns the scale effect on; HasIn is true when this, Fade or Rotate is set.
    /// </summary>
    [Header("Scale")]
    public bool Scale;

    [ConditionalField("Scale", null)]
    public float ScaleTime = 1f;

    [ConditionalField("Fade", null)]
    public AnimatorLoopType FadeLoopType = AnimatorLoopType.PingPong;

    /// <summary>
    /// Alpha at the two ends of a period. Mathf.Lerp clamps the curve output, so alpha stays
    /// between FadeFrom and FadeTo.
    /// </summary>
    [ConditionalField("Fade", null)]
    public float FadeFrom = 1f;

    [ConditionalField("Fade", null)]
    public float FadeTime = 1f;

    [ConditionalField("Fade", null)]
    public AnimationCurve FadeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Fade")]
    public bool Fade;

    [ConditionalField("Fade", null)]
    public float FadeTo;

    [ConditionalField("Rotate", null)]
    public Vector3 RotateFrom = Vector3.zero;

    /// <summary>
    /// Euler angles are lerped component by component, not through a quaternion, so the default (0,
    /// 0, 360) makes one full turn per period: at factor 0.5 the z angle is 180.
    /// </summary>
    [ConditionalField("Rotate", null)]
    public Vector3 RotateTo = new Vector3(0f, 0f, 360f);

    [ConditionalField("Rotate", null)]
    public float RotateTime = 3f;

    [ConditionalField("Rotate", null)]
    public AnimationCurve RotateCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Rotate")]
    public bool Rotate;

    /// <summary>
    /// Has no initializer, so it starts at the enum's zero value, while the scale and fade loop
    /// types start at PingPong.
    /// </summary>
    [ConditionalField("Rotate", null)]
    public AnimatorLoopType RotateLoopType;

    /// <summary>
    /// A negative value gives each effect its own period; zero or more switches to one shared
    /// period that drives every enabled effect together.
    /// </summary>
    public float IdleTime = -1f;

    /// <summary>
    /// _originSize, _startRotation and _startAlpha are taken in Register and written back by every
    /// ResetAnimation.
    /// </summary>
    private Vector3 _originSize;

    /// <summary>
    /// Candidate alpha targets; several may be found, but each alpha read or write uses only the
    /// first non-null one in its order of checks.
    /// </summary>
    private CanvasGroup _canvasGroup;

    private Image _image;

    private SpriteRenderer _spriteRenderer;

    private Text _text;

    private TMPro.TextMeshProUGUI _textMesh;

    private float _startAlpha;

    private Vector3 _startRotation;

    /// <summary>
    /// Set by ResetAnimation and cleared at the start of DoAnimate_Loop; the loop checks it once
    /// per iteration.
    /// </summary>
    private bool _stop;

    /// <summary>
    /// Subscription made by Animator_In; it is disposed before a new one is made and on
    /// Animator_Out.
    /// </summary>
    private IDisposable _dispose;

    /// <summary>
    /// Subscription running DoAnimate_Loop; it is replaced on each DoAnimate_In and disposed in
    /// OnDestroy.
    /// </summary>
    private IDisposable _loopDisposable;

    /// <summary>
    /// Returns false; DoAnimate_Out has no motion of its own and only stops the loop after
    /// WaitToOut.
    /// </summary>
    public override bool HasOut()
    {
        return false;
    }

    public override bool HasIn()
    {
        return Scale || Fade || Rotate;
    }

    protected override void Register()
    {
        base.Register();
        // Captured here, so resets restore the values present at registration, not those present
        // at the time of the reset.
        _originSize = base.transform.localScale;
        _startRotation = base.transform.localEulerAngles;
        _canvasGroup = base.GetComponent<CanvasGroup>();
        _image = base.GetComponent<Image>();
        _spriteRenderer = base.GetComponent<SpriteRenderer>();
        _text = base.GetComponent<Text>();
        _textMesh = base.GetComponent<TMPro.TextMeshProUGUI>();
        // Start alpha comes from the first of canvas group, image, sprite renderer, UI Text and
        // TextMeshPro that exists. With none of them present, the fade has no target.
        if (_canvasGroup != null)
        {
            _startAlpha = _canvasGroup.alpha;
        }
        else if (_image != null)
        {
            _startAlpha = _image.color.a;
        }
        else if (_spriteRenderer != null)
        {
            _startAlpha = _spriteRenderer.color.a;
        }
        else if (_text != null)
        {
            _startAlpha = _text.color.a;
        }
        else if (_textMesh != null)
        {
            _startAlpha = _textMesh.color.a;
        }
    }

    public override void ResetAnimation(bool setAcive = false)
    {
        base.ResetAnimation(setAcive);
        // Setting _stop here is what ends a running DoAnimate_Loop at its next check, so any reset
        // also stops the idle loop.
        _stop = true;
        base.transform.localScale = _originSize;
        // Only one alpha target is restored, checked in the order canvas group, image, sprite
        // renderer, TextMeshPro, UI Text.
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = _startAlpha;
        }
        else if (_image != null)
        {
            _image.color = _image.color.Fade(_startAlpha);
        }
        else if (_spriteRenderer != null)
        {
            _spriteRenderer.color = _spriteRenderer.color.Fade(_startAlpha);
        }
        else if (_textMesh != null)
        {
            _textMesh.color =  _textMesh.color.Fade(_startAlpha);
        }
        else if (_text != null)
        {
            _text.color =  _text.color.Fade(_startAlpha);
        }

        base.transform.localEulerAngles = _startRotation;
    }

    public override void Animator_In()
    {
        // Disposing the previous in-subscription first keeps two in-sequences from running side by
        // side.
        if (_dispose != null)
        {
            _dispose.Dispose();
        }

        // The reset sets _stop, so a loop that is still running exits at its next check.
        ResetAnimation();
        _dispose = IO_AnimatorIn().Subscribe();
    }

    public override void Animator_Out()
    {
        base.Animator_Out();
        // Only the in-subscription is disposed here. The loop subscription ends through the _stop
        // flag that the reset below sets; the loop then resets once more and reports Idle.
        if (_dispose != null)
        {
            _dispose.Dispose();
        }

        ResetAnimation();
    }

    public override IEnumerator DoAnimate_In()
    {
        ResetAnimation();
        // The loop runs as a separate subscription; the in-sequence finishes after one frame while
        // the loop keeps going until _stop is set or the next in-sequence disposes it.
        if (_loopDisposable != null)
        {
            _loopDisposable.Dispose();
        }

        _loopDisposable = Observable.FromCoroutine(DoAnimate_Loop).Subscribe();
        yield return null;
    }

    public IEnumerator DoAnimate_Loop()
    {
        // Reset runs before _stop is cleared, so this loop starts from the captured values; a loop
        // already running was disposed by DoAnimate_In.
        ResetAnimation();
        _stop = false;
        CheckRegister();
        // Busy and MovingIn hold for as long as the loop runs; the loop's end, DoAnimate_Out and
        // DoAnimate_InThenOut set them back to false and Idle.
        Busy.Value = true;
        State = RxAnimatorState.MovingIn;
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(true);
        }

        // _stop is not checked during this wait; a reset in the meantime still ends the loop
        // before its first frame.
        yield return new WaitForSeconds(DelayBeforeIn);
        // The flip flags mark odd periods, which PingPong plays backwards; the timers hold the
        // elapsed time within the current period.
        bool flipScale = false;
        bool flipFade = false;
        bool flipRotate = false;
        float timeScale = 0f;
        float timeFade = 0f;
        float timeRotate = 0f;
        float time = 0f;
        while (!_stop)
        {
            // Each effect wraps its own timer. With ScaleTime 1, a timer going from 0.98 to 1.03
            // flips flipScale and wraps to 0.03. PingPong then gives phase 0.97, heading back
            // toward ScaleFrom, while other loop types give 0.03 and start the curve over.
            if (IdleTime < 0f)
            {
                timeScale += Time.deltaTime;
                timeFade += Time.deltaTime;
                timeRotate += Time.deltaTime;
                if (Scale)
                {
                    if (timeScale > ScaleTime)
                    {
                        flipScale = !flipScale;
                        timeScale %= ScaleTime;
                    }

                    float t = ((ScaleLoopType == AnimatorLoopType.PingPong && flipScale) ? (1f - timeScale / ScaleTime) : (timeScale / ScaleTime));
                    t = ScaleCurve.Evaluate(t);
                    transform.localScale = Vector3.Lerp(ScaleFrom, ScaleTo, t);
                }

                if (Fade)
                {
                    if (timeFade > FadeTime)
                    {
                        flipFade = !flipFade;
                        timeFade %= FadeTime;
                    }

                    float t2 = ((FadeLoopType == AnimatorLoopType.PingPong && flipFade) ? (1f - timeFade / FadeTime) : (timeFade / FadeTime));
                    t2 = FadeCurve.Evaluate(t2);
                    // Only the first target found in this order gets the alpha; the others keep
                    // their colour.
                    if (_canvasGroup != null)
                    {
                        _canvasGroup.alpha = Mathf.Lerp(FadeFrom, FadeTo, t2);
                    }
                    else if (_image != null)
                    {
                        _image.color= _image.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, t2));
                    }
                    else if (_spriteRenderer != null)
                    {
                        _spriteRenderer.color = _spriteRenderer.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, t2));
                    }
                    else if (_textMesh != null)
                    {
                        _textMesh.color =  _textMesh.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, t2));
                    }
                    else if (_text != null)
                    {
                        _text.color =  _text.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, t2));
                    }
                }

                if (Rotate)
                {
                    if (timeRotate > RotateTime)
                    {
                        flipRotate = !flipRotate;
                        timeRotate %= RotateTime;
                    }

                    float t3 = ((RotateLoopType == AnimatorLoopType.PingPong && flipRotate) ? (1f - timeRotate / RotateTime) : (timeRotate / RotateTime));
                    t3 = RotateCurve.Evaluate(t3);
                    transform.localEulerAngles = Vector3.Lerp(RotateFrom, RotateTo, t3);
                }
            }
            else
            {
                time += Time.deltaTime;
                // In shared mode, the enabled scale and fade snap to their end values and hold for
                // DelayBeforeOut before the next period starts.
                if (time > IdleTime)
                {
                    // All three flags flip together in this branch.
                    flipScale = !flipScale;
                    flipFade = !flipFade;
                    flipRotate = !flipRotate;
                    time %= IdleTime;
                    if (DelayBeforeOut > 0f)
                    {
                        if (Scale)
                        {
                            transform.localScale = Vector3.Lerp(ScaleFrom, ScaleTo, 1f);
                        }

                        if (Fade)
                        {
                            if (_canvasGroup != null)
                            {
                                _canvasGroup.alpha = Mathf.Lerp(FadeFrom, FadeTo, 1f);
                            }
                            else if (_image != null)
                            {
                                _image.color = _image.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, 1f));
                            }
                            else if (_spriteRenderer != null)
                            {
                                _spriteRenderer.color = _spriteRenderer.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, 1f));
                            }
                            else if (_textMesh != null)
                            {
                                _textMesh.color =  _textMesh.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, 1f));
                            }
                            else if (_text != null)
                            {
                                _text.color =  _text.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, 1f));
                            }
                        }

                        // The end values are held during this wait; _stop is not checked until the
                        // wait ends and one more frame has been written.
                        yield return new WaitForSeconds(DelayBeforeOut);
                    }
                }

                // Phase within the shared period: with IdleTime 2 and time 0.5 it is 0.25, and on
                // an odd period PingPong turns it into 0.75.
                float t4 = time / IdleTime;
                float tScale = ((ScaleLoopType == AnimatorLoopType.PingPong && flipFade) ? (1f - t4) : t4);
                tScale = ScaleCurve.Evaluate(tScale);
                float tFade = ((FadeLoopType == AnimatorLoopType.PingPong && flipFade) ? (1f - t4) : t4);
                tFade = FadeCurve.Evaluate(tFade);
                if (Scale)
                {
                    transform.localScale = Vector3.Lerp(ScaleFrom, ScaleTo, tScale);
                }

                if (Fade)
                {
                    if (_canvasGroup != null)
                    {
                        _canvasGroup.alpha = Mathf.Lerp(FadeFrom, FadeTo, tFade);
                    }
                    else if (_image != null)
                    {
                        _image.color =  _image.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, tFade));
                    }
                    else if (_spriteRenderer != null)
                    {
                        _spriteRenderer.color = _spriteRenderer.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, tFade));
                    }
                    else if (_textMesh != null)
                    {
                        _textMesh.color =  _textMesh.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, tFade));
                    }
                    else if (_text != null)
                    {
                        _text.color =  _text.color.Fade(Mathf.Lerp(FadeFrom, FadeTo, tFade));
                    }
                }

                if (Rotate)
                {
                    float tRotate = ((RotateLoopType == AnimatorLoopType.PingPong && flipRotate) ? (1f - t4) : t4);
                    transform.localEulerAngles = Vector3.Lerp(RotateFrom, RotateTo, RotateCurve.Evaluate(tRotate));
                }
            }

            yield return new WaitForEndOfFrame();
        }

        // Reached only when _stop ends the loop and the subscription was not disposed; it restores
        // the captured values and reports the animator idle.
        ResetAnimation();
        Busy.Value = false;
        State = RxAnimatorState.Idle;
    }

    public override IEnumerator DoAnimate_Out()
    {
        // The loop keeps running through WaitToOut; only then is it stopped and the captured
        // values restored.
        yield return new WaitForSeconds(WaitToOut);
        _stop = true;
        ResetAnimation();
        Busy.Value = false;
        State = RxAnimatorState.Idle;
    }

    public override IEnumerator DoAnimate_InThenOut()
    {
        // Does not start the loop: after one end-of-frame wait it only restores the captured
        // values and reports Idle.
        yield return new WaitForEndOfFrame();
        ResetAnimation();
        Busy.Value = false;
        State = RxAnimatorState.Idle;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Disposing the loop subscription keeps DoAnimate_Loop from running on after this
        // component is destroyed.
        if (_loopDisposable != null)
        {
            _loopDisposable.Dispose();
        }
    }
}
