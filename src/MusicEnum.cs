/// <summary>
/// Names three music tracks: Background, Boss and Rush, numbered zero to two.
/// </summary>
public enum MusicEnum
{
    Background = 0,
    Boss = 1,
    Rush = 2
}
