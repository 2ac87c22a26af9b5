/*
 * Combines several ViewPropertyToggle results with AND and passes the outcome to the base
 * binding's Trigger.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;
using UniRx;
using UnityEngine;

public class ViewPropertyToggleBinding : BaseToggleBinding
{
	public List<ViewPropertyToggle> Bindings;
	
	/// <summary>
	/// Binding comes first so each Result already holds its evaluated value when subscribing
	/// replays it into CheckTrigger.
	/// </summary>
	protected override IEnumerator Start()
	{
		//binding
		foreach (var viewPropertyToggle in Bindings)
		{
			viewPropertyToggle.DoBind();
		}
		
		//subscribe
		foreach (var viewPropertyToggle in Bindings)
		{
			viewPropertyToggle.Result.Subscribe(_ =>
			{
				CheckTrigger();
			});
		}

		return base.Start();
	}

	protected void CheckTrigger()
	{
		// Stops at the first false result; an empty list counts as true.
		bool refresult = true;
		for (int i = 0; i < Bindings.Count; i++)
		{
			if (!Bindings[i].Result.Value)
			{
				refresult = false;
				break;
			}
		}
		
		Trigger(refresult);
	}
	
	[ContextMenu("Load all trigger on this")]
	void Load()
	{
		var triggers = this.GetComponents<BaseToggleBindingAction>();
		foreach (var baseToggleBindingAction in triggers)
		{
			// AddDistinct skips actions already listed.
			Triggers.AddDistinct(baseToggleBindingAction);
		}
	}

    [ContextMenu("Test Trigger : On")]
    void TestTriggerOn()
    {
        Trigger(true);
    }

    [ContextMenu("Test Trigger : Off")]
    void TestTriggerOff()
    {
        Trigger(false);
    }
}
