/*
 * Serializable flat array with a column count, which Map reshapes through To2DArray.
 */
using UnityEngine;
using System;

[Serializable]
public class GenericArray2D<T>
{
    public int Col;
    public T[] Values;

    public T[,] Map()
    {
        return Values.To2DArray(Col);
    }
}
