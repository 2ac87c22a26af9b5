using System.Collections.Generic;
using UnityEngine;

public static class MyListExtensions
{
    /// <summary>
    /// Logs the items on one line after the title, e.g. "Solve: 0,1,2,0".
    /// </summary>
    public static void PrintList<T>(this List<T> list, string title)
    {
        Debug.Log(title + string.Join(",", list));
    }
}
