/// <summary>
/// Lists comparison, truth, null and match conditions, numbered zero through nine.
/// </summary>
public enum MyEnumCondition
{
    Greater = 0,
    GreaterOrEqual = 1,
    Equal = 2,
    LessOrEqual = 3,
    Less = 4,
    True = 5,
    False = 6,
    NotNull = 7,
    Null = 8,
    Match = 9,
}
