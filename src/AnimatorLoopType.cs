/// <summary>
/// Serializable enum with two loop modes: OneDirection and PingPong.
/// </summary>
[System.Serializable]
public enum AnimatorLoopType
{
    OneDirection,
    PingPong
}
