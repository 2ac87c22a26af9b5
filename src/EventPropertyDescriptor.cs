/*
 * Serializable key and value pairs, one class per value type. PublishEventButton uses each Key as
 * the name of a public field on the event object it builds and writes Value into that field.
 */
using System;
using UniRx;

[Serializable]
public abstract class EventPropertyDescriptor
{
    public string Key;
}

[Serializable]
public class BooleanPropertyDescriptor : EventPropertyDescriptor
{
    public bool Value;
}

[Serializable]
public class FloatPropertyDescriptor : EventPropertyDescriptor
{
    public float Value;
}

[Serializable]
public class StringPropertyDescriptor : EventPropertyDescriptor
{
    public string Value;
}

[Serializable]
public class IntegerPropertyDescriptor : EventPropertyDescriptor
{
    public int Value;
}
