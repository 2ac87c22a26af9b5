/// <summary>
/// Lists four ad requests: Show, Hide, Load and Destroy.
/// </summary>
public enum AdsRequestEnum
{
    Show = 0,
    Hide = 1,
    Load = 2,
    Destroy = 3
}
