/*
 * Holds a grid size and a list of valued points, and converts the points into a relative point
 * map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ValuePointMap
{
    public int Col = 8;
    public int Row = 8;
    public List<PointWithValue> Points = new List<PointWithValue>();

    public RelativePointMap ToRelativePointMap()
    {
        var m = new RelativePointMap();
        List<Point> points = new List<Point>();
        // Each point after the first is stored as its offset from Points[0], which is itself left
        // out. With fewer than two points the result is empty.
        for (int i = 1; i < Points.Count; i++)
        {
            points.Add((Point)Points[i] - (Point)Points[0]);
        }
        m.Points = points;
        return m;
    }
}
