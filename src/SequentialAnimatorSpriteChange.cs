/*
 * Settings for a sprite-change step: the frames to show, two delays and a duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SequentialAnimatorSpriteChange
{
	public Sprite[] AnimationSprites;
	public float Delay;
	public float AfterMoveDelay;
	public float Time = 1f;
}
