/// <summary>
/// Five pool despawn modes, numbered zero to four, Time first.
/// </summary>
public enum PoolDespawnType
{
    Time = 0,
    AnimOut = 1,
    Destroy = 2,
    None = 3,
    Custom = 4,
}
