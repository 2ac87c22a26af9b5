/// <summary>
/// A screen with no behaviour beyond the shared BaseSubScreen transitions.
/// </summary>
public class MenuScreen: BaseSubScreen
{
}
