/*
 * Concrete serializable Level with no members of its own, which SampleCategory lists.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class SampleLevel : Level
{
}
