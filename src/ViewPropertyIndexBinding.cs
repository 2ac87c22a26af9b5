/*
 * Feeds an integer reactive property, found by name on a FenraroView, into the OnChanged index
 * handling of BaseIndexBinding. Start binds before handing over to the base Start. Check resolves
 * the named public field by reflection and returns its value, DoBind subscribes OnChanged to it,
 * and OnDestroy disposes the subscription before running the base cleanup.
 */
using System.Collections;
using System.Reflection;
using UniRx;
using UnityEngine;

public class ViewPropertyIndexBinding : BaseIndexBinding
{
    public FenraroView View;
    public string PropertyName;
    private System.IDisposable _disposable;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override IEnumerator Start()
    {
        // Runs before base.Start is even called, so OnChanged can already receive the current
        // index here.
        DoBind();
        return base.Start();
    }

    protected object Check()
    {
        if (View == null)
        {
            Debug.LogError("Error : View is Null " + gameObject.name, gameObject);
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
    
    protected void DoBind()
    {
        var member = Check();
        if (member != null)
        {
            if (member is IntReactiveProperty)
            {
                // Every new int, starting with the current one, goes straight to OnChanged as the
                // index.
                _disposable = (member as IntReactiveProperty).Subscribe(OnChanged);
            }
            else
            {
                // Only an int property can be bound; any other reactive property type only logs
                // this error.
                Debug.LogError("Property is not type of Int");
            }
        }
    }

    protected override void OnDestroy()
    {
        if (_disposable != null)
        {
            // Disposed before the base cleanup so no index arrives while the base is being torn
            // down.
            _disposable.Dispose();
        }
        base.OnDestroy();
    }
}
