/// <summary>
/// Empty StartLevelEvent subclass that adds no members.
/// </summary>
public class OneLineStartLevel : StartLevelEvent
{
}
