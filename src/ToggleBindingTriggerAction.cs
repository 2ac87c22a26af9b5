/*
 * Invokes ActionWhenOn for an on state and ActionWhenOff otherwise, running inspector-wired
 * handlers.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleBindingTriggerAction : BaseToggleBindingAction
{
    public UnityEvent ActionWhenOn;
    public UnityEvent ActionWhenOff;
    protected override void Trigger(bool isOn)
    {
        if (isOn)
        {
            ActionWhenOn.Invoke();
        }
        else
        {
            ActionWhenOff.Invoke();
        }
    }
}
