/*
 * Shows a number or string from one of several sources in a Text or TextMeshProUGUI, formatted
 * through DisplayFormat. Check, an override of the event base, validates the settings and caches
 * the reflected root field and any dotted sub-member chain. Handler, run for each event and by
 * Active when UpdateOnStart is set, reads the value from the event, the view or PlayerPrefs, walks
 * that chain and hands the result to SetText. Handler depends on Check having filled _propertyInfo
 * and _subPropertyInfos for the event and view modes.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selects where Handler reads its value from and which settings Check validates.
/// </summary>
public enum UpdateFrom
{
    EventProperty,
    ViewProperty,
    PlayerPref,
    IsDefeat
}

public class TextUpdateOnScreenChange : OnEventComponentBase
{
    public bool UpdateOnStart;

    public UpdateFrom UpdateFrom;

    [ConditionalField("UpdateFrom", UpdateFrom.ViewProperty)]
    public FenraroView View;

    [ConditionalField("UpdateFrom", UpdateFrom.EventProperty, UpdateFrom.ViewProperty)]
    public string PropertyName;

    [ConditionalField("UpdateFrom", UpdateFrom.PlayerPref)]
    public string PlayerPrefKey;

    [ConditionalField("UpdateFrom", UpdateFrom.PlayerPref)]
    public PlayerPrefType PlayerPrefType;

    /// <summary>
    /// Composite format given the already-converted number as {0}, such as "Score: {0}".
    /// </summary>
    public string DisplayFormat = "{0}";
    /// <summary>
    /// Numeric format string passed to ToString, such as "D4"; not used for strings.
    /// </summary>
    public string ToStringFormat;
    /// <summary>
    /// Added to numeric values before formatting, for example to show a zero-based index counting
    /// from one.
    /// </summary>
    public int NumberAdd = 0;

    private Text _text;
    private TMPro.TextMeshProUGUI _textMesh;

    private bool UseSubProperty
    {
        // True when PropertyName has a dotted path, as in "Stats.Hp".
        get { return (PropertyName.Split('.').Length > 1); }
    }

    /// <summary>
    /// Root field named by the first segment of PropertyName, on the event type or on the view, set
    /// by Check.
    /// </summary>
    private FieldInfo _propertyInfo;

    /// <summary>
    /// Members for each segment after the first, resolved in order by Check and walked in that
    /// order by Handler.
    /// </summary>
    private readonly System.Collections.Generic.List<MemberInfo> _subPropertyInfos =
        new System.Collections.Generic.List<MemberInfo>();

    private System.Collections.Generic.List<string> SubPropertyNames
    {
        // For "Stats.Best.Value" this yields ["Best", "Value"]; it is recomputed on each access.
        get { return PropertyName.Split('.').Skip(1).ToList(); }
    }

    public override void Active()
    {
        base.Active();
        _text = GetComponent<Text>();
        _textMesh = GetComponent<TMPro.TextMeshProUGUI>();
        if (_text == null && _textMesh == null)
        {
            Debug.LogError("Neither Text nor TextMesh found on this component");
        }

        // Event mode gets no initial update here since there is no event to read yet.
        if (UpdateOnStart)
        {
            if (UpdateFrom == UpdateFrom.PlayerPref)
            {
                object value = null;
                // PlayerPrefs returns 0, 0 or an empty string when the key is missing, so a
                // default shows rather than nothing.
                if (PlayerPrefType == PlayerPrefType.Float)
                    value = PlayerPrefs.GetFloat(PlayerPrefKey);
                if (PlayerPrefType == PlayerPrefType.Int)
                    value = PlayerPrefs.GetInt(PlayerPrefKey);
                if (PlayerPrefType == PlayerPrefType.String)
                    value = PlayerPrefs.GetString(PlayerPrefKey);
                SetText(value);
            }

            if (UpdateFrom == UpdateFrom.ViewProperty)
            {
                // View is passed only to satisfy the signature; the view branch in Handler reads
                // View itself.
                Handler(View);
            }
        }
    }

    public override void Handler<T>(T data)
    {
        base.Handler(data);
        object value = null;
        if (UpdateFrom == UpdateFrom.EventProperty)
        {
            // Reads the root field from the incoming event, then descends one member per dotted
            // segment.
            value = _propertyInfo.GetValue(data);
            if (UseSubProperty)
            {
                foreach (var subPropertyInfo in _subPropertyInfos)
                {
                    value = subPropertyInfo.GetValue(value);
                }
            }
        }

        if (UpdateFrom == UpdateFrom.ViewProperty)
        {
            value = _propertyInfo.GetValue(View);
            // When the field is declared as one of UniRx's concrete reactive property types, or as
            // a base type of one, the Value property is read so that SetText gets the plain number
            // or string rather than the property object.
            if (_propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.IntReactiveProperty))
                || _propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.FloatReactiveProperty))
                || _propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.StringReactiveProperty))
                || _propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.LongReactiveProperty))
                || _propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.DoubleReactiveProperty)))
            {
                value = _propertyInfo.FieldType.GetProperty("Value").GetValue(value);
            }

            if (_propertyInfo.FieldType.IsAssignableFrom(typeof(UniRx.ReactiveProperty<>)))
            {
                value = _propertyInfo.FieldType.GetProperty("Value").GetValue(value, null);
            }

            if (UseSubProperty)
            {
                foreach (var subPropertyInfo in _subPropertyInfos)
                {
                    value = subPropertyInfo.GetValue(value);
                }
            }
        }

        if (UpdateFrom == UpdateFrom.PlayerPref)
        {
            // PlayerPrefs is read on every event, so any event of the configured type refreshes
            // the stored value.
            if (PlayerPrefType == PlayerPrefType.Float)
                value = PlayerPrefs.GetFloat(PlayerPrefKey);
            if (PlayerPrefType == PlayerPrefType.Int)
                value = PlayerPrefs.GetInt(PlayerPrefKey);
            if (PlayerPrefType == PlayerPrefType.String)
                value = PlayerPrefs.GetString(PlayerPrefKey);
        }

        SetText(value);
    }

    /// <summary>
    /// Only int, long, short, float, double, decimal and string are written; any other type,
    /// including null, leaves the text unchanged.
    /// </summary>
    private void SetText(object value)
    {
        // A short shows as an int.
        if (value is short)
        {
            // Unboxing must use the exact boxed type, so a short is unboxed as short and then
            // widened before the int branch below.
            value = (int) (short) value;
        }

        if (_text != null)
        {
            if (value is int)
            {
                // Example: value 41, NumberAdd 1, ToStringFormat "D3", DisplayFormat "Lv {0}"
                // gives "Lv 042".
                _text.text = string.Format(DisplayFormat, ((int) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is long)
            {
                _text.text = string.Format(DisplayFormat, ((long) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _text.text = string.Format(DisplayFormat, ((float) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is double)
            {
                _text.text = string.Format(DisplayFormat, ((double) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _text.text = string.Format(DisplayFormat, ((float) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is decimal)
            {
                _text.text = string.Format(DisplayFormat, ((decimal) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is string)
            {
                // Strings ignore NumberAdd and ToStringFormat and go straight into DisplayFormat.
                _text.text = string.Format(DisplayFormat, value);
            }
        }

        // When both text components exist, both are written with the same result.
        if (_textMesh != null)
        {
            if (value is int)
            {
                _textMesh.text = string.Format(DisplayFormat, ((int) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is long)
            {
                _textMesh.text = string.Format(DisplayFormat, ((long) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _textMesh.text = string.Format(DisplayFormat, ((float) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is double)
            {
                _textMesh.text = string.Format(DisplayFormat, ((double) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is float)
            {
                _textMesh.text = string.Format(DisplayFormat, ((float) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is decimal)
            {
                _textMesh.text = string.Format(DisplayFormat, ((decimal) value + NumberAdd).ToString(ToStringFormat));
            }

            if (value is string)
            {
                _textMesh.text = string.Format(DisplayFormat, value);
            }
        }
    }

    public override bool Check()
    {
        if (EventName.Length == 0)
        {
            Debug.LogError("Event class Name must be set " + gameObject.name, gameObject);
            return false;
        }

        // Type.GetType with an unqualified name only searches the calling assembly and the core
        // library, so the event class must be in this component's namespace and assembly.
        var type = Type.GetType(GetType().Namespace + "." + EventName);
        if (type == null)
        {
            Debug.LogError(EventName + " Not found", gameObject);
            return false;
        }

        if (UpdateFrom == UpdateFrom.EventProperty)
        {
            if (PropertyName.Length == 0)
            {
                Debug.LogError("Event Property must be set", gameObject);
                return false;
            }

            // Only the first segment is looked up here, and only as a public field; later segments
            // are resolved below.
            _propertyInfo = type.GetField(PropertyName.Split('.')[0]);
            if (_propertyInfo == null)
            {
                Debug.LogError(PropertyName + " property not found in " + EventName, gameObject);
                return false;
            }

            if (!UseSubProperty)
            {
                // Without a sub-path the field itself is displayed, so it must be numeric, as
                // judged by IsNumericType, or a string; with a sub-path no type check is made.
                if (_propertyInfo.FieldType.IsNumericType() == false &&
                    _propertyInfo.FieldType != typeof(string))
                {
                    Debug.LogError(PropertyName + " is not string or numeric type", gameObject);
                    return false;
                }
            }
        }

        if (UpdateFrom == UpdateFrom.ViewProperty)
        {
            if (View == null)
            {
                Debug.LogError("View must be set", gameObject);
                return false;
            }

            if (PropertyName.Length == 0)
            {
                Debug.LogError("View Property must be set", gameObject);
                return false;
            }

            // Looked up on the view's runtime type, with no type check, since Handler unwraps
            // reactive properties when it reads them.
            _propertyInfo = View.GetType().GetField(PropertyName.Split('.')[0]);
            if (_propertyInfo == null)
            {
                Debug.LogError(PropertyName + "ViewModel not found in " + View, gameObject);
                return false;
            }
        }

        if (UpdateFrom == UpdateFrom.PlayerPref)
        {
            if (PlayerPrefKey.Length == 0)
            {
                Debug.LogError("Player Prefs Key must be set", gameObject);
                return false;
            }
        }

        if (UseSubProperty)
        {
            if (UpdateFrom == UpdateFrom.EventProperty || UpdateFrom == UpdateFrom.ViewProperty)
            {
                // Cleared first so that calling Check again does not append a second copy of the
                // chain.
                _subPropertyInfos.Clear();
                for (var i = 0; i < SubPropertyNames.Count; i++)
                {
                    if (UpdateFrom == UpdateFrom.EventProperty)
                    {
                        // Each segment is searched on the type of the member before it: for
                        // "Stats.Hp" the segment "Hp" is looked up on the type of the Stats field.
                        var prevElement = i == 0 ? _propertyInfo : _subPropertyInfos[i - 1];
                        // If several public members share the name, the first one returned is
                        // used.
                        var nextElement = prevElement.GetUnderlyingType().GetMember(SubPropertyNames[i]).FirstOrDefault();
                        if (nextElement != null)
                        {
                            _subPropertyInfos.Add(nextElement);
                        }
                        else
                        {
                            Debug.LogError(
                                SubPropertyNames[i] + " not found in " + prevElement.Name + "(" +
                                prevElement.GetUnderlyingType() + ")", gameObject);
                            // A failure leaves the chain partly filled, and Check reports false.
                            return false;
                        }
                    }

                    if (UpdateFrom == UpdateFrom.ViewProperty)
                    {
                        var prevElement = i == 0 ? _propertyInfo : _subPropertyInfos[i - 1];
                        var nextElement = prevElement.GetUnderlyingType().GetMember(SubPropertyNames[i]).FirstOrDefault();
                        if (nextElement != null)
                        {
                            _subPropertyInfos.Add(nextElement);
                        }
                        else
                        {
                            Debug.LogError(
                                SubPropertyNames[i] + " not found in " + prevElement.Name + "(" +
                                prevElement.GetUnderlyingType() + ")", gameObject);
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }
}
