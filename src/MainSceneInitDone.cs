/// <summary>
/// The start screen of the main scene has finished loading.
/// </summary>
public class MainSceneInitDone
{
}
