/*
 * Subscribes a component to an event type that is named as a string and resolved at runtime.
 * Active builds the type name from the component type's namespace and EventName, gets an
 * observable from the generic OnEvent method by reflection, and subscribes a delegate bound to the
 * generic Handler for that type. Subclasses override Check to block the subscription and Handler
 * to react to events. The _active flag limits this to one attempt, whether Active is first reached
 * from Awake or called directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Reflection;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;

public class OnEventComponentBase : FenraroView
{
    public string EventName;
    protected Type TypeOfEvent;
    private bool _active = false;

    protected override void Awake()
    {
        base.Awake();

        if (!_active)
        {
            Active();
        }
    }

    protected override IEnumerator Start()
    {
        return base.Start();
    }

    public virtual void Active()
    {
        if (!_active)
        {
            if (Check())
            {
                TypeOfEvent = Type.GetType(GetType().Namespace + "." + EventName);
                var dynamicObserver = GetType().GetMethod("OnEvent", Type.EmptyTypes).MakeGenericMethod(TypeOfEvent).Invoke(this, null);
                var onNextMethodInfo = typeof(ObservableExtensions).GetMethods()[1].MakeGenericMethod(TypeOfEvent);
                var delegateType = typeof(Action<>).MakeGenericType(TypeOfEvent);
                var dHandler = GetType().GetMethod("Handler").MakeGenericMethod(TypeOfEvent);
                
                var theD = Delegate.CreateDelegate(delegateType, this, dHandler);
                
                onNextMethodInfo.Invoke(null, new object[] { dynamicObserver, theD });    
            }


            // The flag is set even when Check fails, so a failed configuration is not checked
            // again on later Active calls.
            _active = true;
        }
    }

    public virtual void Handler<T>(T data)
    {
        
    }

    /// <summary>
    /// The base check always passes; subclasses override it to reject a bad setup before Active
    /// subscribes.
    /// </summary>
    public virtual bool Check()
    {
        var type = Type.GetType(GetType().Namespace + "." + EventName);
        return true;
    }
}
