/*
 * Mirrors the bound state into this object's Toggle, cached in Awake after base setup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleBindingChangeToggle : BaseToggleBindingAction {
	private Toggle _target;
	
	protected override void Awake()
	{
		base.Awake();
		_target = GetComponent<Toggle>();
	}

	protected override void Trigger(bool isOn)
	{
		_target.isOn = isOn;
	}
}
