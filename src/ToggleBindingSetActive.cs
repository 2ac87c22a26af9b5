/*
 * Shows this object when the state is on, hides it otherwise.
 */
using UnityEngine;

public class ToggleBindingSetActive : BaseToggleBindingAction {
	protected override void Trigger(bool isOn) {
		this.gameObject.SetActive(isOn);
	}
}
