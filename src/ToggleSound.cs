/*
 * Drives a sound on/off button from the audio manager's SoundEnableProperty. Each value shows the
 * On or Off objects and moves the animators in or out. A click flips the value unless Animators
 * report they are still animating, and unlike the music toggle it plays nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleSound : FenraroView
{
    public List<BaseRxAnimator> Animators;
    public List<GameObject> OnObjects;
    public List<GameObject> OffObjects;

    private BoolReactiveProperty property;

    protected override void Register()
    {
        base.Register();
    }

    protected override IEnumerator Start()
    {
        // With no AudioManager instance, nothing is bound and no click listener is added, so the
        // button does nothing.
        if (AudioManager.Instance != null)
        {
            property = AudioManager.Instance.SoundEnableProperty;
            // Subscribing runs Bind at once with the current value, so the visuals are set before
            // any click.
            property.Subscribe(Bind);

            var toggle = GetComponent<Button>();
            toggle.onClick.AddListener(OnClick);
        }
        return base.Start();
    }

    private void Bind(bool toggle)
    {
        foreach (var onObject in OnObjects)
        {
            onObject.SetActive(toggle);
        }

        foreach (var offObject in OffObjects)
        {
            offObject.SetActive(!toggle);
        }

        if (toggle)
        {
            Animators.MoveIn();
        }
        else
        {
            Animators.MoveOut();
        }
    }

    private void OnClick()
    {
        if (Animators.IsAnimating())
        {
            return;
        }

        property.Value = !property.Value;
    }
}
