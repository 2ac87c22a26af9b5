/*
 * Binds a button's on/off state to a reactive field on a view, looked up by name through
 * reflection. Start calls DoBind, which uses Check to fetch the field's value and then subscribes
 * with a test chosen by Conditon. Every change passes the test's boolean result to Trigger. The
 * single subscription is kept in _disposable and disposed in OnDestroy.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(Button))]
public class ToggleButton : MonoBehaviour
{
    public FenraroView View;
    public string PropertyName;

    public MyEnumCondition Conditon;
    public double ConditionValue = 0;

    private IDisposable _disposable;

    protected void Start()
    {
        DoBind();
    }

    /// <summary>
    /// Returns the field's value, or logs an error and returns null when View is missing, no public
    /// field has that name, or the field's type lacks IReadOnlyReactiveProperty.
    /// </summary>
    protected object Check()
    {
        if (View == null)
        {
            Debug.LogError("Error : View is Null", gameObject);
            return null;
        }
        
        // Only fields are searched, so a C# property called PropertyName isn't found.
        var info = View.GetType().GetField(PropertyName);

        if (info == null)
        {
            Debug.LogError("Error : " + View + " doesn't contain  " + PropertyName, gameObject);
            return null;
        }

        if (info.FieldType.GetInterface(typeof(IReadOnlyReactiveProperty<>).FullName) == null)
        {
            Debug.LogError("Error : " + PropertyName + " is not a Property", gameObject);
            return null;            
        }

        return info.GetValue(View);
    }

    protected void DoBind()
    {
        var prop = Check();

        if (prop != null)
        {
            // A bool property accepts only True or False: True passes the value through and False
            // inverts it. Types other than BoolReactiveProperty and IntReactiveProperty leave the
            // button unbound.
            if (prop is BoolReactiveProperty)
            {
                if (Conditon == MyEnumCondition.True)
                {
                    _disposable = (prop as BoolReactiveProperty).Subscribe(value =>
                    {
                        Trigger(value);
                    });
                }
                else if (Conditon == MyEnumCondition.False)
                {
                    _disposable = (prop as BoolReactiveProperty).Subscribe(value =>
                    {
                        Trigger(!value);
                    });
                }
                else
                {
                    Debug.LogError("Condition doesn't match : Property=" + prop + " Conditon=" + Conditon);
                }
            }

            else if (prop is IntReactiveProperty)
            {
                // An int property is compared with ConditionValue: with ConditionValue 3, a value
                // of 3 gives false for Greater and Less and true for GreaterOrEqual, Equal and
                // LessOrEqual.
                if (Conditon == MyEnumCondition.Greater)
                {
                    _disposable = (prop as IntReactiveProperty).Subscribe(value =>
                    {
                        Trigger(value > ConditionValue);
                    });
                }
                else if (Conditon == MyEnumCondition.GreaterOrEqual)
                {
                    _disposable = (prop as IntReactiveProperty).Subscribe(value =>
                    {
                        Trigger(value >= ConditionValue);
                    });
                }
                else if (Conditon == MyEnumCondition.Equal)
                {
                    _disposable = (prop as IntReactiveProperty).Subscribe(value =>
                    {
                        // The int converts to double, so this holds only when the two values are
                        // exactly equal; a fractional ConditionValue such as 3.5 never matches.
                        Trigger(Math.Abs(value - ConditionValue) < double.Epsilon);
                    });
                }
                else if (Conditon == MyEnumCondition.LessOrEqual)
                {
                    _disposable = (prop as IntReactiveProperty).Subscribe(value =>
                    {
                        Trigger(value <= ConditionValue);
                    });
                }
                else if (Conditon == MyEnumCondition.Less)
                {
                    _disposable = (prop as IntReactiveProperty).Subscribe(value =>
                    {
                        Trigger(value < ConditionValue);
                    });
                }
                else
                {
                    Debug.LogError("Condition doesn't match : Property=" + prop + " Conditon=" + Conditon);
                }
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

    /// <summary>
    /// Does nothing here; derived classes override it to apply the state. Subscribing delivers the
    /// current value at once, so this also runs during Start.
    /// </summary>
    protected virtual void Trigger(bool isOn){}
}
