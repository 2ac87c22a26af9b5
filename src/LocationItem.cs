/*
 * Serializable pair that links a string key to a scene Transform.
 */
using UnityEngine;
using System;

[Serializable]
public class LocationItem
{
    public string Key;
    public Transform Transform;
}
