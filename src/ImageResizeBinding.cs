/*
 * Resizes an Image's width as a progress bar driven by a float reactive property on a FenraroView.
 * Check records the image's current height, warns about a bad FullWidth, then resolves the named
 * public field by reflection and returns its value. DoBind subscribes and, for each value, sets
 * the width to that fraction of FullWidth while keeping the recorded height. OnDestroy disposes
 * the subscription.
 */
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageResizeBinding : MonoBehaviour
{
    public FenraroView View;
    public string PropertyName;
    public float FullWidth;
    private Image _image;
    /// <summary>
    /// Height captured once in Check and reused for every resize, so the bar never changes height.
    /// </summary>
    private float progressBarHeight;
    private System.IDisposable _disposable;

    public Image Img
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }
    }

    void Start()
    {
        DoBind();
    }

    public object Check()
    {
        // Read before the view checks, so the height is recorded even when binding then fails.
        progressBarHeight = Img.rectTransform.sizeDelta.y;
        if (FullWidth < 1)
        {
            // Only logs; binding still goes ahead with the given width.
            Debug.LogError("Width cannot be smaller 1");
        }

        if (View == null)
        {
            Debug.LogError("Error : View is Null", gameObject);
            return null;
        }

        var member = View.GetType().GetField(PropertyName);
        if (member == null)
        {
            Debug.LogError("Error : " + View + " doesn't contain  " + PropertyName, gameObject);
            return null;
        }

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
                    // Mathf.Lerp clamps its fraction to 0..1: with FullWidth 200, value 0.25 gives
                    // width 50, and 1.5 gives 200.
                    Img.rectTransform.sizeDelta = new Vector2(Mathf.Lerp(0, FullWidth, value), progressBarHeight);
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
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
