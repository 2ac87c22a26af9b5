/*
 * Turns one-shot actions and timed value changes into UniRx observables by wrapping small
 * coroutines with Observable.FromCoroutine, so nothing runs until subscription. The DoValue pair
 * ramps a reactive property by a delta over a time span, one step per frame. The WaitTo pair
 * complete when one or many boolean properties reach a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System.Linq;

public static class MyIEnumeratorExtensions
{
    public static IObservable<Unit> ToObservable(this Action action)
    {
        return Observable.FromCoroutine(() => ActionAsIEnumerator(action));
    }

    private static IEnumerator ActionAsIEnumerator(Action action)
    {
        // Runs the action on subscription, then finishes one frame later.
        action.Invoke();
        yield return null;
    }

    public static IObservable<Unit> SetActiveAsObservable(this GameObject gameObject, bool active)
    {
        Debug.Log("SetActiveAsObservable");
        return Observable.FromCoroutine(() => IESetActive(gameObject, active));
    }

    private static IEnumerator IESetActive(this GameObject gameObject, bool active)
    {
        gameObject.SetActive(active);
        yield return null;
    }
    public static IObservable<Unit> DoValue(this FloatReactiveProperty property, float to, float time, float delay = 0f)
    {
        return Observable.FromCoroutine(() => IEDoValue(property, to, time, delay));
    }

    private static IEnumerator IEDoValue(this FloatReactiveProperty property, float to, float time, float delay = 0f)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // Each frame adds the share of to that matches the time just elapsed, with the last step
        // clamped, so the property ends at its start plus to. Example: time 1, to 10 and deltaTime
        // 0.4 give +4, +4, then +2. A time of zero or less adds nothing.
        var t = 0f;
        while (t < time)
        {
            var lastDeltaTime = t;
            t += Time.deltaTime;
            if (t > time)
            {
                t = time;
            }
            property.Value += to * ((t - lastDeltaTime) / time);
            yield return new WaitForEndOfFrame();
        }
    }

    public static IObservable<Unit> DoValue(this IntReactiveProperty property, int to, float time, float delay = 0f)
    {
        return Observable.FromCoroutine(() => IEDoValue(property, to, time, delay));
    }

    private static IEnumerator IEDoValue(this IntReactiveProperty property, int to, float time, float delay = 0f)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        var startValue = property.Value;
        var t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            if (t > time)
            {
                t = time;
            }
            // Recomputed from startValue each frame and floored, so rounding never accumulates.
            // With to 5 over time 1, t 0.5 gives start+2, and t clamped to time gives start+5.
            property.Value = startValue + Mathf.FloorToInt(t / time * to);
            yield return new WaitForEndOfFrame();
        }
    }

    public static IObservable<bool> WaitTo(this BoolReactiveProperty property, bool value)
    {
        // A ReactiveProperty emits its current value on subscription, so this completes at once if
        // the value already matches.
        return property.DistinctUntilChanged().Where(x => x == value).Take(1);
    }

    public static IObservable<Unit> WaitTo(this List<BoolReactiveProperty> properties, bool value)
    {
        return Observable.FromCoroutine(() => IEWaitTo(properties, value));
    }

    private static IEnumerator IEWaitTo(List<BoolReactiveProperty> properties, bool value)
    {
        // Waits at least one frame end even when every property already matches; an empty list
        // completes after that first wait.
        yield return new WaitForEndOfFrame();
        while (properties.Any(x => x.Value != value))
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
