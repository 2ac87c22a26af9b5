/*
 * A serializable reactive property that holds a System.Type, usable as a Unity field.
 */
using System;
using UniRx;

[Serializable]
public class TypeReactiveProperty : ReactiveProperty<Type>
{
    public TypeReactiveProperty()
    { }

    public TypeReactiveProperty(Type initialValue) : base(initialValue)
    { }
}
