/// <summary>
/// Three point move modes: Instant, FromCurrentPosition and Normal, in that order.
/// </summary>
public enum PointMoveType
{
    Instant,
    FromCurrentPosition,
    Normal
}
