/*
 * Shows the calendar root's current date as text in DateFormat and refreshes it whenever that date
 * changes.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CalendarDateView : MonoBehaviour
{
    public CalendarRootView CalendarRoot;
    private Text _text;
    private TextMeshProUGUI _textMesh;

    public string DateFormat = "MM/dd/yyyy";
    // Start is called before the first frame update
    void Start()
    {
        _text = GetComponent<Text>();
        _textMesh = GetComponent<TextMeshProUGUI>();
        // A UniRx reactive property emits its current value on subscription, so the text is filled
        // at start as well as on each change.
        CalendarRoot.p_CurrentDate.Subscribe(_ =>
        {
            UpdateView();
        });
    }

    public void UpdateView()
    {
        if (_textMesh != null)
        {
            _textMesh.text = CalendarRoot.GetDateString(DateFormat);
        }
        // Both text component kinds are supported, and any that are missing are skipped.
        if (_text != null)
        {
            _text.text = CalendarRoot.GetDateString(DateFormat);
        }
    }
}
