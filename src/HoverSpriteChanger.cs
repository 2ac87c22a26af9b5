/*
 * Gives a UI Image press feedback. Pointer down swaps in the hover sprite, tweens the scale up
 * over ScaleTime and plays Sound. Pointer exit or release swaps back to the idle sprite and snaps
 * the scale to OnIdleScale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class HoverSpriteChanger : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public Sprite OnHoverSprite;
    public Sprite OnIdleSprite;

    public Vector3 OnHoverScale = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 OnIdleScale = new Vector3(1, 1, 1);
    public float ScaleTime = 0.05f;

    public SoundEnum Sound = SoundEnum.ButtonClick;

    private Image _img;

    void Awake()
    {
        _img = GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _img.sprite = OnHoverSprite;
        // Kills any running scale tween first, so a repeated press restarts from the current scale
        // instead of stacking tweens.
        _img.rectTransform.DOKill();
        _img.rectTransform.DOScale(OnHoverScale, ScaleTime);

        AudioManager.Instance.Play(Sound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _img.sprite = OnIdleSprite;
        // Without this kill, an unfinished scale-up tween would keep running and overwrite the
        // idle scale set below.
        _img.rectTransform.DOKill();
        _img.rectTransform.localScale = OnIdleScale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _img.sprite = OnIdleSprite;
        _img.rectTransform.DOKill();
        _img.rectTransform.localScale = OnIdleScale;
    }
}
