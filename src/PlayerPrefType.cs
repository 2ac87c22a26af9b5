/// <summary>
/// Names three value kinds, Int, Float and String, numbered zero to two.
/// </summary>
public enum PlayerPrefType
{
    Int = 0,
    Float = 1,
    String = 2
}
