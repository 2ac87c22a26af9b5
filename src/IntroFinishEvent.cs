/// <summary>
/// The intro has ended (or there was none): the main scene may show its start screen.
/// </summary>
public class IntroFinishEvent
{
}
