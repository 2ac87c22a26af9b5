/*
 * Describes a shape as points relative to an origin, plus a rotation count. AllPoints builds a new
 * list with Point.Zero first, while both RotatePoints overloads work on Points alone, so their
 * results leave out the origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RelativePointMap
{
    public int Rotate;

    /// <summary>
    /// except Point.Zero
    /// </summary>
    public List<Point> Points = new List<Point>();

    public List<Point> AllPoints 
    {
        get 
        {
            var points = new List<Point>();
            // zero is default is ThisPoint
            points.Add(Point.Zero);
            points.AddRange(Points);
            return points;
        }
    }

    public List<Point> RotatePoints()
    {
        var rotatePoints = new List<Point>();

        foreach (var point in Points)
        {
            // Clones each point, passes the stored Rotate count to Rotate90 on the clone and
            // collects it; the overload below takes the count as an argument instead.
            var cloned = point.Clone(false);
            cloned.Rotate90(Rotate);
            rotatePoints.Add(cloned);
        }
        return rotatePoints;
    }

    public List<Point> RotatePoints(int nRotate)
    {
        var rotatePoints = new List<Point>();

        foreach (var point in Points)
        {
            var cloned = point.Clone(false);
            cloned.Rotate90(nRotate);
            rotatePoints.Add(cloned);
        }
        return rotatePoints;
    }
}
