/*
 * Counts a displayed integer towards a target in small steps, driven by TweenValueTextUpdate
 * events whose Key matches this component. Active subscribes the text components to
 * _displayScoreProperty, so every change of the shown value is reformatted at once. Handler
 * cancels any running count and then sets, adds, counts to, or DOTween-tweens to the event's
 * value, keeping _trueScore as the target the display is heading for. Add and TweenTo run on an
 * Observable.Interval timer and can also repeat a sound for about as long as the count lasts.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message for TweenValueText; Duration is used only by DoTweenTo.
/// </summary>
public class TweenValueTextUpdate
{
    public string Key;
    public TextChangeAction Action;
    public int Value;
    public float Duration;
}

public class TweenValueText : OnEventComponentBase
{
    public string Key = "Score";

    private Text _text;
    private TMPro.TextMeshProUGUI _textMesh;
    /// <summary>
    /// Value currently shown; it lags behind _trueScore while a count is running.
    /// </summary>
    private readonly IntReactiveProperty _displayScoreProperty = new IntReactiveProperty();
    /// <summary>
    /// Final value the display is heading for, so a new Add can include what is still pending.
    /// </summary>
    private int _trueScore;
    public string DisplayFormat = "{0}";
    public string ToStringFormat = "D4";

    /// <summary>
    /// Milliseconds between count steps.
    /// </summary>
    public int IntervalTime = 10;

    /// <summary>
    /// Target length in seconds of an Add or TweenTo count, used to pick the step size.
    /// </summary>
    public float MaxTimeTween = 0.3f;

    public AudioClip ScoreSound;
    public float ScoreSoundTime = 0.2f;
    private IDisposable _scoreTweenDisposable;
    private IDisposable _soundDisposable;

    public override void Active()
    {
        base.Active();
        _text = GetComponent<Text>();
        _textMesh = GetComponent<TMPro.TextMeshProUGUI>();
        if (_text == null && _textMesh == null)
        {
            Debug.LogError("Neither Text nor TextMesh found on this component");
        }

        if (Key.Length == 0)
        {
            Debug.LogError("Key must set");
        }

        if (EventName != "TweenValueTextUpdate")
        {
            Debug.LogError("Event is invalid");
        }

        if (_text != null)
        {
            _text.text = "0";
            // Subscribing pushes the current value at once, so with the default "D4" the "0" set
            // above is immediately redrawn as "0000".
            _displayScoreProperty.Subscribe(score =>
            {
                _text.text = string.Format(DisplayFormat, score.ToString(ToStringFormat));
            });
        }

        if (_textMesh != null)
        {
            _textMesh.text = "0";
            _displayScoreProperty.Subscribe(score =>
            {
                _textMesh.text = string.Format(DisplayFormat, score.ToString(ToStringFormat));
            });
        }
    }

    public override void Handler<T>(T data)
    {
        base.Handler(data);
        var @event = data as TweenValueTextUpdate;
        if (@event == null)
        {
            Debug.LogError("Event is invalid");
            return;
        }

        if (@event.Key == Key)
        {
            // Any running count or DOTween is stopped before every action, Stop included, so the
            // display freezes where it was.
            if (_scoreTweenDisposable != null)
            {
                _scoreTweenDisposable.Dispose();
            }

            if (@event.Action == TextChangeAction.Set)
            {
                _displayScoreProperty.Value = @event.Value;
                _trueScore = @event.Value;
            }

            if (@event.Action == TextChangeAction.Add)
            {
                // Amount still pending from an earlier count, folded into this one so the display
                // ends at the new true score.
                var remainScoreTween = _trueScore - _displayScoreProperty.Value;
                var realTotalScore = remainScoreTween + @event.Value;
                _trueScore = _trueScore + @event.Value;
                // With IntervalTime 10 and MaxTimeTween 0.3 this is 30 steps.
                var neededTotalSteps = Mathf.CeilToInt(1000f / IntervalTime * MaxTimeTween);
                var add = Mathf.FloorToInt(Mathf.Abs(realTotalScore) * 1f / neededTotalSteps);
                // Step size is at least 1, so small amounts count one by one and take longer than
                // MaxTimeTween; a negative total counts down.
                add = Mathf.Clamp(add, 1, add) * (realTotalScore < 0 ? -1 : 1);
                // Example: display and true score 100, Add 95: add is floor(95/30) = 3, interval
                // is floor(95/3) = 31, lastAdd is 95 - 93 = 2, so 31 ticks add 3 and tick 31 adds
                // 2, ending at 195 after 32 ticks of 10 ms.
                var interval = Mathf.FloorToInt((realTotalScore) * 1f / add);

                var lastAdd = realTotalScore - add * interval;
                // Take(interval + 1) yields l from 0 to interval; the extra tick adds the
                // remainder, which may be 0.
                _scoreTweenDisposable = Observable.Interval(TimeSpan.FromMilliseconds(IntervalTime)).Take(interval + 1)
                    .Subscribe(
                        l => { _displayScoreProperty.Value += l == interval ? lastAdd : add; });
                if (ScoreSound != null)
                {
                    // Sound repeats over the count's length: 32 ticks of 10 ms is 0.32 s, so with
                    // ScoreSoundTime 0.2 it plays twice.
                    var totalTween = (IntervalTime / 1000f) * (interval + 1);
                    var totalSoundNeeded = Mathf.CeilToInt(totalTween / ScoreSoundTime);
                    _soundDisposable?.Dispose();
                    _soundDisposable = Observable.Interval(TimeSpan.FromSeconds(ScoreSoundTime))
                        .Take(totalSoundNeeded).Subscribe(
                            l => { AudioManager.Instance.Play(ScoreSound); });
                }
            }

            if (@event.Action == TextChangeAction.TweenTo)
            {
                // Measured from what is shown, not from _trueScore, so a count already running is
                // simply redirected.
                var realTotalScore = @event.Value - _displayScoreProperty.Value;
                var reverse = realTotalScore < 0 ? true : false;
                _trueScore = @event.Value;

                var neededTotalSteps = Mathf.CeilToInt(1000f / IntervalTime * MaxTimeTween);
                var add = Mathf.FloorToInt((Mathf.Abs(realTotalScore)) * 1f / neededTotalSteps);
                add = Mathf.Clamp(add, 1, add);
                // Example: shown 500, target 470: total -30, add 1, interval 30, lastAdd 0;
                // reverse subtracts 1 thirty times and 0 on the last tick.
                var interval = Mathf.FloorToInt(Mathf.Abs((realTotalScore) * 1f / add));

                var lastAdd = Mathf.Abs(realTotalScore) - add * interval;
                _scoreTweenDisposable = Observable.Interval(TimeSpan.FromMilliseconds(IntervalTime)).Take(interval + 1)
                    .Subscribe(
                        l =>
                        {
                            if (!reverse)
                            {
                                _displayScoreProperty.Value += l == interval ? lastAdd : add;
                            }
                            else
                            {
                                _displayScoreProperty.Value -= l == interval ? lastAdd : add;
                            }
                        });
                if (ScoreSound != null)
                {
                    var totalTween = (IntervalTime / 1000f) * (interval + 1);
                    var totalSoundNeeded = Mathf.CeilToInt(totalTween / ScoreSoundTime);
                    _soundDisposable?.Dispose();
                    _soundDisposable = Observable.Interval(TimeSpan.FromSeconds(ScoreSoundTime))
                        .Take(totalSoundNeeded).Subscribe(
                            l => { AudioManager.Instance.Play(ScoreSound); });
                }
            }

            if (@event.Action == TextChangeAction.DoTweenTo)
            {
                _trueScore = @event.Value;
                // Tweens from the shown value to the target over the event's Duration; no sound is
                // played for this action.
                var tween = DOTween.To(() => _displayScoreProperty.Value, x => _displayScoreProperty.Value = x, @event.Value,
                    @event.Duration);
                // Wrapped so the disposal at the top of the next matching event kills this tween.
                _scoreTweenDisposable = Disposable.Create(() => tween.Kill());
            }

            if (@event.Action == TextChangeAction.Stop)
            {
                // The count was already stopped above; this also silences the sound, and a later
                // Add counts in the gap between the shown and true values.
                if (_soundDisposable != null)
                {
                    _soundDisposable.Dispose();
                }
            }
        }
    }

    public override bool Check()
    {
        // Set before the base check so the component always listens for TweenValueTextUpdate,
        // whatever was entered.
        EventName = "TweenValueTextUpdate";
        return base.Check();
    }

    public void TestAdd(int value)
    {
        // Uses the fixed key "Score", so only components whose Key is "Score" react.
        Publish(new TweenValueTextUpdate() {Action = TextChangeAction.Add, Key = "Score", Value = value});
    }

    public void TestTweenTo(int value)
    {
        Publish(new TweenValueTextUpdate() {Action = TextChangeAction.TweenTo, Key = "Score", Value = value});
    }

    public void TestSetValue(int value)
    {
        Publish(new TweenValueTextUpdate() {Action = TextChangeAction.Set, Key = "Score", Value = value});
    }
}
