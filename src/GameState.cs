/// <summary>
/// Lists seven game states, from Prepare at zero to Tutorial.
/// </summary>
public enum GameState
{
    Prepare = 0,
    Playing = 1,
    Pause = 2,
    Calculating = 3,
    GameOver = 4,
    Win = 5,
    Tutorial = 6
}
