/// <summary>
/// Lists eight ad callback events, numbered from zero to seven.
/// </summary>
public enum AdsCallBackEnum
{
    FailedToload = 0,
    Loaded = 1,
    Opening = 2,
    Stated = 3,
    Closed = 4,
    Skipped = 5,
    AdLeavingApplication = 6,
    AdRewarded = 7
}
