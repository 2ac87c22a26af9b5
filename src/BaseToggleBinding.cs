/*
 * Abstract source of boolean changes: subclasses call Trigger to pass the value to every listed
 * action in order. Start only logs an error for an empty list and does not stop.
 */
using System.Collections;
using System.Collections.Generic;
using ObvoTra.Kernel;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseToggleBinding : FenraroComponent
{
	public List<BaseToggleBindingAction> Triggers;

	protected override IEnumerator Start()
	{
		if (Triggers.Count == 0)
		{
			Debug.LogError("Bindings must have at least one trigger",gameObject);
		}
		return base.Start();
	}

	protected void Trigger(bool isOn)
	{
		Triggers.ForEach(x => x.DoTrigger(isOn));
	}
}
