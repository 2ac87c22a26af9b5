/*
 * Maps a 0–1 fraction of arc length to a point on a polyline. Init measures the segments and
 * records in Ratios the fraction of total length reached at each vertex, and it can resample the
 * path at evenly spaced fractions. GetPos finds the segment that holds a fraction and interpolates
 * along it. Split fills Points2 with precomputed samples, so GetPos2 can return one by index
 * without searching or interpolating. Init must run before any lookup, and Split must run before
 * GetPos2.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReparamaterizedPath
{
    public List<Vector3> Points;
    public List<float> Ratios;
    public float Length;

    private bool _split;
    public List<Vector3> Points2;

    public float SplitInterval = 1;

    public void Init(List<Vector3> points, int segmentCount = 0)
    {
        _split = false;
        Length = 0;
        Points = points;
        // Ratios gets one entry per point, starting at 0 and ending at 1.
        Ratios = new List<float>();

        var distances = new List<float>();
        for (int i = 0; i < Points.Count - 1; i++)
        {
            var dist = Vector3.Distance(Points[i], Points[i + 1]);
            Length += dist;
            distances.Add(dist);
        }

        var d = 0f;
        Ratios.Add(0);
        for (int i = 0; i < Points.Count - 1; i++)
        {
            d += distances[i];
            // For the points (0,0,0), (3,0,0) and (3,4,0), the distances are 3 and 4, Length is 7,
            // and Ratios is 0, 3/7, 1.
            var ratio = d / Length;
            Ratios.Add(ratio);
        }

        //Generate
        if (segmentCount > 0)
        {
            var pos2 = new List<Vector3>();
            var ratio2 = new List<float>();
            for (int i = 0; i < segmentCount; i++)
            {
                // GetPos still reads the original Points and Ratios here, because they are
                // replaced only after the loop. With segmentCount 4, samples fall at 0, 0.25, 0.5
                // and 0.75, and the end point at 1 follows, giving 5 points.
                var ratio = i * 1f / segmentCount;
                var pos = GetPos(ratio);
                pos2.Add(pos);
                ratio2.Add(ratio);
            }
            pos2.Add(GetPos(1));
            ratio2.Add(1);

            Points = pos2;
            Ratios = ratio2;
        }
    }

    public void Split(float splitInterval)
    {
        Points2 = new List<Vector3>();
        SplitInterval = splitInterval;
        // The sample count is rounded up and ratio 1 is never sampled. An interval of 0.3 gives 4
        // samples, at 0, 0.25, 0.5 and 0.75.
        var count = Mathf.CeilToInt(1f / splitInterval);
        for (int i = 0; i < count; i++)
        {
            var ratio = i * 1f / count;
            var pos = GetPos(ratio);
            Points2.Add(pos);
        }
        _split = true;
    }

    public Vector3 GetPos2(float ratio)
    {
        if (!_split)
        {
            Debug.LogError("Need to run Split() first");
        }

        // The endpoints come from Points, not Points2.
        if (ratio <= 0)
            return Points[0];
        if (ratio >= 1)
            return Points[Points.Count - 1];

        // Takes the sample at or below the ratio. With 4 samples, 0.6 maps to index 2, the sample
        // at 0.5.
        var index = Mathf.Clamp(Mathf.FloorToInt(ratio * Points2.Count), 0, Points2.Count - 1);

        return Points2[index];
    }

    public Vector3 GetPos(float ratio)
    {
        if (ratio <= 0)
            return Points[0];
        if (ratio >= 1)
            return Points[Points.Count - 1];
        // Ratios[0] is 0 and the ratio here is above 0, so any match has i of at least 1 and i - 1
        // is a valid index.
        for (int i = 0; i < Ratios.Count; i++)
        {
            if (ratio < Ratios[i])
            {
                var range = Ratios[i] - Ratios[i - 1];
                // t is the position within the segment from i-1 to i. With Ratios 3/7 and 1, a
                // ratio of 5/7 gives t = 1 - (2/7)/(4/7) = 0.5, the midpoint of the second
                // segment.
                var t = 1 - (Ratios[i] - ratio) / range;
                var a = Points[i - 1];
                var b = Points[i];
                var o = Vector3.Lerp(a, b, t);
                return o;
            }
        }
        Debug.LogError("There's something wrong : ratio=" + ratio);
        return Vector3.zero;
    }
}
