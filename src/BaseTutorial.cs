using UnityEngine;

/// <summary>
/// Empty base type for tutorial assets.
/// </summary>
public class BaseTutorial : ScriptableObject
{
}
