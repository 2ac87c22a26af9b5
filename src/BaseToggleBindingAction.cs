/*
 * Abstract receiver for boolean bindings; DoTrigger inverts the value when Reverse is set, then
 * calls the subclass's Trigger.
 */
using ObvoTra.Kernel;
using UnityEngine;

public abstract class BaseToggleBindingAction : FenraroComponent
{
	public bool Reverse;
	protected abstract void Trigger(bool isOn);

	protected override void Register()
	{
		base.Register();
	}

	public void DoTrigger(bool isOn)
	{
		if (Reverse)
		{
			Trigger(!isOn);
		}
		else
		{
			Trigger(isOn);
		}
	}
}
