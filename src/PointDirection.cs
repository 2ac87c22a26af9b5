/*
 * Byte bit flags for four sides, combined into named pairs.
 */
using System;

[Flags]
public enum PointDirection : byte
{
    NONE = 0,
    TOP = 1,
    RIGHT = 2,
    BOTTOM = 4,
    LEFT = 8,
    VERTICAL = TOP | BOTTOM,
    HORIZONAL = LEFT | RIGHT,
    TOP_RIGHT = TOP | RIGHT,
    BOTTOM_RIGHT = BOTTOM | RIGHT,
    /// <summary>
    /// 9 is TOP (1) plus LEFT (8).
    /// </summary>
    TOP_LEFT = 9,
    BOTTOM_LEFT = BOTTOM | LEFT
}
