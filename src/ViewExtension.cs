/*
 * Extension methods that report whether a Transform or GameObject has a component of the given
 * FenraroView type. A null receiver returns false instead of throwing.
 */
using UnityEngine;

public static class ViewExtension
{
    public static bool IsView<TView>(this Transform go) where TView : FenraroView
    {
        if (go == null)
        {
            return false;
        }

        var view = go.GetComponent<TView>();
        return view != null;
    }

    public static bool IsView<TView>(this GameObject go) where TView : FenraroView
    {
        if (go == null)
        {
            return false;
        }

        var view = go.GetComponent<TView>();
        return view != null;
    }
}
