using System.Collections.Generic;

/// <summary>
/// Helpers for maps indexed [col, row], the order the board code uses.
/// </summary>
public static class MyArrayExtensions
{
    /// <summary>
    /// The points whose cell is true, column by column.
    /// </summary>
    public static List<Point> MyPoints(this bool[,] map)
    {
        var points = new List<Point>();
        for (var col = 0; col < map.GetLength(0); col++)
        {
            for (var row = 0; row < map.GetLength(1); row++)
            {
                if (map[col, row])
                {
                    points.Add(new Point(col, row));
                }
            }
        }

        return points;
    }

    public static void Populate<T>(this T[,] array, T value)
    {
        for (var i = 0; i < array.GetLength(0); i++)
        {
            for (var j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = value;
            }
        }
    }

    /// <summary>
    /// Lays a flat array out row by row, col values a row: value i goes to [i % col, i / col]. A last
    /// row that is not full keeps default values in its missing cells.
    /// </summary>
    public static T[,] To2DArray<T>(this T[] values, int col)
    {
        var rows = (values.Length + col - 1) / col;
        var result = new T[col, rows];
        for (var i = 0; i < values.Length; i++)
        {
            result[i % col, i / col] = values[i];
        }

        return result;
    }

    /// <summary>
    /// The cells of one column, array[col, 0..]: for an adjacency matrix, the counts of the edges
    /// leaving vertex col.
    /// </summary>
    public static T[] GetCol<T>(this T[,] array, int col)
    {
        var result = new T[array.GetLength(1)];
        for (var row = 0; row < result.Length; row++)
        {
            result[row] = array[col, row];
        }

        return result;
    }
}
