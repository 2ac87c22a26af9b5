/*
 * Extension methods that apply one BaseRxAnimator operation to every item in a sequence. MoveIn
 * and MoveOut subscribe to each animation observable themselves and return nothing. The WhenAll
 * methods instead return one combined observable that completes only after every item's animation
 * observable has completed.
 */
using System;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class RxAnimatorControllerExtension
{
	public static void Reset<T>(this IEnumerable<T> list,bool setActive = false) where T : BaseRxAnimator
	{
		foreach (var o in list)
		{
			// setActive is passed unchanged to each animator's ResetAnimation.
			o.ResetAnimation(setActive);
		}
	}

	public static void MoveOut<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		foreach (var o in list)
		{
			// Subscribe with no handlers starts the animation and ignores its result, so the
			// caller cannot tell when it ends.
			o.IO_AnimatorOut().Subscribe();
		}
	}
	
	public static void Enable<T>(this IEnumerable<T> list,bool enable) where T : BaseRxAnimator
	{
		foreach (var o in list)
		{
			o.enabled = enable;
		}
	}
	
	public static void MoveIn<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		foreach (var o in list)
		{
			o.IO_AnimatorIn().Subscribe();
		}
	}

	public static IObservable<Unit> WhenAllMoveIn<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		// ToArray builds every item's observable at this point, so the sequence is enumerated
		// once, here.
		return Observable.WhenAll(list.Select(x => x.IO_AnimatorIn()).ToArray());
	}

	public static IObservable<Unit> WhenAllResetThenMoveOut<T>(this IEnumerable<T> list,bool setActive = false) where T : BaseRxAnimator
	{
		// The resets run immediately, while this method executes, before the combined
		// out-animation observable is returned.
		foreach (var o in list)
		{
			o.ResetAnimation(setActive);
		}
		
		return Observable.WhenAll(list.Select(x => x.IO_AnimatorOut()).ToArray());
	}
	
	public static IObservable<Unit> WhenAllMoveOut<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		return Observable.WhenAll(list.Select(x => x.IO_AnimatorOut()).ToArray());
	}

	/// <summary>
	/// Each animator plays its in then its out phase; completes when every one has finished.
	/// </summary>
	public static IObservable<Unit> WhenAllMoveInThenOut<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		var b = list.Select(x => x.IO_AnimatorInThenOut()).ToList();
		var a = new List<IObservable<Unit>>();
		a.AddRange(b.ToList());
		return Observable.WhenAll(a.ToArray());
	}

	public static bool IsAnimating<T>(this IEnumerable<T> list) where T : BaseRxAnimator
	{
		foreach (var o in list)
		{
			// Returns at the first animator still running; an empty sequence gives false.
			if (o.IsAnimating())
			{
				return true;
			}
		}
		
		return false;
	}
}
