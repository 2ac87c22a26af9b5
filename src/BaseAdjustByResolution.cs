/*
 * Base for components that keep a list of per-aspect settings and apply the entry whose Aspect is
 * closest to the main camera's aspect. Subclasses expose their entries through the indexer and
 * Count and apply one in DoApply, while AddCurrentAdjust and ModifyCondition store live settings
 * into entries.
 */
using System;
using DG.Tweening;
using ObvoTra.Kernel;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public abstract class ResolutionAdjustCondition
{
    public float Aspect;
}

public abstract class BaseAdjustByResolution : MonoBehaviour
{
    public abstract ResolutionAdjustCondition this[int index] { get; }

    public abstract int Count { get; }
    /// <summary>
    /// Returns the closest entry only when it lies within epsilon of the current aspect, otherwise
    /// null; an empty list also gives null.
    /// </summary>
    public ResolutionAdjustCondition NearestCondition(float epsilon = 0.001f)
    {
        var currentAspect = Camera.main.aspect;

        if (Count == 0)
        {
            return null;
        }

        ResolutionAdjustCondition nearest = this[0];

        for (var i = 1; i < this.Count; i++)
        {
            if (Mathf.Abs(this[i].Aspect - currentAspect) <
                Mathf.Abs(nearest.Aspect - currentAspect))
            {
                nearest = this[i];
            }
        }

        if (Mathf.Abs(currentAspect - nearest.Aspect) < epsilon)
        {
            return nearest;
        }
        return null;
    }

    /// <summary>
    /// Unlike NearestCondition, this applies the closest entry with no distance limit, and on a tie
    /// the earlier entry wins because the comparison is strict.
    /// </summary>
    public void ApplyNearestCondition()
    {
        var currentAspect = Camera.main.aspect;

        ResolutionAdjustCondition nearest = this[0];

        for (var i = 1; i < Count; i++)
        {
            if (Mathf.Abs(this[i].Aspect - currentAspect) <
                Mathf.Abs(nearest.Aspect - currentAspect))
            {
                nearest = this[i];
            }
        }

        DoApply(nearest);
    }

    protected abstract void DoApply(ResolutionAdjustCondition condition);

    public abstract void AddCurrentAdjust();
    public abstract void ModifyCondition(ResolutionAdjustCondition condition);

}
