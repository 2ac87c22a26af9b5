/*
 * Settings for a move step: target position, world or local space, two delays, duration and
 * easing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SequentialAnimatorMove
{
	public Vector3 Position;
	public bool WorldPosition;
	public float Delay;
	public float DelayAfter;
	public float Time = 0.5f;
	public Ease MoveInEase = Ease.Linear;
}
