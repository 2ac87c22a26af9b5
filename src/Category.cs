using UnityEngine;

/// <summary>
/// A level pack. Condition opens the pack itself; LevelCondition opens the levels inside it.
/// </summary>
public abstract class Category : ScriptableObject
{
    public string Name;
    public UnlockCondion Condition;
    public UnlockCondion LevelCondition;

    public abstract Level this[int index] { get; }

    public abstract int Count { get; }

    public abstract int IndexOf(Level level);
}
