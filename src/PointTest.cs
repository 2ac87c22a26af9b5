/*
 * Editor helper, run from the "Set Pos" context menu, that places this object at the grid position
 * of Point after applying PointSize. When Parent is set and BoardSize isn't zero, it first offsets
 * Parent by the board size.
 */
using UnityEngine;
using UnityEngine.Events;

public class PointTest : MonoBehaviour
{
    public Point BoardSize;
    public Transform Parent;
    public Point Point;
    public Vector2 PointSize = Vector2.one;


    [ContextMenu("Set Pos")]
    public void Set()
    {
        Point.PointSize = PointSize;
        if (Parent != null && !BoardSize.Equals(Point.Zero))
        {
            // Each axis is offset by minus half the count plus half a cell: Col 4 with a cell
            // width of 1 gives x = -(2 + 0.5) = -2.5.
            Parent.localPosition 
                = new Vector3(-(BoardSize.Col * 1f / 2f + 0.5f) * Point.PointSize.x,
                     -(BoardSize.Row * 1f / 2f + 0.5f) * Point.PointSize.y);

            transform.localPosition = this.Point.GetPos();
        }
        else
        {
            transform.localPosition = this.Point.GetPos();
        }
    }
}
