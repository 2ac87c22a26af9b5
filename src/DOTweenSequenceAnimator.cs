/*
 * Plain data holders for one fade step and one scale step, each with target, delays, duration and
 * ease.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SequentialAnimatorFade
{
    public float FadeTo;
    public float Delay;
    public float DelayAfter;
    public float Time = 0.5f;
    public Ease MoveInEase = Ease.Linear;
}

public class SequentialAnimatorScale
{
    public Vector3 ScaleTo;
    public float Delay;
    public float DelayAfter;
    public float Time = 0.5f;
    public Ease MoveInEase = Ease.Linear;
}
