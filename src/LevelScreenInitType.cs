/// <summary>
/// Two level screen start modes: SequentialAppear and IndicateLastLevel.
/// </summary>
public enum LevelScreenInitType
{
    SequentialAppear,
    IndicateLastLevel
}
