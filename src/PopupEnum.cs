/// <summary>
/// Lists popups by number, None at zero through Calendar at ten.
/// </summary>
public enum PopupEnum
{
    None = 0,
    Pause = 1,
    GameOver = 2,
    Win = 3,
    Unlock = 4,
    DailyGift = 5,
    Continue = 6,
    RateUs = 7,
    Tutorial = 8,
    Settings = 9,
    Calendar = 10
}
