/*
 * Writes a value into a sibling Text or TextMeshProUGUI. UpdateFrom chooses the source: a field of
 * a received event, a field of a given FenraroView, or a PlayerPrefs key. PropertyName may be a
 * dotted path: its first segment must be a field, and each later segment is a member read from the
 * previous result. Check, which the base Active runs before subscribing, caches the first field in
 * _propertyInfo and the later members in _subPropertyInfos. Handler walks that cache on each
 * event, and SetText applies NumberAdd, ToStringFormat and DisplayFormat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObvoTra.Kernel;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;



public class TextUpdateOnEventComponent : OnEventComponentBase
{
    /// <summary>
    /// At activation only the PlayerPref and ViewProperty sources are shown straight away;
    /// EventProperty waits for the first event.
    /// </summary>
    public bool UpdateOnStart;
    
    public UpdateFrom UpdateFrom;
    [ConditionalField("UpdateFrom", UpdateFrom.ViewProperty)]
    public FenraroView View;
    /// <summary>
    /// Used by both EventProperty and ViewProperty; "Stats.Level" reads the field Stats and then
    /// the member Level on its value.
    /// </summary>
    [ConditionalField("UpdateFrom", UpdateFrom.EventProperty,UpdateFrom.ViewProperty)]
    public string PropertyName;
    [ConditionalField("UpdateFrom", UpdateFrom.PlayerPref)]
    public string PlayerPrefKey;
    [ConditionalField("UpdateFrom", UpdateFrom.PlayerPref)]
    public PlayerPrefType PlayerPrefType;
    
    /// <summary>
    /// Applied only to numbers, after NumberAdd has been added.
    /// </summary>
    public string ToStringFormat;
    public string DisplayFormat = "{0}";
    /// <summary>
    /// Added to every numeric value before formatting, e.g. 0 with NumberAdd 1 shows as "1".
    /// </summary>
    public int NumberAdd;

    private Text _text;
    private TextMeshProUGUI _textMesh;
    /// <summary>
    /// First path segment, resolved by Check for EventProperty and ViewProperty; Handler reads it
    /// without a null test, so it depends on a passing Check.
    /// </summary>
    private FieldInfo _propertyInfo;
    /// <summary>
    /// Members for the path segments after the first, in path order; each one is found on the type
    /// of the member before it.
    /// </summary>
    private List<MemberInfo> _subPropertyInfos = new List<MemberInfo>();

    
    
    private bool UseSubProperty
    {
        // True when PropertyName contains a dot; "A.B" splits into two parts.
        get { return PropertyName.Split('.').Length > 1; }
    }
    
    private List<string> SubPropertyNames
    {
        // Path segments after the first, recomputed on each read: "A.B.C" gives B and C.
        get { return PropertyName.Split('.').Skip(1).ToList(); }
    }

    public override void Active()
    {
        // base.Active runs Check, which fills the reflection cache that Handler(View) below needs.
        base.Active();
        _text = GetComponent<Text>();
        _textMesh = GetComponent<TextMeshProUGUI>();

        // Both components may be present; SetText then writes to both.
        if (_text == null && _textMesh == null)
        {
            Debug.LogError("Neither Text nor TextMesh found on this component");
        }

        if (UpdateOnStart)
        {
            // PlayerPrefs returns 0 for a missing Int or Float key and an empty string for a
            // missing String key, so the text shows those values.
            if (UpdateFrom == UpdateFrom.PlayerPref)
            {
                // Stays null when PlayerPrefType matches none of the three cases, and SetText then
                // leaves the text unchanged.
                object value = null;
                if (PlayerPrefType == PlayerPrefType.Float)
                {
                    value = PlayerPrefs.GetFloat(PlayerPrefKey);
                }
                if (PlayerPrefType == PlayerPrefType.Int)
                {
                    value = PlayerPrefs.GetInt(PlayerPrefKey);
                }
                
                if (PlayerPrefType == PlayerPrefType.String)
                {
                    value = PlayerPrefs.GetString(PlayerPrefKey);
                }
                
                SetText(value);
            
            }
            
            if (UpdateFrom == UpdateFrom.ViewProperty)
            {
                // The view is passed in as the data, but the ViewProperty branch of Handler reads
                // from View itself.
                Handler(View);
            }
        }
    }
    
    

    public override void Handler<T>(T data)
    {
        
        
        base.Handler<T>(data);
        object propertyValue = null;
        
        switch (UpdateFrom)
        {
            
            case UpdateFrom.EventProperty:
            {
                // Reads the cached first field from the event, then each later member from the
                // previous result; for "Stats.Level" that is the event's Stats field, then Level
                // on that object.
                propertyValue = _propertyInfo.GetValue(data);
                
                if (UseSubProperty)
                {
                    foreach (var info in _subPropertyInfos)
                    {
                        propertyValue = ReflectionsUtils.GetValue(info, propertyValue);
                    }
                }
                break;
            }
            case UpdateFrom.ViewProperty:
            {
                propertyValue = _propertyInfo.GetValue(View);

                // Fields holding these reactive property types are unwrapped through their Value
                // property, so the number or string inside is shown rather than the wrapper.
                if (_propertyInfo.FieldType.IsAssignableFrom(typeof(IntReactiveProperty)) ||
                    _propertyInfo.FieldType.IsAssignableFrom(typeof(FloatReactiveProperty)) ||
                    _propertyInfo.FieldType.IsAssignableFrom(typeof(StringReactiveProperty)) ||
                    _propertyInfo.FieldType.IsAssignableFrom(typeof(LongReactiveProperty)) ||
                    _propertyInfo.FieldType.IsAssignableFrom(typeof(DoubleReactiveProperty))
                    )
                {
                    propertyValue = ReflectionsUtils.GetValue(_propertyInfo.FieldType.GetProperty("Value"), propertyValue);
                }
                
                if(_propertyInfo.FieldType.IsAssignableFrom(typeof(ReactiveProperty<>)))
                {
                    propertyValue = _propertyInfo.FieldType.GetProperty("Value").GetValue(propertyValue);

                    
                }
                
                if (UseSubProperty)
                {
                    foreach (var info in _subPropertyInfos)
                    {
                        propertyValue = ReflectionsUtils.GetValue(info, propertyValue);
                    }
                }
                
                break;
            }
            case UpdateFrom.PlayerPref:
            {
                // The preference is read again on every event, so the event's contents do not
                // affect the value shown.
                if (PlayerPrefType == PlayerPrefType.Float)
                {
                    propertyValue = PlayerPrefs.GetFloat(PlayerPrefKey);
                }
                if (PlayerPrefType == PlayerPrefType.Int)
                {
                    propertyValue = PlayerPrefs.GetInt(PlayerPrefKey);
                }
                
                if (PlayerPrefType == PlayerPrefType.String)
                {
                    propertyValue = PlayerPrefs.GetString(PlayerPrefKey);
                }
                break;
            }
                
        }

        // A null value, or a value of a type SetText does not handle, leaves the text unchanged.
        SetText(propertyValue);
        
    }

    private void SetText(object value)
    {
        // A short shows as an int.
        if (value is short)
        {
            value = (int) (short) value;
        }

        // Text and TextMeshProUGUI are handled separately, so when both exist each one receives
        // the same string.
        if (_text != null)
        {
            

            if (value is int)
            {
                // With value 9, NumberAdd 1, an empty ToStringFormat and DisplayFormat "{0} pts",
                // the text becomes "10 pts".
                _text.text = string.Format(DisplayFormat, (((int) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is long)
            {
                _text.text = string.Format(DisplayFormat, (((long) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                // With value 2.5f, NumberAdd 1, ToStringFormat "0.0" and DisplayFormat "{0} km",
                // the text becomes "3.5 km", with the decimal separator taken from the current
                // culture.
                _text.text = string.Format(DisplayFormat, (((float) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is double)
            {
                _text.text = string.Format(DisplayFormat, (((double) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _text.text = string.Format(DisplayFormat, (((float) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is decimal)
            {
                _text.text = string.Format(DisplayFormat, (((decimal) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is string)
            {
                // Strings go into DisplayFormat as they are; NumberAdd and ToStringFormat are not
                // applied.
                _text.text = string.Format(DisplayFormat, value);
            }
        }

        if (_textMesh != null)
        {

            // Same conversions and formatting as for the Text component above.
            if (value is int)
            {
                _textMesh.text = string.Format(DisplayFormat, (((int) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is long)
            {
                _textMesh.text = string.Format(DisplayFormat, (((long) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _textMesh.text = string.Format(DisplayFormat, (((float) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is double)
            {
                _textMesh.text = string.Format(DisplayFormat, (((double) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _textMesh.text = string.Format(DisplayFormat, (((float) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is decimal)
            {
                _textMesh.text = string.Format(DisplayFormat, (((decimal) value) + NumberAdd).ToString(ToStringFormat));
            }

            if (value is string)
            {
                _textMesh.text = string.Format(DisplayFormat, value);
            }
        }
    }

    public override bool Check()
    {

        // An empty EventName fails even for the PlayerPref source, because the base Active still
        // needs an event type to subscribe to.
        if (EventName.Length == 0)
        {
            Debug.LogError("Event class Name must be set "+gameObject.name, gameObject);
            return false;
        }
        
        // The event class is searched for in this component's own namespace, matching the lookup
        // in the base Active.
        var type = System.Type.GetType(GetType().Namespace + "." + EventName);

        if (type == null)
        {
            Debug.LogError(EventName + " Not found",gameObject);
            return false;
        }
            
        if (UpdateFrom == UpdateFrom.EventProperty)
        {
            if (PropertyName.Length == 0)
            {
                Debug.LogError("Event Property must be set",gameObject);
                return false;
            }

            // Only the first path segment has to be a field; later segments may be any member that
            // GetMember finds.
            _propertyInfo = type.GetField(PropertyName.Split('.')[0]);
            
            if (_propertyInfo == null)
            {
                Debug.LogError(PropertyName + " property not found in " + EventName, gameObject);
                return false;
            }

            // The numeric-or-string test covers only a single-segment path; the final type of a
            // dotted path is not checked here.
            if (!UseSubProperty && ! _propertyInfo.FieldType.IsNumericType() && _propertyInfo.FieldType != typeof(string))
            {
                Debug.LogError(PropertyName + " is not string or numeric type",gameObject);
                return false;
            }
        }


        if (UpdateFrom == UpdateFrom.ViewProperty)
        {
            if (View == null)
            {
                Debug.LogError("View must be set",gameObject);
                return false;
            }
            
            if (PropertyName.Length == 0)
            {
                Debug.LogError("View Property must be set",gameObject);
                return false;
            }
            
            // The field is searched for on the view's runtime type, so public fields declared on a
            // subclass of FenraroView are found.
            _propertyInfo = View.GetType().GetField(PropertyName.Split('.')[0]);
            if (_propertyInfo == null)
            {
                Debug.LogError(PropertyName + "ViewModel not found in "+View,gameObject);
                return false;
            }
            
        }
        
        
        if (UpdateFrom == UpdateFrom.PlayerPref)
        {
            // Only an empty key is rejected; whether the key exists in PlayerPrefs is not checked.
            if (PlayerPrefKey.Length == 0)
            {
                Debug.LogError("Player Prefs Key must be set",gameObject);
                return false;
            }
        }
        

        if (UseSubProperty)
        {
            if (UpdateFrom == UpdateFrom.EventProperty || UpdateFrom == UpdateFrom.ViewProperty)
            {
                // Cleared first, so running Check again rebuilds the chain instead of adding to an
                // older one.
                _subPropertyInfos.Clear();
                for (int i = 0; i < SubPropertyNames.Count; i++)
                {
                    if (UpdateFrom == UpdateFrom.EventProperty)
                    {
                        // Each segment is looked up on the previous member's type: for "A.B.C", B
                        // is found on A's type and C on B's type.
                        var parent = i == 0 ? _propertyInfo : _subPropertyInfos[i-1];

                        // FirstOrDefault takes the first member with that name, so for an
                        // overloaded name the result depends on the order GetMember returns.
                        var info = ReflectionsUtils.GetUnderlyingType(parent).GetMember(SubPropertyNames[i]).FirstOrDefault();
                        if (info != null)
                        {
                            _subPropertyInfos.Add(info);
                        }
                        else
                        {
                            // A missing segment stops the check, so the base Active does not
                            // subscribe and the chain stays partly built.
                            Debug.LogError(SubPropertyNames[i]+" not found in "+parent.Name+"("+ReflectionsUtils.GetUnderlyingType(parent)+")",gameObject);
                            return false;
                        }
                    }
                
                    if (UpdateFrom == UpdateFrom.ViewProperty)
                    {
                        var parent = i == 0 ? _propertyInfo : _subPropertyInfos[i-1];

                        var info = ReflectionsUtils.GetUnderlyingType(parent).GetMember(SubPropertyNames[i]).FirstOrDefault();
                        if (info != null)
                        {
                            _subPropertyInfos.Add(info);
                        }
                        else
                        {
                            Debug.LogError(SubPropertyNames[i]+" not found in "+parent.Name+"("+ReflectionsUtils.GetUnderlyingType(parent)+")",gameObject);
                            return false;
                        }
                    }
                }
            }
        }
        
        return true;
    }

    public void Test()
    {
        // Publishes a TestB with both of its strings set, through the Publish method inherited
        // from the base class.
        Publish(new TestB()
        {
            stringA = "String A",
            stringB = "String B"
        });
    }
}
