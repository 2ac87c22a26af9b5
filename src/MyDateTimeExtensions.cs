using System;

public static class MyDateTimeExtensions
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

    /// <summary>
    /// Whole days since 1970-01-01; the time of day is ignored, so every moment of a day gives the
    /// same number.
    /// </summary>
    public static int ToEpoch(this DateTime date)
    {
        return (int) Math.Floor((date.Date - Epoch).TotalDays);
    }
}
