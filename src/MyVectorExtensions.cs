/*
 * Extension helpers for Unity vectors that turn a direction into a Z rotation, average a set of
 * points and flatten points onto the XY plane.
 */
using Newtonsoft.Json.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MyVectorExtensions
{
    public static Vector3 Angle(this Vector2 vec1)
    {
        // The vector is negated first, so (1,0) gives atan2(0,-1) = 180 degrees, returned as
        // (0,0,180).
        Vector2 from = -vec1;
        float _Angle2 = Mathf.Atan2(from.y, from.x);
        _Angle2 *= 180.0f / Mathf.PI;
        return new Vector3(0, 0, _Angle2);
    }
    public static Vector3 Angle(this Vector3 vector)
    {
        Vector3 from = -vector;
        float _Angle2 = Mathf.Atan2(from.y, from.x);
        _Angle2 *= 180.0f / Mathf.PI;
        return new Vector3(0, 0, _Angle2);
    }
    public static Vector3 CenterOfVectors(this List<Vector3> vectors)
    {
        Vector3 sum = Vector3.zero;

        // Null or empty input returns Vector3.zero instead of dividing by a zero count.
        if ((vectors == null) || (vectors.Count == 0))
        {
            return sum;
        }

        foreach (Vector3 vec in vectors)
        {
            sum += vec;
        }
        return sum / vectors.Count;
    }
    public static Vector3 CenterOfVectors2(List<Vector3> vectors)
    {
        // X and Y are averaged separately over their distinct values, so x values 1, 1, 4 average
        // to 2.5, not 2; Z is discarded.
        var ListOfX = new List<float>();
        ListOfX.AddRangeDistinct(vectors.Select(x => x.x).ToList());
        var ListOfY = new List<float>();
        ListOfY.AddRangeDistinct(vectors.Select(y => y.y).ToList());
        return new Vector2(ListOfX.Sum()/ListOfX.Count, ListOfY.Sum()/ListOfY.Count);
    }
    public static Vector3 RemoveZ(this Vector3 vector)
    {
        // The two-argument constructor sets Z to 0.
        return new Vector3(vector.x, vector.y);
    }
}
