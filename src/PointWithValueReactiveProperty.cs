/*
 * A serializable, non-generic reactive property of PointWithValue, so a Unity serialized field can
 * hold it.
 */
using System;
using UniRx;

[Serializable]
public class PointWithValueReactiveProperty : ReactiveProperty<PointWithValue>
{
    public PointWithValueReactiveProperty()
    { }

    public PointWithValueReactiveProperty(PointWithValue initialValue) : base(initialValue)
    { }
}
