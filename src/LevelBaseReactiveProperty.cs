/*
 * A serializable reactive property that holds a Level value, usable as a Unity field.
 */
using System;
using UniRx;

[Serializable]
public class LevelBaseReactiveProperty : ReactiveProperty<Level>
{
    public LevelBaseReactiveProperty()
    { }

    public LevelBaseReactiveProperty(Level initialValue) : base(initialValue)
    { }
}
