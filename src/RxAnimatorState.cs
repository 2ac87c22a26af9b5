/// <summary>
/// Four animator states in order: Reset, MovingIn, Idle, MovingOut.
/// </summary>
public enum RxAnimatorState
{
    Reset,
    MovingIn,
    Idle,
    MovingOut
}
