/*
 * A serializable, non-generic reactive property of GameState, usable as a Unity field.
 */
using System;
using UniRx;

[Serializable]
public class GameStateReactiveProperty : ReactiveProperty<GameState>
{
    public GameStateReactiveProperty()
    { }

    public GameStateReactiveProperty(GameState initialValue) : base(initialValue)
    { }
}
