/*
 * One step of a sequence, bundling optional move, fade, scale and sprite-change settings with the
 * DeactiveWhenDone flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SequentialAnimatorAction
{
	public SequentialAnimatorMove Move;
	public SequentialAnimatorFade Fade;
	public SequentialAnimatorScale Scale;
	public SequentialAnimatorSpriteChange SpriteChange;
	public bool DeactiveWhenDone;
}
