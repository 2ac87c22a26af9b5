/*
 * Provides the view for one calendar day cell, with setters that toggle its parts, and a check-in
 * list kept in PlayerPrefs as JSON. The list holds dates as integers from ToEpoch. CheckIn records
 * a date and saves at once. Load must run before any other call, because Data starts out null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Utilities;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CalendarItemView : FenraroComponent
{
    public IntReactiveProperty Day;
    public BoolReactiveProperty Passed;
    public BoolReactiveProperty Current;
    public BoolReactiveProperty IsUnlocked;
    public Text TxtDay;
    public GameObject Indicate;
    public GameObject Claimed;
    public GameObject Parent;
    public Button SelectBtn;

    public void SetInteracable(bool value)
    {
        TxtDay.color = value ? Color.white : Color.white.Fade(0.5f);
        // Disabling selection and dimming the day number are done together, so a locked day looks
        // and acts inactive.
        SelectBtn.interactable = value;
    }
    public void SetActive(bool value)
    {
        Parent.SetActive(value);
    }
    public void SetIndicate(bool value)
    {
        Indicate.SetActive(value);
    }
    public void SetClaimed(bool value)
    {
        Claimed.SetActive(value);
    }
}

[Serializable]
public class CalendarCheckList
{
    List<int> Data;
    public void Load()
    {
        // If nothing usable was stored, the deserialised list can be null, and the check below
        // replaces it with an empty list.
        Data = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString("CalendarCheckIn"));
        if (Data == null)
        {
            Data = new List<int>();
        }
    }
    public void CheckIn(int epochDate)
    {
        Data.AddDistinct(epochDate);
        Save();
    }

    public bool IsChecked(int epochDate)
    {
        return Data.Contains(epochDate);
    }
    public bool IsMonthChecked(DateTime date)
    {
        var max = DateTime.DaysInMonth(date.Year, date.Month);
        // Checks every day from 1 to DaysInMonth, and the first missing day returns false. For a
        // 30-day month, days 1 to 30 are tested.
        for (int day = 0; day < max; day++)
        {
            if (!Data.Contains(new DateTime(date.Year, date.Month, day + 1).ToEpoch()))
            {
                return false;
            }
        }
        return true;
    }

    void Save()
    {
        PlayerPrefs.SetString("CalendarCheckIn", JsonConvert.SerializeObject(Data));
    }
}
