/*
 * Defines calendar messages: a selected date, a check-in signal with no data, and a year, month
 * and day shift.
 */
using System;
using UnityEngine;

public class CalendarDateSelectEvent
{
    public DateTime Date;

    public CalendarDateSelectEvent(DateTime date)
    {
        Date = date;
    }
}
public class CalendarDateCheckInEvent
{
}

public class CalendarDateChange
{
    public int AddYear;
    public int AddMonth;
    public int AddDay;
}
