/*
 * Shows this object only while View.State holds a value in ActiveWhen. The subscription lives
 * until OnDestroy, so a deactivated object is switched back on when the state matches again.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class BindToGameState : MonoBehaviour
{
    public BaseGameRoot View;
    public List<GameState> ActiveWhen;

    private System.IDisposable _disposable;

    private void Awake()
    {
        _disposable = View.State.Subscribe(value =>
        {
            gameObject.SetActive(ActiveWhen.Contains(value));
        });
    }

    private void OnDestroy()
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
