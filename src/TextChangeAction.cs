/// <summary>
/// Five text change actions, from Set first to Stop last.
/// </summary>
public enum TextChangeAction
{
    Set,
    Add,
    TweenTo,
    DoTweenTo,
    Stop
}
