/*
 * Builds and publishes an event object whose class is named in the inspector. Each of the four
 * descriptor lists names public fields on that class and gives the values to write into them.
 * Check confirms that the class and every named field exist. Awake connects PublishEvent to a
 * sibling Button's click only when that check passes. PublishEvent runs the check again, creates
 * an instance with the parameterless constructor, fills the fields and hands the object to
 * Publish.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PublishEventTest
{
    public string Message;
}

public class PublishEventButton : FenraroView
{
    public string EventClassName;
    public List<BooleanPropertyDescriptor> BooleanProperties;
    public List<IntegerPropertyDescriptor> IntegerProperties;
    public List<FloatPropertyDescriptor> FloatProperties;
    public List<StringPropertyDescriptor> StringProperties;

    protected override void Awake()
    {
        base.Awake();

        // When the check fails the button is never wired, so clicking it does nothing until the
        // component is set up again.
        if (!Check())
        {
            Debug.LogError("There is something wrong");
            return;
        }
        
        // Having no Button only skips the click wiring; other code can still call PublishEvent
        // directly.
        var b = gameObject.GetComponent<Button>();
        if (b != null)
        {
            b.onClick.AddListener(PublishEvent);
        }
        
    }

    
    public void PublishEvent()
    {
        if (!Check())
        {
            Debug.LogError("There is something wrong");
            return;
        }

        // Type.GetType with a name that is not assembly-qualified only searches the calling
        // assembly and the core library, so event classes from other assemblies need their
        // assembly-qualified name.
        var type = System.Type.GetType(EventClassName);
        var publishEvent = System.Activator.CreateInstance(type);

        foreach (var p in BooleanProperties)
        {
            FieldInfo prop = type.GetField(p.Key);
            // Convert.ChangeType lets a descriptor fill a field of another convertible type: for
            // example, a Value of true written to an int field stores 1. A conversion that is not
            // possible throws.
            prop.SetValue(publishEvent, Convert.ChangeType(p.Value, prop.FieldType));
           
        }
        
        foreach (var p in IntegerProperties)
        {
            FieldInfo prop = type.GetField(p.Key);
            prop.SetValue(publishEvent, Convert.ChangeType(p.Value, prop.FieldType));
           
        }
        
        foreach (var p in FloatProperties)
        {
            FieldInfo prop = type.GetField(p.Key);
            prop.SetValue(publishEvent, Convert.ChangeType(p.Value, prop.FieldType));
           
        }
        
        // The lists are applied in the order boolean, integer, float, string, so when two
        // descriptors share a key the later list's value is kept.
        foreach (var p in StringProperties)
        {
            FieldInfo prop = type.GetField(p.Key);
            prop.SetValue(publishEvent, Convert.ChangeType(p.Value, prop.FieldType));
        }

        Publish(publishEvent);
    }

    public bool Check()
    {
        if (EventClassName == string.Empty)
        {
            Debug.LogError("EventClassName cannot be empty :"+gameObject.name,gameObject);
            return false;
        }
        
        var type = System.Type.GetType(EventClassName);

        if (type == null)
        {
            Debug.LogError(EventClassName+" Not found :"+gameObject.name,gameObject);
            return false;
        }
        
        // Only fields are searched, matching what PublishEvent writes through GetField; the first
        // missing key ends the check.
        foreach (var p in BooleanProperties)
        {
            var prop = type.GetField(p.Key);

            if (prop == null)
            {
                Debug.LogError(p.Key+" property Not found");
                return false;
            }
        }
        
        foreach (var p in IntegerProperties)
        {
            var prop = type.GetField(p.Key);

            if (prop == null)
            {
                Debug.LogError(p.Key+" property Not found");
                return false;
            }
        }
        
        foreach (var p in FloatProperties)
        {
            var prop = type.GetField(p.Key);

            if (prop == null)
            {
                Debug.LogError(p.Key+" property Not found");
                return false;
            }
        }
        
        foreach (var p in StringProperties)
        {
            var prop = type.GetField(p.Key);

            if (prop == null)
            {
                Debug.LogError(p.Key+" property Not found");
                return false;
            }
        }

        return true;
    }
}
