/*
 * Drives a fading blink from a float reactive property found by name on a FenraroView. Start
 * caches whichever alpha-capable components sit on this object, then binds, so the cached
 * references exist before the first value arrives. Check resolves the named public field by
 * reflection and returns its current value, or logs and returns null. DoBind maps each new value
 * to an alpha and writes it to exactly one target. OnDestroy ends the subscription.
 */
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BlinkingBinding : MonoBehaviour
{
    public FenraroView View;
    public string PropertyName;
    public float MinAlpha;
    public float Interval;

    private CanvasGroup _canvasGroup;
    private Image _image;
    private SpriteRenderer _spriteRenderer;
    private Text _text;
    private TMPro.TextMeshProUGUI _textMesh;
    private System.IDisposable _disposable;

    void Start()
    {
        // Any of these may be null; the subscription picks the first non-null one in a fixed
        // order.
        _canvasGroup = GetComponent<CanvasGroup>();
        _image = GetComponent<Image>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _text = GetComponent<Text>();
        _textMesh = GetComponent<TMPro.TextMeshProUGUI>();
        DoBind();
    }

    public object Check()
    {
        if (View == null)
        {
            Debug.LogError("Error : View is Null", gameObject);
            return null;
        }

        // Only a public field is found here; a C# property with the same name is not.
        var member = View.GetType().GetField(PropertyName);
        if (member == null)
        {
            Debug.LogError("Error : " + View + " doesn't contain  " + PropertyName, gameObject);
            return null;
        }

        // Passes for a field whose type implements IReadOnlyReactiveProperty<T> for any T; the
        // float check happens later in DoBind.
        if (member.FieldType.GetInterface(typeof(IReadOnlyReactiveProperty<>).FullName) == null)
        {
            Debug.LogError("Error : " + PropertyName + " is not a Property", gameObject);
            return null;
        }

        return member.GetValue(View);
    }

    public void DoBind()
    {
        var member = Check();
        if (member != null)
        {
            if (member is FloatReactiveProperty)
            {
                _disposable = (member as FloatReactiveProperty).Subscribe(value =>
                {
                    // The value is treated as a position in a cycle of length Interval: the first
                    // half fades from 1 down to MinAlpha, the second half back up. With Interval
                    // 2, value 0.5 gives remainder 0.5, t 0.5, alpha halfway from 1 to MinAlpha;
                    // value 1.5 gives t 0.5 on the way back up.
                    var remainder = value % Interval;
                    var forward = remainder < Interval / 2;
                    var alpha = forward
                        ? Mathf.Lerp(1f, MinAlpha, (remainder % (Interval / 2f)) / (Interval / 2f))
                        : Mathf.Lerp(MinAlpha, 1f, (remainder % (Interval / 2f)) / (Interval / 2f));
                    // Only one target is written, in priority CanvasGroup, Image, SpriteRenderer,
                    // TextMeshProUGUI, Text.
                    if (_canvasGroup != null)
                    {
                        _canvasGroup.alpha = alpha;
                    }
                    else if (_image != null)
                    {
                        _image.color = _image.color.Fade(alpha);
                    }
                    else if (_spriteRenderer != null)
                    {
                        _spriteRenderer.color = _spriteRenderer.color.Fade(alpha);
                    }
                    else if (_textMesh != null)
                    {
                        _textMesh.color = _textMesh.color.Fade(alpha);
                    }
                    else if (_text != null)
                    {
                        _text.color = _text.color.Fade(alpha);
                    }
                });
            }
            else
            {
                Debug.LogError("Not Supported yet");
            }
        }
    }

    private void OnDestroy()
    {
        // Disposing stops further callbacks writing to components of a destroyed object.
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
