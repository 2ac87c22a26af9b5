/*
 * Shows one field of a received event in the sibling Text component. The base Active calls Check
 * before subscribing: Check confirms the event type and field exist and that the field is numeric
 * or a string. Active then caches the Text component. Handler reads the field from each event by
 * reflection, adds NumberAdd to numbers, formats the result with ToStringFormat and places it
 * inside DisplayFormat.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds a Text component when this one is added, so the lookup in Active finds one.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextBindingOnEventComponent : OnEventComponentBase
{
    public string PropertyName;
    public string ToStringFormat;
    public string DisplayFormat = "{0}";
    public int NumberAdd;

    private Text _text;

    public override void Active()
    {
        base.Active();
        // The Text component is cached after base.Active, which has already run Check and
        // subscribed.
        _text = GetComponent<Text>();
    }

    public override void Handler<T>(T data)
    {
        base.Handler<T>(data);
        // TypeOfEvent is the type the base Active resolved; the field is looked up again on every
        // event, not cached.
        var prop = TypeOfEvent.GetField(PropertyName);
        var value = prop.GetValue(data);

        // A short shows as an int.
        if (value is short)
        {
            value = (int) (short) value;
        }
        
        if (value is int)
        {
            // For value 41, NumberAdd 1, ToStringFormat "D3" and DisplayFormat "Score: {0}", the
            // text becomes "Score: 042".
            _text.text = string.Format(DisplayFormat,(((int)value)+NumberAdd).ToString(ToStringFormat));
        }

        if (value is long)
        {
            _text.text = string.Format(DisplayFormat,(((long)value)+NumberAdd).ToString(ToStringFormat));
        }

        if (value is float)
        {
            // NumberAdd is converted to float before the addition, so 2.5 with NumberAdd 1 gives
            // 3.5.
            _text.text = string.Format(DisplayFormat,(((float)value)+NumberAdd).ToString(ToStringFormat));
        }
        
        if (value is double)
        {
            _text.text = string.Format(DisplayFormat,(((double)value)+NumberAdd).ToString(ToStringFormat));
        }
        
        if (value is float)
        {
            _text.text = string.Format(DisplayFormat,(((float)value)+NumberAdd).ToString(ToStringFormat));
        }
        
        if (value is decimal)
        {
            _text.text = string.Format(DisplayFormat,(((decimal)value)+NumberAdd).ToString(ToStringFormat));
        }
        
        // Strings skip NumberAdd and ToStringFormat; only DisplayFormat is applied to them.
        if (value is string)
        {
            _text.text = string.Format(DisplayFormat,value);
        }
        
    }

    public override bool Check()
    {
        // The event class is searched for in this component's own namespace, the same way the base
        // Active searches for it.
        var type = System.Type.GetType(GetType().Namespace +"."+EventName);

        if (type == null)
        {
            Debug.LogError(EventName + " Not found");
            return false;
        }

        var field = type.GetField(PropertyName);
        
        if (field == null)
        {
            Debug.LogError(PropertyName + " property not found in "+EventName);
            return false;
        }

        if (!field.FieldType.IsNumericType() && field.FieldType != typeof(string))
        {
            Debug.LogError(PropertyName +" is not string or numeric type");
            return false;
        }

        return true;
    }
}
