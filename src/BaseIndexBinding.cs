/*
 * Passes an integer value on to a list of BaseIndexBindingAction components in list order. Start
 * only logs an error when the list is empty and carries on, and a context-menu command adds the
 * object's own action components to the list.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;
using ObvoTra.Kernel;
using UnityEngine;

public class BaseIndexBinding : FenraroComponent
{
	public List<BaseIndexBindingAction> Triggers;

	protected override IEnumerator Start()
	{
		if (Triggers.Count == 0)
		{
			Debug.LogError("Bindings must have at least one trigger",gameObject);
		}
		return base.Start();
	}

	protected void OnChanged(int isOn)
	{
		Triggers.ForEach(x => x.OnChanged(isOn));
	}

	[ContextMenu("Load all trigger on this")]
	void Load()
	{
		var triggers = GetComponents<BaseIndexBindingAction>();
		foreach (var trigger in triggers)
		{
			Triggers.AddDistinct(trigger);
		}
	}
}
