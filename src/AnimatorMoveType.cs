/// <summary>
/// Serializable enum naming three move targets, numbered zero to two.
/// </summary>
[System.Serializable]
public enum AnimatorMoveType
{
    SpecificPosition = 0,
    ParentPosition = 1,
    CurrentPosition = 2
}
