/// <summary>
/// A screen that relies entirely on the shared BaseSubScreen load and unload.
/// </summary>
public class PlayScreen: BaseSubScreen
{
}
