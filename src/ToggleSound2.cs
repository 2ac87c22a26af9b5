/*
 * A button toggles the sound-enabled flag held by the audio manager and mirrors it with on and off
 * sprites. Start subscribes to that shared reactive property, so the image also follows changes
 * made elsewhere, and a click flips its value. Pointer down shows the hover sprite for the current
 * state, tweens the image up to OnHoverScale and plays the click sound. Pointer up or exit
 * restores the idle sprite and the original scale.
 */
using DG.Tweening;
using ObvoTra.Kernel;
using System.Collections;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[UnityEngine.RequireComponent(typeof(Button))]
public class ToggleSound2 : FenraroView, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public UnityEngine.Sprite IdleSpriteOn;
    public UnityEngine.Sprite HoverSpriteOn;
    public UnityEngine.Sprite IdleSpriteOff;
    public UnityEngine.Sprite HoverSpriteOff;

    public UnityEngine.Vector3 OnHoverScale = new UnityEngine.Vector3(1.1f, 1.1f, 1.1f);

    public float ScaleTime = .05f;

    public SoundEnum Sound = SoundEnum.ButtonClick;

    private Button _button;
    private Image _img;
    private UnityEngine.Vector3 _initScale;

    private BoolReactiveProperty property;
    protected override void Register()
    {
        base.Register();
        _button = GetComponent<Button>();
        _img = _button.image;
        // Captured once at registration, so releasing the button always returns the image to this
        // scale.
        _initScale = _img.rectTransform.localScale;
    }

    protected override IEnumerator Start()
    {
        property = AudioManager.Instance.SoundEnableProperty;
        // The subscription fires at once with the current value, so the sprite matches the setting
        // from the start.
        property.Subscribe(Bind);
        GetComponent<Button>().onClick.AddListener(OnClick);
        return base.Start();

    }
    private void Bind(bool toggle)
    {
        if (toggle)
        {
            _img.sprite = IdleSpriteOn;
        }
        else
        {
            _img.sprite = IdleSpriteOff;
        }
    }

    private void OnClick()
    {
        // Writing the shared property triggers Bind through the subscription, so the sprite
        // updates without a direct call.
        property.Value = !property.Value;
    }

    private UnityEngine.Sprite OnHoverSprite()
    {
        if (property.Value)
        {
            return HoverSpriteOn;
        }
        else
        {
            return HoverSpriteOff;
        }
    }

    private UnityEngine.Sprite OnIdleSprite()
    {
        if (property.Value)
        {
            return IdleSpriteOn;
        }
        else
        {
            return IdleSpriteOff;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _img.sprite = OnHoverSprite();
        // Stops any running scale tween so a new press does not compete with an earlier one.
        _img.rectTransform.DOKill();
        _img.rectTransform.DOScale(OnHoverScale, ScaleTime);
        AudioManager.Instance.Play(Sound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _img.sprite = OnIdleSprite();
        _img.rectTransform.DOKill();
        // The tween is killed first; otherwise a running scale-up would overwrite this reset on
        // its next update.
        _img.rectTransform.localScale = _initScale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _img.sprite = OnIdleSprite();
        _img.rectTransform.DOKill();
        _img.rectTransform.localScale = _initScale;
    }
}
