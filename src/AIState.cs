/// <summary>
/// States of the sample AI that TestConditional picks from.
/// </summary>
public enum AIState
{
    Idle,
    Play
}
