/*
 * A Serializable Point that also carries an integer array.
 */
using System;

[Serializable]
public class ValuesPoint : Point
{
    public int[] Values;

    public ValuesPoint()
    {
    }
}
