/*
 * Grid geometry helpers for Point, whose Col grows to the right and Row grows upward, so Row +1
 * maps to TOP. They convert between cells, local positions, flat indices and directions. They also
 * classify how a path passes through a cell from its previous and next neighbours, and rotate
 * cells, indices and four-bit masks in quarter turns. Flat indices are row-major unless
 * ToIndexIn2D is given both sizes, and a column count of -1 means Point.TotalCols.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public static class PointExtension
{
    public static void DrawLine(this RectTransform thisRectTransform, Point point1, Point point2)
    {
        DrawLine(thisRectTransform, point1.GetPos(), point2.GetPos());
    }

    public static void DrawLine(this RectTransform thisRectTransform, Vector3 pos1, Vector3 pos2)
    {
        // Centres the rect between the two points, so it needs a centred pivot; (0,0) to (200,0)
        // gives position (100,0) and width 200. DrawUILine instead anchors at the first point.
        thisRectTransform.localPosition = new Vector3((pos1.x + pos2.x) / 2f, (pos1.y + pos2.y) / 2);
        var direction = pos1 - pos2;
        thisRectTransform.localEulerAngles = direction.Angle();
        thisRectTransform.sizeDelta = new Vector2(direction.magnitude, thisRectTransform.sizeDelta.y);
    }

    public static PointDirectionMove GetDirectionMove(this Point thisPoint, Point previousPoint, Point nextPoint, float curveAnchorRate = -0.05f)
    {
        if ((previousPoint == null) && (nextPoint == null))
        {
            Debug.LogError("Invalid input");
            return new PointDirectionMove(thisPoint, PointDirection.NONE, false, -0.05f);
        }

        // from and to are the offsets toward the previous and next cells, so both must be
        // orthogonal neighbours for a case below to match.
        var from = (previousPoint == null) ? PointDirection.NONE : (previousPoint - thisPoint).ToPointDirection();
        var to = (nextPoint == null) ? PointDirection.NONE : (nextPoint - thisPoint).ToPointDirection();

        // At a path end only one neighbour is known. A start uses the next direction with the
        // boolean false, and an end uses the previous direction with true.
        if (from == PointDirection.NONE)
        {
            return new PointDirectionMove(thisPoint, to, false, curveAnchorRate);
        }
        else if (to == PointDirection.NONE)
        {
            return new PointDirectionMove(thisPoint, from, true, curveAnchorRate);
        }

        // Corners map to the diagonal between both neighbours, and the boolean is true when the
        // path enters from the horizontal side. Example: this (2,2), previous (2,3) and next (3,2)
        // give TOP then RIGHT, so TOP_RIGHT with false.
        if ((from == PointDirection.TOP) && (to == PointDirection.RIGHT))
        {
            return new PointDirectionMove(thisPoint, PointDirection.TOP_RIGHT, false, curveAnchorRate);
        }
        else if ((from == PointDirection.RIGHT) && (to == PointDirection.TOP))
        {
            return new PointDirectionMove(thisPoint, PointDirection.TOP_RIGHT, true, curveAnchorRate);
        }

        else if ((from == PointDirection.BOTTOM) && (to == PointDirection.RIGHT))
        {
            return new PointDirectionMove(thisPoint, PointDirection.BOTTOM_RIGHT, false, curveAnchorRate);
        }
        else if ((from == PointDirection.RIGHT) && (to == PointDirection.BOTTOM))
        {
            return new PointDirectionMove(thisPoint, PointDirection.BOTTOM_RIGHT, true, curveAnchorRate);
        }

        else if ((from == PointDirection.TOP) && (to == PointDirection.LEFT))
        {
            return new PointDirectionMove(thisPoint, PointDirection.TOP_LEFT, false, curveAnchorRate);
        }
        else if ((from == PointDirection.LEFT) && (to == PointDirection.TOP))
        {
            return new PointDirectionMove(thisPoint, PointDirection.TOP_LEFT, true, curveAnchorRate);
        }

        else if ((from == PointDirection.BOTTOM) && (to == PointDirection.LEFT))
        {
            return new PointDirectionMove(thisPoint, PointDirection.BOTTOM_LEFT, false, curveAnchorRate);
        }
        else if ((from == PointDirection.LEFT) && (to == PointDirection.BOTTOM))
        {
            return new PointDirectionMove(thisPoint, PointDirection.BOTTOM_LEFT, true, curveAnchorRate);
        }

        else if ((from == PointDirection.LEFT) && (to == PointDirection.RIGHT))
        {
            // Straight runs give false when moving toward +Col or +Row, as here from the left
            // neighbour to the right one, and true the other way.
            return new PointDirectionMove(thisPoint, PointDirection.HORIZONAL, false, curveAnchorRate);
        }
        else if ((from == PointDirection.RIGHT) && (to == PointDirection.LEFT))
        {
            return new PointDirectionMove(thisPoint, PointDirection.HORIZONAL, true, curveAnchorRate);
        }

        else if ((from == PointDirection.TOP) && (to == PointDirection.BOTTOM))
        {
            return new PointDirectionMove(thisPoint, PointDirection.VERTICAL, true, curveAnchorRate);
        }
        else if ((from == PointDirection.BOTTOM) && (to == PointDirection.TOP))
        {
            return new PointDirectionMove(thisPoint, PointDirection.VERTICAL, false, curveAnchorRate);
        }

        // Reached for a U-turn (the same neighbour twice), diagonal neighbours or non-adjacent
        // cells. This fallback uses a fixed -0.05 rate, not curveAnchorRate.
        Debug.LogError("Invalid input");
        return new PointDirectionMove(thisPoint, PointDirection.NONE, false, -0.05f);
    }

    public static PointDirection ToPointDirection(this Point thisPoint)
    {
        // Accepts only offsets of -1, 0 or 1 on each axis. (0,0) is NONE without a log, while a
        // longer offset such as (2,0) logs and also returns NONE, so the result alone cannot tell
        // the two apart.
        if ((thisPoint.Col == 0) && (thisPoint.Row == 1))
        {
            return PointDirection.TOP;
        }
        else if ((thisPoint.Col == 0) && (thisPoint.Row == -1))
        {
            return PointDirection.BOTTOM;
        }
        else if ((thisPoint.Col == 1) && (thisPoint.Row == 0))
        {
            return PointDirection.RIGHT;
        }
        else if ((thisPoint.Col == -1) && (thisPoint.Row == 0))
        {
            return PointDirection.LEFT;
        }
        else if ((thisPoint.Col == 1) && (thisPoint.Row == 1))
        {
            return PointDirection.TOP_RIGHT;
        }
        else if ((thisPoint.Col == -1) && (thisPoint.Row == 1))
        {
            return PointDirection.TOP_LEFT;
        }
        else if ((thisPoint.Col == 1) && (thisPoint.Row == -1))
        {
            return PointDirection.BOTTOM_RIGHT;
        }
        else if ((thisPoint.Col == -1) & (thisPoint.Row == -1))
        {
            return PointDirection.BOTTOM_LEFT;
        }
        else if ((thisPoint.Col == 0) && (thisPoint.Row == 0))
        {
            return PointDirection.NONE;
        }

        Debug.LogError("Undefined Direction");
        return PointDirection.NONE;
    }

    public static Point PointInDirection(this Point point, PointDirection direction)
    {
        // Only the four orthogonal directions move the point; diagonals, NONE and any other value
        // log and return null.
        if (direction == PointDirection.TOP)
        {
            return point.Clone(0, 1);
        }
        else if (direction == PointDirection.BOTTOM)
        {
            return point.Clone(0, -1);
        }
        else if (direction == PointDirection.LEFT)
        {
            return point.Clone(-1, 0);
        }
        else if (direction == PointDirection.RIGHT)
        {
            return point.Clone(+1, 0);
        }
        Debug.LogError("direction it not valid");
        return null;
    }

    public static PointMove ToPointMove(this Point point, PointMoveType moveType, Point from = null, float delay = 0f)
    {
        return new PointMove { To = point, MoveType = moveType, From = from, Delay = delay };
    }

    public static PointWithValue ToPointWithValue(this Point point, int value)
    {
        return new PointWithValue { Col = point.Col, Row = point.Row, Value = value };
    }

    public static ValuesPoint ToValuesPoint(this Point point, int[] values)
    {
        return new ValuesPoint { Col = point.Col, Row = point.Row, Values = values };
    }

    public static List<PointWithValue> ToPointWithValue(this List<Point> points, List<int> values)
    {
        List<PointWithValue> rs = new List<PointWithValue>();
        for (int i = 0; i < points.Count; i++)
        {
            // Pairs by index, so values must be at least as long as points or the indexer throws;
            // extra values are ignored.
            rs.Add(points[i].ToPointWithValue(values[i]));
        }
        return rs;
    }

    public static bool ContainsPoint(this List<Point> points, Point other)
    {
        foreach (var p in points)
        {
            // Compares with Point's == operator rather than Equals.
            if (p == other)
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsEven(this Point point)
    {
        // A null point counts as even. Otherwise this is checkerboard parity: (0,0) and (1,1) are
        // even, (1,0) is not.
        if (point == null)
        {
            return true;
        }
        if (point.Row % 2 == 0)
        {
            return point.Col % 2 == 0;
        }
        else
        {
            return point.Col % 2 == 1;
        }
    }

    /// <summary>
    /// Inverse of a grid centred on the origin. The base is the centre of cell (0,0), so rounding
    /// gives the cell whose square holds the position. For example, with 4 cols of width 100 the
    /// base x is -150.
    /// </summary>
    public static Point GetPoint(Vector2 position)
    {
        Vector2 basePosition = new Vector2();
        basePosition.x = (-Point.TotalCols / 2f) * Point.PointSize.x + Point.PointSize.x / 2f;
        basePosition.y = (-Point.TotalRows / 2f) * Point.PointSize.y + Point.PointSize.y / 2f;
        // Mathf.RoundToInt sends exact halves to the even integer. With the example above, x =
        // -100 gives 0.5 and column 0, while x = 0 gives 1.5 and column 2.
        return new Point { Col = Mathf.RoundToInt((position.x - basePosition.x) / Point.PointSize.x), Row = Mathf.RoundToInt((position.y - basePosition.y) / Point.PointSize.y) };
    }

    public static float GetDuration(this Point point, Vector2 pos, float timePerStep)
    {
        // Distance in cell widths times timePerStep; a zero cell width yields 0 instead of
        // dividing. Example: 250 units at width 100 and 0.1 per step gives 0.25.
        if (Mathf.Abs(Point.PointSize.x) > 0f)
        {
            return Vector2.Distance(pos, point.GetPos()) / Point.PointSize.x * timePerStep;
        }
        else
        {
            return 0f;
        }
    }

    public static bool GetBit(this byte byt, int index)
    {
        // Index 0 is the lowest bit; an index of 8 or more shifts the bit out of the byte, so the
        // result is false.
        byte mask = (byte)(1 << index);
        byte result = (byte)(byt & mask);
        return result != 0x00;
    }

    public static Point ToPoint(this int index, int nCols = -1)
    {
        if (nCols == -1)
        {
            // index / cols is already integer division, so CeilToInt leaves it unchanged; index 7
            // with 3 cols gives col 1, row 2.
            return new Point(index % Point.TotalCols, Mathf.CeilToInt(index / Point.TotalCols));
        }
        else
        {
            return new Point(index % nCols, Mathf.CeilToInt(index / nCols));
        }
    }

    public static int ToIndex(this Point point, int nCols = -1)
    {
        if (nCols == -1)
        {
            // Inverse of ToPoint: (1,2) with 3 cols gives 7.
            return point.Row * Point.TotalCols + point.Col;
        }
        else
        {
            return point.Row * nCols + point.Col;
        }
    }

    public static int ToIndex(int col, int row, int nCols = -1)
    {
        if (nCols == -1)
        {
            return row * Point.TotalCols + col;
        }
        else
        {
            return row * nCols + col;
        }
    }

    /// <summary>
    /// With both sizes given this is column-major, Col*nRows+Row, the opposite order to ToIndex.
    /// Without them it falls back to row-major.
    /// </summary>
    public static int ToIndexIn2D(this Point point, int nCols = -1, int nRows = -1)
    {
        if ((nCols == -1) || (nRows == -1))
        {
            return point.Row * Point.TotalCols + point.Col;
        }
        else
        {
            // Example: Col 1, Row 2 with nRows 4 gives 6.
            return point.Col * nRows + point.Row;
        }
    }

    public static int RotateBitmask(int originBitmask, int RotateAngle)
    {
        // Keeps only the low four bits, dropping higher ones, and rotates them right by one
        // position per step, so angle 1 maps 1 to 8 and 8 to 4. Angles other than 1 to 3 return
        // the input unchanged. Values outside 0 to 255 make Convert.ToByte throw.
        if (RotateAngle == 1)
        {
            return (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(1)) << 0) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(2)) << 1) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(3)) << 2) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(0)) << 3);
        }
        else if (RotateAngle == 2)
        {
            return (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(2)) << 0) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(3)) << 1) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(0)) << 2) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(1)) << 3);
        }
        else if (RotateAngle == 3)
        {
            return (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(3)) << 0) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(0)) << 1) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(1)) << 2) | (Convert.ToInt32(Convert.ToByte(originBitmask).GetBit(2)) << 3);
        }
        return originBitmask;
    }

    public static int RotateIndex(int originIndex, int RotateAngle, int nUnit)
    {
        // Treats the index as a cell in an nUnit-wide square and applies the same quarter-turn
        // mapping as RotatePoint. With nUnit 3, index 1 is (1,0), which turns to (0,1) under angle
        // 1 and comes back as 3.
        var originPoint = originIndex.ToPoint(nUnit);
        if (RotateAngle == 1)
        {
            return (new Point(originPoint.Row, nUnit - 1 - originPoint.Col)).ToIndex(nUnit);
        }
        else if (RotateAngle == 2)
        {
            return (new Point(nUnit - 1 - originPoint.Col, nUnit - 1 - originPoint.Row)).ToIndex(nUnit);
        }
        else if (RotateAngle == 3)
        {
            return (new Point(nUnit - 1 - originPoint.Row, originPoint.Col)).ToIndex(nUnit);
        }
        return originPoint.ToIndex(nUnit);
    }

    public static Point RotatePoint(Point originPoint, int RotateAngle, int nUnit)
    {
        if (RotateAngle == 1)
        {
            // Angle 1 maps (c,r) to (r, nUnit-1-c), angle 2 mirrors both axes, and angle 3 maps to
            // (nUnit-1-r, c). Any other angle returns the same instance, not a copy.
            return new Point(originPoint.Row, nUnit - 1 - originPoint.Col);
        }
        else if (RotateAngle == 2)
        {
            return new Point(nUnit - 1 - originPoint.Col, nUnit - 1 - originPoint.Row);
        }
        else if (RotateAngle == 3)
        {
            return new Point(nUnit - 1 - originPoint.Row, originPoint.Col);
        }
        return originPoint;
    }

    public static void Rotate90(this Point point, int nRotate)
    {
        // Mutates the point in place, turning it about the origin from (c,r) to (r,-c) each step,
        // so TOP (0,1) becomes RIGHT (1,0). This matches RotatePoint angle 1 without the nUnit-1
        // offset. A negative nRotate leaves the point unchanged.
        for (int i = 0; i < (nRotate % 4); i++)
        {
            var newRow = -point.Col;
            var newCol = point.Row;

            point.Col = newCol;
            point.Row = newRow;
        }
    }
}
