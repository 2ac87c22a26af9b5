/*
 * Enables this object's Button only while the state is on, fetching the Button on first use.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleBindingSetInteracable : BaseToggleBindingAction
{
    private Button _button;
    protected override void Trigger(bool isOn)
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }

        _button.interactable = isOn;
    }
}
