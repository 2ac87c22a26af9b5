/*
 * Gives ReactiveProperty<CharacterState> a concrete [Serializable] subclass, with a parameterless
 * constructor and one taking an initial value.
 */
using System;
using UniRx;

[Serializable]
public class CharacterStateReactiveProperty : ReactiveProperty<CharacterState> {
    public CharacterStateReactiveProperty() {

    }

    public CharacterStateReactiveProperty(CharacterState initialValue) : base(initialValue) {
    }
}
