using System;
using System.Reflection;

/// <summary>
/// Member helpers for the reflection-driven bindings: a member's value type, its value on an
/// object, and whether a type is a number.
/// </summary>
public static class ReflectionsUtils
{
    public static Type GetUnderlyingType(this MemberInfo member)
    {
        switch (member.MemberType)
        {
            case MemberTypes.Field:
                return ((FieldInfo) member).FieldType;
            case MemberTypes.Property:
                return ((PropertyInfo) member).PropertyType;
            case MemberTypes.Method:
                return ((MethodInfo) member).ReturnType;
            case MemberTypes.Event:
                return ((EventInfo) member).EventHandlerType;
            default:
                throw new ArgumentException("Member must be a field, property, method or event: " + member.Name);
        }
    }

    public static object GetValue(this MemberInfo member, object target)
    {
        switch (member.MemberType)
        {
            case MemberTypes.Field:
                return ((FieldInfo) member).GetValue(target);
            case MemberTypes.Property:
                return ((PropertyInfo) member).GetValue(target, null);
            default:
                throw new ArgumentException("Member must be a field or property: " + member.Name);
        }
    }

    /// <summary>
    /// True for the integral and floating point types and decimal, also when nullable; enums and
    /// char are not numbers here.
    /// </summary>
    public static bool IsNumericType(this Type type)
    {
        if (type == null)
        {
            return false;
        }

        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type.IsEnum)
        {
            return false;
        }

        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
        }
    }
}
