/*
 * Keeps an Image's fill amount equal to a float reactive property read by name from a FenraroView.
 * Start calls DoBind, which uses Check to find the public field by reflection and get its current
 * value, then subscribes so each new value goes straight into fillAmount. A missing view, field or
 * non-float property only logs an error and leaves the image alone. OnDestroy disposes the
 * subscription.
 */
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageFillBinding : MonoBehaviour
{
    public FenraroView View;
    public string PropertyName;
    private Image _image;
    private System.IDisposable _disposable;

    /// <summary>
    /// Fetches the Image lazily, so it works even if called before Start; RequireComponent ensures
    /// one exists.
    /// </summary>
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
                    // Unity clamps fillAmount to 0..1, so a value of 1.4 shows as full and -0.2 as
                    // empty.
                    Img.fillAmount = value;
                });
            }
            else
            {
                Debug.LogError("Not Supported yet");
            }
        }
    }

    /// <summary>
    /// Without disposing, the view's property would keep calling into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
