using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of level packs, opened by its Condition.
/// </summary>
public class CategoryGroup : ScriptableObject
{
    public string Name;
    public UnlockCondion Condition;
    public List<Category> Categories = new List<Category>();
}
