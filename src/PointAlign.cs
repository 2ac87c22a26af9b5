/// <summary>
/// Two point alignment choices: Center, which comes first, and BottomLeft.
/// </summary>
public enum PointAlign
{
    Center,
    BottomLeft
}
