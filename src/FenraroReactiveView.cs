/*
 * Base view driven by two reactive flags: Display shows or hides the GameObject through OnDisplay,
 * while Active only reaches the empty virtual OnActive.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public abstract class FenraroReactiveView : FenraroView
{
    public BoolReactiveProperty Active;
    public BoolReactiveProperty Display;

    /// <summary>
    /// A view counts as unused, and so reusable by a pool, only when both flags are false.
    /// </summary>
    public bool IsUnused()
    {
        return !Active.Value && !Display.Value;
    }

    protected override void Register()
    {
        base.Register();
        Active.Subscribe(OnActive);
        Display.Subscribe(OnDisplay);
    }

    public virtual void OnActive(bool active)
    {
    }

    public virtual void OnDisplay(bool display)
    {
        gameObject.SetActive(display);
    }

    public virtual void Deactive()
    {
        Active.Value = false;
        Display.Value = false;
    }
}
