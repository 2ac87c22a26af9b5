/// <summary>
/// Names four ad formats, numbered zero to three, Banner first.
/// </summary>
public enum AdsType
{
    Banner = 0,
    Interstitial = 1,
    Video = 2,
    Native = 3
}
