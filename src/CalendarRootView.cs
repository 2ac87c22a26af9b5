using System;
using System.Collections.Generic;
using System.Globalization;
using UniRx;
using UnityEngine;

/// <summary>
/// The daily challenge calendar. p_CurrentDate is the selected day (today at first); the month of
/// that day is laid out on Items, 6 weeks of 7 days starting on Sunday. Days after today are locked,
/// checked-in days are marked, and each day's level comes from the daily pack (the same date
/// always gives the same level).
/// </summary>
public class CalendarRootView : FenraroView
{
    public const int DaysPerWeek = 7;
    public const int Weeks = 6;

    public ReactiveProperty<DateTime> p_CurrentDate = new ReactiveProperty<DateTime>(DateTime.Today);
    public CalendarCheckList CheckList = new CalendarCheckList();

    /// <summary>
    /// 42 cells, row by row from the top left; the first column is Sunday.
    /// </summary>
    public List<CalendarItemView> Items = new List<CalendarItemView>();

    /// <summary>
    /// The daily pack the day's level is taken from.
    /// </summary>
    public OneLineCategory DailyCategory;

    protected override void Register()
    {
        base.Register();
        CheckList.Load();
        p_CurrentDate.Value = DateTime.Today;

        for (var i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            if (item != null && item.SelectBtn != null)
            {
                item.SelectBtn.onClick.AddListener(() => SelectItem(item));
            }
        }

        OnEvent<CalendarDateChange>().Subscribe(data =>
        {
            p_CurrentDate.Value = p_CurrentDate.Value.AddYears(data.AddYear).AddMonths(data.AddMonth).AddDays(data.AddDay);
        });

        OnEvent<CalendarDateSelectEvent>().Subscribe(data =>
        {
            p_CurrentDate.Value = data.Date.Date;
        });

        OnEvent<CalendarDateCheckInEvent>().Subscribe(_ =>
        {
            CheckList.CheckIn(p_CurrentDate.Value.ToEpoch());
            // Re-notified so that the view and the month's trophy follow the check-in at once.
            p_CurrentDate.SetValueAndForceNotify(p_CurrentDate.Value);
        });

        p_CurrentDate.Subscribe(_ => UpdateView());
    }

    public string GetDateString(string format)
    {
        return p_CurrentDate.Value.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The first day shown in the grid: the Sunday on or before the 1st of the month.
    /// </summary>
    public DateTime FirstCellDate(DateTime date)
    {
        var first = new DateTime(date.Year, date.Month, 1);
        return first.AddDays(-(int) first.DayOfWeek);
    }

    /// <summary>
    /// The date of the grid cell at this index for the month of p_CurrentDate.
    /// </summary>
    public DateTime DateOfCell(int index)
    {
        return FirstCellDate(p_CurrentDate.Value).AddDays(index);
    }

    public bool IsLocked(DateTime date)
    {
        return date.Date > DateTime.Today;
    }

    /// <summary>
    /// Lays out the month of p_CurrentDate: days of other months are hidden, days after today can
    /// not be selected, checked-in days are claimed and the selected day is indicated.
    /// </summary>
    public void UpdateView()
    {
        var current = p_CurrentDate.Value.Date;
        for (var i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            if (item == null)
            {
                continue;
            }

            var date = DateOfCell(i);
            var inMonth = date.Month == current.Month && date.Year == current.Year;

            item.Day.Value = date.Day;
            item.IsUnlocked.Value = inMonth && !IsLocked(date);
            item.Passed.Value = inMonth && CheckList.IsChecked(date.ToEpoch());
            item.Current.Value = inMonth && date == current;

            if (item.TxtDay != null)
            {
                item.TxtDay.text = date.Day.ToString();
            }

            item.SetActive(inMonth);
            item.SetInteracable(item.IsUnlocked.Value);
            item.SetIndicate(item.Current.Value);
            item.SetClaimed(item.Passed.Value);
        }
    }

    private void SelectItem(CalendarItemView item)
    {
        var index = Items.IndexOf(item);
        if (index < 0)
        {
            return;
        }

        var date = DateOfCell(index);
        if (IsLocked(date))
        {
            return;
        }

        Publish(new CalendarDateSelectEvent(date));
    }

    /// <summary>
    /// Index in the daily pack of the level of this date: its epoch day modulo the pack size.
    /// </summary>
    public int GetLevelIndex(DateTime date)
    {
        if (DailyCategory == null || DailyCategory.Count == 0)
        {
            return -1;
        }

        var count = DailyCategory.Count;
        return ((date.ToEpoch() % count) + count) % count;
    }

    /// <summary>
    /// The play button: starts the level of the selected day as a daily challenge. A day after today
    /// does not start.
    /// </summary>
    public void PlaySelectedDate()
    {
        var date = p_CurrentDate.Value;
        if (IsLocked(date))
        {
            Debug.Log("Calendar: " + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " is not open yet");
            return;
        }

        var index = GetLevelIndex(date);
        if (index < 0)
        {
            Debug.LogError("Calendar: no daily pack");
            return;
        }

        Publish(new OneLineStartLevel
        {
            LevelId = index,
            Level = DailyCategory[index]
        });
    }
}
