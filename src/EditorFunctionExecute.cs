/*
 * Invokes MyEvent, either on demand through Execute or once after InvokeAfter seconds when that
 * value is positive, then switches the GameObject off and on again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class EditorFunctionExecute : MonoBehaviour
{
    public int InvokeAfter;
    public UnityEvent MyEvent;

    private IDisposable _disposable;

    public void Execute()
    {
        this.MyEvent.Invoke();
        // Toggling the object off and back on makes its components receive OnDisable and OnEnable.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void Awake() {
        if (InvokeAfter > 0)
        {
            _disposable = Observable.Timer(TimeSpan.FromSeconds(InvokeAfter))
                .Subscribe(_ => Execute());
        }
     }

    private void OnDestroy()
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
    }
}
