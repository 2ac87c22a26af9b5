/// <summary>
/// Asks the game root to start a level; LevelId is the level's index in its category.
/// </summary>
public class StartLevelEvent
{
    public int LevelId;
    public Level Level;
}
