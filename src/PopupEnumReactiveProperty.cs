/*
 * Gives ReactiveProperty<PopupEnum> a concrete [Serializable] subclass with default and
 * initial-value constructors.
 */
using System;
using UniRx;

[Serializable]
public class PopupEnumReactiveProperty : ReactiveProperty<PopupEnum> {
    public PopupEnumReactiveProperty() {

    }

    public PopupEnumReactiveProperty(PopupEnum initialValue) : base(initialValue) {
    }
}
