/*
 * Plays configurable in and out animations (move, scale and fade) on one Unity object with DOTween
 * tweens, timed by coroutines. Register records the object's rest position, scale and alpha.
 * ResetAnimation puts the object at its "from" values. DoAnimate_In tweens back to the recorded
 * rest values, DoAnimate_Out tweens to the "to" values, and DoAnimate_InThenOut runs both in
 * sequence. Each coroutine sets Busy and State, waits for the longest enabled effect (tween time
 * plus delay plus after-delay), then clears Busy. The rest values from Register are the targets
 * every in-tween returns to, so they must be captured before any animation moves the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RxAnimator : BaseRxAnimator
{
    /// <summary>
    /// For move-in, ResetAnimation places the object at MoveInFrom and the tween returns it to the
    /// position recorded by Register. Only the SpecificPosition move type is placed or tweened.
    /// MoveInDelay delays the tween start. AfterMoveInDelay is added to the coroutine's wait even
    /// when MoveIn is off.
    /// </summary>
    [Header ("Move In")]
    public bool MoveIn;
    [ConditionalField("MoveIn")] public AnimatorMoveType MoveInType;
    [ConditionalField("MoveIn")] public Vector3 MoveInFrom;
    [ConditionalField("MoveIn")] public float MoveInDelay;
    [ConditionalField("MoveIn")] public float MoveInTime = 0.5f;
    [ConditionalField("MoveIn")] public Ease MoveInEase = Ease.OutBack;
    [ConditionalField("MoveIn")] public float AfterMoveInDelay;

    /// <summary>
    /// Move-out tweens from wherever the object currently is to MoveOutTo. With a RectTransform
    /// this is an anchored position, otherwise a local position.
    /// </summary>
    [Header ("Move Out")]
    public bool MoveOut;
    [ConditionalField("MoveOut")] public AnimatorMoveType MoveOutType;
    [ConditionalField("MoveOut")] public Vector3 MoveOutTo;
    [ConditionalField("MoveOut")] public float MoveOutDelay;
    [ConditionalField("MoveOut")] public float MoveOutTime = 0.5f;
    [ConditionalField("MoveOut")] public Ease MoveOutEase = Ease.InBack;
    [ConditionalField("MoveOut")] public float AfterMoveOutDelay;

    /// <summary>
    /// FadeInFrom is the alpha ResetAnimation applies, and the fade-in tweens back to the alpha
    /// recorded by Register.
    /// </summary>
    [Header ("Fade In")]
    public bool FadeIn;
    [ConditionalField("FadeIn")] public float FadeInFrom;
    [ConditionalField("FadeIn")] public float FadeInDelay;
    [ConditionalField("FadeIn")] public float FadeInTime = 0.5f;
    [ConditionalField("FadeIn")] public Ease FadeInEase = Ease.OutBack;
    [ConditionalField("MoveIn")] public float AfterFadeInDelay;

    /// <summary>
    /// FadeOutTo is an absolute alpha target for the first alpha-bearing component found.
    /// </summary>
    [Header ("Fade Out")]
    public bool FadeOut;
    [ConditionalField("FadeOut")] public float FadeOutTo;
    [ConditionalField("FadeOut")] public float FadeOutDelay;
    [ConditionalField("FadeOut")] public float FadeOutTime = 0.5f;
    [ConditionalField("FadeOut")] public Ease FadeOutEase = Ease.InBack;
    [ConditionalField("FadeOut")] public float AfterFadeOutDelay;

    /// <summary>
    /// ScaleInFrom is applied by ResetAnimation, and the scale-in tween returns to the scale
    /// recorded by Register.
    /// </summary>
    [Header ("Scale In")]
    public bool ScaleIn;
    [ConditionalField("ScaleIn")] public Vector3 ScaleInFrom;
    [ConditionalField("ScaleIn")] public float ScaleInDelay;
    [ConditionalField("ScaleIn")] public float ScaleInTime = 0.5f;
    [ConditionalField("ScaleIn")] public Ease ScaleInEase = Ease.OutBack;
    [ConditionalField("MoveIn")] public float AfterScaleInDelay;

    /// <summary>
    /// ScaleOutTo is an absolute local scale, not a factor of the rest scale.
    /// </summary>
    [Header ("Scale Out")]
    public bool ScaleOut;
    [ConditionalField("ScaleOut")] public Vector3 ScaleOutTo;
    [ConditionalField("ScaleOut")] public float ScaleOutDelay;
    [ConditionalField("ScaleOut")] public float ScaleOutTime = 0.5f;
    [ConditionalField("ScaleOut")] public Ease ScaleOutEase = Ease.InBack;
    [ConditionalField("ScaleOut")] public float AfterScaleOutDelay;

    [Header ("Idle")]
    
    [Header ("Paticles")]
    public float ParticleTimeAdjust;

    /// <summary>
    /// AfterInParticleSystems are played by a timer that fires ParticleTimeAdjust seconds before
    /// the in wait ends. OnStartParticleSystems are restarted at the very start of DoAnimate_In,
    /// before DelayBeforeIn.
    /// </summary>
    public List<ParticleSystem> AfterInParticleSystems;
    public List<ParticleSystem> OnStartParticleSystems;

    /// <summary>
    /// When present, this selects anchoredPosition over transform.localPosition for every read and
    /// write of position.
    /// </summary>
    private RectTransform _rectTransform;
    /// <summary>
    /// Rest position captured once in Register. The in-tweens target it, and ResetAnimation
    /// restores it for move-out-only setups.
    /// </summary>
    private Vector3 _startPos;
    private Vector3 _startScale;
    /// <summary>
    /// Alpha targets are looked up only when a fade is enabled. Code that reads or writes alpha
    /// uses the first non-null one in an if/else chain.
    /// </summary>
    private CanvasGroup _canvasGroup;
    private Image _image;
    private SpriteRenderer _spriteRenderer;
    private Text _text;
    private TMPro.TextMeshProUGUI _textMesh;
    /// <summary>
    /// Stays 0 if no alpha-bearing component was found.
    /// </summary>
    private float _startAlpha;

    /// <summary>
    /// True if any out effect is enabled. Delays alone do not count.
    /// </summary>
    public override bool HasOut()
    {
        return MoveOut || ScaleOut || FadeOut;
    }
    
    public override bool HasIn()
    {
        return MoveIn || ScaleIn || FadeIn;
    }

    protected override void Awake()
    {
        base.Awake();
        CheckRegister();
    }

    /// <summary>
    /// The order matters: position, scale and alpha are read here before anything animates them,
    /// because the in-tweens use these values as their targets.
    /// </summary>
    protected override void Register()
    {
        base.Register();

        _rectTransform = GetComponent<RectTransform>();

        // A RectTransform's anchoredPosition is a Vector2, so the stored Vector3 gets z = 0 in
        // that case.
        if (_rectTransform == null)
            _startPos = transform.localPosition;
        else
            _startPos = _rectTransform.anchoredPosition;

        _startScale = transform.localScale;

        if (FadeIn || FadeOut)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _image = GetComponent<Image>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _text = GetComponent<Text>();
            _textMesh = GetComponent<TMPro.TextMeshProUGUI>();
            
            // Start alpha comes from the first component found in this order: CanvasGroup, Image,
            // SpriteRenderer, Text, TextMeshProUGUI.
            if (_canvasGroup != null)
                _startAlpha = _canvasGroup.alpha;
            else if (_image != null)
                _startAlpha = _image.color.a;
            else if (_spriteRenderer != null)
                _startAlpha = _spriteRenderer.color.a;
            else if (_text != null)
                _startAlpha = _text.color.a;
            else if (_textMesh != null)
                _startAlpha = _textMesh.color.a;
        }

        // The object starts hidden when it will deactivate after out and has an in effect, so the
        // first DoAnimate_In reveals it.
        if (DeactiveAfterOut)
        {
            if (FadeIn || MoveIn || ScaleIn)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the object into its pre-animation pose. Out-only effects are reset to the recorded rest
    /// values. In effects are set to their "from" values so an in-tween can start from there.
    /// </summary>
    public override void ResetAnimation(bool setAcive = false)
    {
        base.ResetAnimation(setAcive);

        CheckRegister();
        
        State = RxAnimatorState.Reset;
        
        // Stops running fade tweens on the first alpha target found, so an unfinished fade does
        // not overwrite the alpha set below.
        if (_canvasGroup != null)
            _canvasGroup.DOKill();
        else if (_image != null)
            _image.DOKill();
        else if (_spriteRenderer != null)
            _spriteRenderer.DOKill();
        else if (_textMesh != null)
            _textMesh.DOKill();
        else if (_text != null)
            _text.DOKill();

        // If both MoveOut and MoveIn are on, the MoveIn branch wins and the object is placed at
        // MoveInFrom.
        if (MoveOut && !MoveIn)
        {
            if (MoveOutType == AnimatorMoveType.SpecificPosition)
            {
                if (_rectTransform == null)
                    transform.localPosition = _startPos;
                else
                    _rectTransform.anchoredPosition = _startPos;
            }
        }
        else if (MoveIn && MoveInType == AnimatorMoveType.SpecificPosition)
        {
            if (_rectTransform == null)
                transform.localPosition = MoveInFrom;
            else
                _rectTransform.anchoredPosition = MoveInFrom;
        }

        // When both scale flags are set, the second check applies ScaleInFrom after the first one
        // is skipped.
        if (ScaleOut && !ScaleIn)
            transform.localScale = _startScale;
        if (ScaleIn)
            transform.localScale = ScaleInFrom;
        
        // Fading in from FadeInFrom takes precedence over restoring the start alpha when both fade
        // flags are on.
        if (FadeOut && !FadeIn)
        {
            if (_canvasGroup != null)
                _canvasGroup.alpha = _startAlpha;
            else if (_image != null)
                _image.color = _image.color.Fade(_startAlpha);
            else if (_spriteRenderer != null)
                _spriteRenderer.color = _spriteRenderer.color.Fade(_startAlpha);
            else if (_textMesh != null)
                _textMesh.color = _textMesh.color.Fade(_startAlpha);
            else if (_text != null)
                _text.color = _text.color.Fade(_startAlpha);
        }
        else if (FadeIn)
        {
            if (_canvasGroup != null)
                _canvasGroup.alpha = FadeInFrom;
            else if (_image != null)
                _image.color = _image.color.Fade(FadeInFrom);
            else if (_spriteRenderer != null)
                _spriteRenderer.color = _spriteRenderer.color.Fade(FadeInFrom);
            else if (_textMesh != null)
                _textMesh.color = _textMesh.color.Fade(FadeInFrom);
            else if (_text != null)
                _text.color = _text.color.Fade(FadeInFrom);
        }
    }

    /// <summary>
    /// Reports the Busy flag that the animate coroutines set and clear.
    /// </summary>
    public override bool IsAnimating()
    {
        return Busy.Value;
    }

    /// <summary>
    /// State moves from Reset (set by ResetAnimation) to MovingIn and then to Idle. Busy stays true
    /// for the full computed wait.
    /// </summary>
    public override IEnumerator DoAnimate_In()
    {
        CheckRegister();
        
        // Stop before Play restarts each system from the beginning even if it is already playing.
        OnStartParticleSystems.ForEach(x =>
        {
            x.gameObject.SetActive(true);
            x.Stop();
            x.Play();
        });
        
        yield return new WaitForSeconds(DelayBeforeIn);
        AudioManager.Instance.Play(AnimInClip);
        AudioManager.Instance.Play(AnimInSound);

        // Reactivation comes before ResetAnimation and the tweens, so the object is visible for
        // the whole in animation.
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(true);
        }

        // Example: MoveIn on, MoveInTime 0.5, MoveInDelay 0.2, AfterMoveInDelay 0.1 gives 0.8.
        // With MoveIn off the result is just 0.1.
        var waitMoveIn = (MoveIn ? MoveInTime + MoveInDelay : 0) + AfterMoveInDelay;
        var waitScaleIn = (ScaleIn ? ScaleInTime + ScaleInDelay : 0) + AfterScaleInDelay;
        var waitFadeIn = (FadeIn ? FadeInTime + FadeInDelay : 0) + AfterFadeInDelay;

        // This runs after activation and before any tween starts, so every tween begins from the
        // "from" values in the same frame.
        ResetAnimation();

        // ResetAnimation has just set State to Reset, so MovingIn is assigned after it.
        if (MoveIn || ScaleIn || FadeIn)
        {
            Busy.Value = true;
            State = RxAnimatorState.MovingIn;
        }

        // Move-in goes from MoveInFrom, which ResetAnimation has just applied, to the saved start
        // position. Only the SpecificPosition type is tweened.
        if (MoveIn && MoveInType == AnimatorMoveType.SpecificPosition)
        {
            if (_rectTransform == null)
                transform.DOLocalMove(_startPos, MoveInTime)
                    .SetDelay(MoveInDelay)
                    .SetEase(MoveInEase);
            else
                _rectTransform.DOAnchorPos(_startPos, MoveInTime)
                    .SetDelay(MoveInDelay)
                    .SetEase(MoveInEase);
        }

        // Tweens back to the scale recorded by Register from ScaleInFrom, which ResetAnimation
        // applied.
        if (ScaleIn)
        {
            transform.DOScale(_startScale, ScaleInTime)
                .SetDelay(ScaleInDelay)
                .SetEase(ScaleInEase);
        }

        // Only the first component found is faded. The cast to Graphic selects the UI DOFade
        // overload for TextMeshProUGUI.
        if (FadeIn)
        {
            if (_canvasGroup != null)
                _canvasGroup.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_image != null)
                _image.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_spriteRenderer != null)
                _spriteRenderer.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_text != null)
                _text.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_textMesh != null)
                ((Graphic)_textMesh).DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
        }
        
        // The coroutine waits for the slowest effect. Example: waits of 0.8, 0.6 and 0.3 give 0.8.
        float wait = Max(waitMoveIn, waitScaleIn, waitFadeIn);
        
        // Example: wait 0.8 and ParticleTimeAdjust 0.3 start the after-in particles 0.5 s after
        // the tweens are started. This timer runs independently of the coroutine.
        Observable.Timer(TimeSpan.FromSeconds(wait - ParticleTimeAdjust)).Subscribe(_ =>
        {
            AfterInParticleSystems.ForEach(x =>
            {
                x.gameObject.SetActive(true);
                x.Play();
            });
        });

        yield return new WaitForSeconds(wait);

        // Busy is cleared only after the full wait, even if the tweens finish earlier.
        Busy.Value = false;
        State = RxAnimatorState.Idle;
    }

    /// <summary>
    /// No ResetAnimation is called here, so out-tweens start from the object's current pose. State
    /// ends at Reset.
    /// </summary>
    public override IEnumerator DoAnimate_Out()
    {
        CheckRegister();
        
        yield return new WaitForSeconds(DelayBeforeOut);
        
        AudioManager.Instance.Play(AnimOutClip);
        AudioManager.Instance.Play(AnimOutSound);

        // Each out wait follows the same sum as the in waits, for example 0.5 + 0.2 + 0.1 = 0.8
        // when MoveOut is on.
        var waitMoveOut = (MoveOut ? MoveOutTime + MoveOutDelay : 0) + AfterMoveOutDelay;
        var waitScaleOut = (ScaleOut ? ScaleOutTime + ScaleOutDelay : 0) + AfterScaleOutDelay;
        var waitFadeOut = (FadeOut ? FadeOutTime + FadeOutDelay : 0) + AfterFadeOutDelay;

        if (MoveOut || ScaleOut || FadeOut)
        {
            Busy.Value = true;
            State = RxAnimatorState.MovingOut;
            yield return null; // wait 1 frame for Obs to update value
        }

        // Moves from the current position to MoveOutTo. Other move types are not tweened.
        if (MoveOut && MoveOutType == AnimatorMoveType.SpecificPosition)
        {
            if (_rectTransform == null)
                transform.DOLocalMove(MoveOutTo, MoveOutTime)
                    .SetDelay(MoveOutDelay)
                    .SetEase(MoveOutEase);
            else
                _rectTransform.DOAnchorPos(MoveOutTo, MoveOutTime)
                    .SetDelay(MoveOutDelay)
                    .SetEase(MoveOutEase);
        }

        // Scales from the current scale to ScaleOutTo.
        if (ScaleOut)
        {
            transform.DOScale(ScaleOutTo, ScaleOutTime)
                .SetDelay(ScaleOutDelay)
                .SetEase(ScaleOutEase);
        }

        // Fades the first alpha-bearing component found to FadeOutTo.
        if (FadeOut)
        {
            if (_canvasGroup != null)
                _canvasGroup.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_image != null)
                _image.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_spriteRenderer != null)
                _spriteRenderer.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_textMesh != null)
                ((Graphic)_textMesh).DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_text != null)
                _text.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
        }

        // The coroutine waits for the slowest out effect before finishing.
        float wait = Max(waitMoveOut, waitScaleOut, waitFadeOut);

        yield return new WaitForSeconds(wait);

        // Deactivation comes after the wait so the out tweens are visible to the end.
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(false);
        }

        Busy.Value = false;
        State = RxAnimatorState.Reset;
    }

    /// <summary>
    /// Runs the in sequence, waits for it, then DelayBeforeOut, then the out sequence. State goes
    /// MovingIn, MovingOut, Reset, without passing through Idle.
    /// </summary>
    public override IEnumerator DoAnimate_InThenOut()
    {
        CheckRegister();
        
        yield return new WaitForSeconds(DelayBeforeIn);
        AudioManager.Instance.Play(AnimInClip);
        AudioManager.Instance.Play(AnimInSound);

        // Busy is set here even when no in effect is enabled, so IsAnimating reports true during
        // the whole combined run.
        Busy.Value = true;

        if (DeactiveAfterOut)
        {
            gameObject.SetActive(true);
        }

        var waitMoveIn = (MoveIn ? MoveInTime + MoveInDelay : 0) + AfterMoveInDelay;
        var waitScaleIn = (ScaleIn ? ScaleInTime + ScaleInDelay : 0) + AfterScaleInDelay;
        var waitFadeIn = (FadeIn ? FadeInTime + FadeInDelay : 0) + AfterFadeInDelay;

        // As in DoAnimate_In, the reset (which sets State to Reset) comes before the state is set.
        ResetAnimation();

        if (MoveIn || ScaleIn || FadeIn)
        {
            Busy.Value = true;
            State = RxAnimatorState.MovingIn;
        }

        if (MoveIn && MoveInType == AnimatorMoveType.SpecificPosition)
        {
            if (_rectTransform == null)
                transform.DOLocalMove(_startPos, MoveInTime)
                    .SetDelay(MoveInDelay)
                    .SetEase(MoveInEase);
            else
                _rectTransform.DOAnchorPos(_startPos, MoveInTime)
                    .SetDelay(MoveInDelay)
                    .SetEase(MoveInEase);
        }

        if (ScaleIn)
        {
            transform.DOScale(_startScale, ScaleInTime)
                .SetDelay(ScaleInDelay)
                .SetEase(ScaleInEase);
        }

        if (FadeIn)
        {
            if (_canvasGroup != null)
                _canvasGroup.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_image != null)
                _image.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_spriteRenderer != null)
                _spriteRenderer.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_text != null)
                _text.DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
            else if (_textMesh != null)
                ((Graphic)_textMesh).DOFade(_startAlpha, FadeInTime)
                    .SetDelay(FadeInDelay)
                    .SetEase(FadeInEase);
        }

        // The out phase starts only after the slowest in effect and DelayBeforeOut. Example: an in
        // wait of 0.8 and DelayBeforeOut of 1 start the out sounds 1.8 s after the in sounds.
        float wait = Max(waitMoveIn, waitScaleIn, waitFadeIn);

        yield return new WaitForSeconds(wait);
        
        yield return new WaitForSeconds(DelayBeforeOut);

        AudioManager.Instance.Play(AnimOutClip);
        AudioManager.Instance.Play(AnimOutSound);

        // Same sum as the in waits: tween time plus delay when the effect is on, plus the
        // after-delay in every case.
        var waitMoveOut = (MoveOut ? MoveOutTime + MoveOutDelay : 0) + AfterMoveOutDelay;
        var waitScaleOut = (ScaleOut ? ScaleOutTime + ScaleOutDelay : 0) + AfterScaleOutDelay;
        var waitFadeOut = (FadeOut ? FadeOutTime + FadeOutDelay : 0) + AfterFadeOutDelay;

        if (MoveOut || ScaleOut || FadeOut)
        {
            Busy.Value = true;
            State = RxAnimatorState.MovingOut;
            yield return null; // wait 1 frame for Obs to update value
        }

        // As in DoAnimate_Out, these tweens start from wherever the in phase left the object.
        if (MoveOut && MoveOutType == AnimatorMoveType.SpecificPosition)
        {
            if (_rectTransform == null)
                transform.DOLocalMove(MoveOutTo, MoveOutTime)
                    .SetDelay(MoveOutDelay)
                    .SetEase(MoveOutEase);
            else
                _rectTransform.DOAnchorPos(MoveOutTo, MoveOutTime)
                    .SetDelay(MoveOutDelay)
                    .SetEase(MoveOutEase);
        }

        if (ScaleOut)
        {
            transform.DOScale(ScaleOutTo, ScaleOutTime)
                .SetDelay(ScaleOutDelay)
                .SetEase(ScaleOutEase);
        }

        if (FadeOut)
        {
            if (_canvasGroup != null)
                _canvasGroup.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_image != null)
                _image.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_spriteRenderer != null)
                _spriteRenderer.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_textMesh != null)
                ((Graphic)_textMesh).DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
            else if (_text != null)
                _text.DOFade(FadeOutTo, FadeOutTime)
                    .SetDelay(FadeOutDelay)
                    .SetEase(FadeOutEase);
        }

        // Waits for the slowest out effect before the object is deactivated.
        float wait2 = Max(waitMoveOut, waitScaleOut, waitFadeOut);
        yield return new WaitForSeconds(wait2);

        // Deactivation comes after the out wait so the out tweens are visible to the end.
        if (DeactiveAfterOut)
        {
            gameObject.SetActive(false);
        }

        Busy.Value = false;
        State = RxAnimatorState.Reset;

        Busy.Value = false;
    }

    /// <summary>
    /// Returns the larger value and keeps value1 on a tie.
    /// </summary>
    private static float Max(float value1, float value2)
    {
        float result = value1;

        if (value2 > result)
            result = value2;

        return result;
    }

    /// <summary>
    /// Compares each later value against the running result. Example: (0.8, 0.6, 0.9) returns 0.9.
    /// A NaN in a later position is never selected, because comparisons with NaN are false.
    /// </summary>
    private static float Max(float value1, float value2, float value3)
    {
        float result = value1;

        if (value2 > result)
            result = value2;

        if (value3 > result)
            result = value3;

        return result;
    }

    /// <summary>
    /// Same running-maximum scan over four values. A tie keeps the earliest value.
    /// </summary>
    private static float Max(float value1, float value2, float value3, float value4)
    {
        float result = value1;

        if (value2 > result)
            result = value2;

        if (value3 > result)
            result = value3;

        if (value4 > result)
            result = value4;

        return result;
    }
}
