/*
 * Plays the configured sound through the shared AudioManager on each pointer click, but stays
 * silent while a Button on the same object is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class OnClickSound : MonoBehaviour, IPointerClickHandler
{
    public SoundEnum Sound = SoundEnum.ButtonClick;

    private Button _button;

    void Awake()
    {
        // The Button is looked up once here, so a Button added after Awake is not seen.
        _button = GetComponent<Button>();
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (_button != null)
        {
            if (_button.interactable)
            {
                PlaySound();
            }
        }
        else
        {
            // With no Button component, every click plays the sound.
            PlaySound();
        }
    }

    public void PlaySound()
    {
        AudioManager.Instance.Play(Sound);
    }
}
