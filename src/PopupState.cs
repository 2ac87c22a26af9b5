/// <summary>
/// Four popup states in order: Reset, MovingIn, Showing, MovingOut.
/// </summary>
public enum PopupState
{
    Reset = 0,
    MovingIn = 1,
    Showing = 2,
    MovingOut = 3
}
