/*
 * Each time Interval changes, and once with its current value on subscribe, builds a direction
 * move from ThisPoint and its neighbours, logs the direction and places this object at the
 * position for that value.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public class PointDirectionMoveTest : MonoBehaviour
{
    public Point ThisPoint;
    public Point PreviousPoint;
    public bool PreviousPointIsNull;
    public Point NextPoint;
    public bool NextPointIsNull;

    public FloatReactiveProperty Interval;

    public float BevelRate = -0.05f;

    void Awake()
    {
        Interval.Subscribe(data =>
        {
            // The IsNull flags pass null in place of the assigned neighbour.
            var directionMove = PointExtension.GetDirectionMove(
                ThisPoint,
                PreviousPointIsNull ? null : PreviousPoint,
                NextPointIsNull ? null : NextPoint,
                BevelRate
            );

            Debug.Log(directionMove.GetDirection());
            transform.localPosition = directionMove.GetPos(data);
        });

    }

}
