/*
 * Wait wraps a WaitForSeconds coroutine as an observable that emits once after the delay; the
 * timer starts when the observable is subscribed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public static class RxExtensions
{
	public static IObservable<Unit> Wait(float seconds)
	{
		return Observable.FromCoroutine(() => DoWait(seconds));
	}

	private static IEnumerator DoWait(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}
}
