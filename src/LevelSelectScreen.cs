/// <summary>
/// A screen that adds nothing to the shared BaseSubScreen load and unload.
/// </summary>
public class LevelSelectScreen : BaseSubScreen
{
}
