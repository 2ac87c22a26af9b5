/*
 * Swaps to SpriteOn or SpriteOff by state on this object's Image, its SpriteRenderer, or both,
 * skipping whichever is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleBindingSpriteChange : BaseToggleBindingAction
{
    public Sprite SpriteOn;
    public Sprite SpriteOff;

    private Image _image;
    private SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Cached once after base Awake; either may be null.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _image = GetComponent<Image>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected override void Trigger(bool isOn)
    {
        if (_image != null)
        {
            _image.sprite = isOn ? SpriteOn : SpriteOff;
        }

        if (_spriteRenderer != null)
        {
            _spriteRenderer.sprite = isOn ? SpriteOn : SpriteOff;
        }
    }
 }
