/// <summary>
/// A level was won with this many stars; Parameter1 is stored with the player's result.
/// </summary>
public class GameWinEvent
{
    public int Stars;
    public int Parameter1;
}
