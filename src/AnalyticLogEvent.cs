/*
 * Carries one analytics event name with at most one typed parameter. Each constructor stores the
 * value in the field that matches its type and records that type in ValueType, so a consumer can
 * tell which value field is meaningful.
 */
using System;
public class AnalyticLogEvent
{
    public string Name;
    public string ParameterName;
    public string StringValue;
    public int IntValue;
    public float FloatValue;
    public bool BoolValue;
    public Type ValueType;

    public AnalyticLogEvent(string name, string parameterName, string value)
    {
        Name = name;
        ParameterName = parameterName;
        // A null string makes GetType throw here, so this constructor needs a non-null value.
        ValueType = value.GetType();
        StringValue = value;
    }
    public AnalyticLogEvent(string name, string parameterName, int value)
    {
        Name = name;
        ParameterName = parameterName;
        ValueType = value.GetType();
        IntValue = value;
    }
    public AnalyticLogEvent(string name, string parameterName, float value)
    {
        Name = name;
        ParameterName = parameterName;
        ValueType = value.GetType();
        FloatValue = value;
    }
    public AnalyticLogEvent(string name, string parameterName, bool value)
    {
        Name = name;
        ParameterName = parameterName;
        ValueType = value.GetType();
        BoolValue = value;
    }
    /// <summary>
    /// Name-only event: ParameterName and ValueType stay null, which tells it apart from events
    /// with a parameter.
    /// </summary>
    public AnalyticLogEvent(string name)
    {
        Name = name;
    }
}
