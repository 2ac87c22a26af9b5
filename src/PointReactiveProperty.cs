/*
 * A serializable reactive property that holds a Point value, usable as a Unity field.
 */
using System;
using UniRx;

[Serializable]
public class PointReactiveProperty : ReactiveProperty<Point>
{
    public PointReactiveProperty()
    { }

    public PointReactiveProperty(Point initialValue) : base(initialValue)
    { }
}
