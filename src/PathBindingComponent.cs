/*
 * Moves a transform along a path of points according to a float reactive property on a
 * FenraroView. Start snaps the mover to the first point, builds a ReparamaterizedPath from the
 * point positions and count, and only then binds, since each value is passed to that path's
 * GetPos. Check finds the named public field by reflection and returns its current value.
 * OnDestroy disposes the subscription.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

using UniRx;

public class PathBindingComponent : MonoBehaviour
{
    private ReparamaterizedPath _reparamaterized;
    public List<Transform> Points;
    public Transform MoveTransform;
    public FenraroView View;
    public string PropertyName;
    private System.IDisposable _disposable;

    void Start()
    {
        // Requires at least one point, since the first one is read directly.
        MoveTransform.position = Points[0].position;
        _reparamaterized = new ReparamaterizedPath();
        // Positions are copied once here, so moving the point transforms later does not change the
        // path.
        _reparamaterized.Init(Points.Select(x => x.position).ToList(), Points.Count);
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
                // Each new value is turned into a world position by the path built in Start.
                _disposable = (member as FloatReactiveProperty).Subscribe(value =>
                {
                    MoveTransform.position = _reparamaterized.GetPos(value);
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
        // Stops further moves once this object is gone.
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
