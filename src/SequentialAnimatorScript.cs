/*
 * Holds a sprite renderer and a coroutine that walks a list of actions, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SequentialAnimatorScript : MonoBehaviour
{
	public SpriteRenderer MainRenderer;

    private IEnumerator StartAnimator(List<SequentialAnimatorAction> actions)
	{
		foreach (var action in actions)
        {
            // A missing part counts as zero; otherwise the sum is its time plus both delays, so
            // Time 0.5, Delay 0.2 and DelayAfter 0.1 give 0.8.
            var waitMoveIn = action.Move != null ? action.Move.Time + action.Move.Delay + action.Move.DelayAfter : 0;
            var waitScaleIn = action.Scale != null ? action.Scale.Time + action.Scale.Delay + action.Scale.DelayAfter : 0;
            var waitFadeIn = action.Fade != null ? action.Fade.Time + action.Fade.Delay + action.Fade.DelayAfter : 0;

            yield return null;
        }
	}
}
