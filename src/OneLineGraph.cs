/*
 * Serialized width and height of a level's graph.
 */
using System;
[Serializable]
public class OneLineGraph
{
    public int Width;
    public int Height;
}
