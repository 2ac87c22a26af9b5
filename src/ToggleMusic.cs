/*
 * Drives a music on/off button from the audio manager's MusicEnableProperty. Each value shows the
 * On or Off objects and moves the animators in or out. A click flips the value and asks the
 * manager to play the background music, but clicks are ignored while Animators report they are
 * animating.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleMusic : FenraroView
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
        // Subscribing runs Bind at once with the current value, so the visuals match the setting
        // before any click.
        property = AudioManager.Instance.MusicEnableProperty;
        property.Subscribe(Bind);

        var toggle = GetComponent<Button>();
        toggle.onClick.AddListener(OnClick);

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
        AudioManager.Instance.PlayMusic(MusicEnum.Background);
    }
}
