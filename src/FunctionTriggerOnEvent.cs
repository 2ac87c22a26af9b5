/*
 * Invokes Action when the base handler receives an event, at once if Delay is zero or less,
 * otherwise after Delay seconds through a timer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using System;

public class FunctionTriggerOnEvent : OnEventComponentBase
{
    public UnityEvent Action;

    public float Delay;

    public override void Handler<T>(T data)
    {
        base.Handler<T>(data);
        if (Delay <= 0)
        {
            Action.Invoke();
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(Delay))
                .Subscribe(_ => Action.Invoke());
        }
    }

}
