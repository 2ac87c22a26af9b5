/*
 * A Serializable Point carrying one extra integer, built by ToPointWithValue.
 */
using System;

[Serializable]
public class PointWithValue : Point
{
    public int Value;

    public PointWithValue()
    {
    }

    public PointWithValue(int col, int row, int value)
    {
        Col = col;
        Row = row;
        Value = value;
    }
}
