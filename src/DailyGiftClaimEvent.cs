/// <summary>
/// The player claimed today's gift.
/// </summary>
public class DailyGiftClaimEvent
{
}
