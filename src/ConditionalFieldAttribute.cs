/*
 * Marks a field with the name of another field to check and the values to compare it with; it only
 * stores them.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class ConditionalFieldAttribute : PropertyAttribute
{
    public string PropertyToCheck;

    public object[] CompareValues;

    /// <summary>
    /// A single null argument is taken as the array itself, which leaves CompareValues null.
    /// </summary>
    public ConditionalFieldAttribute(string propertyToCheck, params object[] compareValue)
    {
        PropertyToCheck = propertyToCheck;
        CompareValues = compareValue;
    }
}
