/// <summary>
/// Published after a win has been saved.
/// </summary>
public class GameWinResult
{
    public int LevelId;
    public int Stars;
}
