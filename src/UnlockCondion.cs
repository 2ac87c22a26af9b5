/// <summary>
/// When a group, category or level opens: always, once everything before it is finished, or once
/// the last level of the previous one is finished.
/// </summary>
public enum UnlockCondion
{
    Always,
    PreviousFinished,
    FinishLastLevel
}
