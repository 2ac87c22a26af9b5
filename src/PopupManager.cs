/*
 * A scene-wide popup controller reached through a static Instance: at Start it gathers the
 * PopupItems under the container, then initialises, resets and hides them. Show and close requests
 * become observable chains that animate the current popup out and the requested one in. The public
 * ShowPopup and ClosePopup overloads subscribe these chains themselves and keep only the latest
 * subscription, so each new request disposes the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ObvoTra;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Published by PopupItem when a popup begins to show or hide.
/// </summary>
public class PopupChangedEvent
{
    public PopupEnum Popup;
    public PopupAction Action;
}

/// <summary>
/// OnShowed runs after the in-animation and OnClosed after the out-animation; Delay is read only by
/// the ShowPopup overload that takes these parameters.
/// </summary>
public class ShowPopupParams
{
    public Action OnShowed;
    public Action OnClosed;
    public float Delay;
}

public class PopupManager : FenraroView
{
    public static PopupManager Instance;
    /// <summary>
    /// None means no popup is open; PopupItem sets this at the start of each animation and resets
    /// it after an out-animation if it is still its own.
    /// </summary>
    public PopupEnum CurrentPopup = PopupEnum.None;

    public GameObject PopupUI;
    public Transform PopupContainer;
    public List<PopupItem> Popups;

    public Button BtnClickOutsideToClose;
    public GameObject UIBlock;

    public bool Busy
    {
        get { return Popups.Any(x => x.Busy); }
    }

    public Text UnlockPopupText;

    IDisposable _disposable;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // This click subscribes on its own rather than through _disposable, so it leaves a pending
        // request running.
        BtnClickOutsideToClose.onClick.AddListener(() =>
        {
            PopupManager.Instance.ClosePopupAsObservable().Subscribe();
        });
    }

    protected override void Register()
    {
        base.Register();

        this.OnEvent<ShowUnlockPopupEvent>().Subscribe(data =>
        {
            UnlockPopupText.text = data.Message;
        });
    }

    protected override IEnumerator Start()
    {
        Instance = this;
        PopupUI.gameObject.SetActive(true);

        //popups
        Popups = new List<PopupItem>();
        // The list is rebuilt here from children, including inactive ones through the true flag,
        // replacing whatever it held before.
        var popupItems = PopupContainer.GetComponentsInChildren<PopupItem>(true);
        foreach (var popup in popupItems)
        {
            Popups.Add(popup);
            popup.Init();
            popup.ResetPopup();
            popup.gameObject.SetActive(false);

            if (popup.Popup == PopupEnum.None)
            {
                Debug.LogError(popup + "  mustn't be PopupItem.None");
            }
        }
        
        return base.Start();
    }

    public void ShowPopup(PopupEnum popupEnum, Action onCompletedAction, float delay = 0)
    {
        // Disposing the previous request's subscription stops its remaining chained steps, such as
        // a pending delay or callback.
        if (_disposable != null)
        {
            _disposable.Dispose();
        }

        _disposable = ShowPopupAsObservable(popupEnum, delay)
            .SelectMany(onCompletedAction.ToObservable())
            .Subscribe();
    }

    public void ClosePopup(Action onCompletedAction)
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }

        _disposable =
            ClosePopupAsObservable().SelectMany(onCompletedAction.ToObservable()).Subscribe();
    }

    public void ShowPopup(PopupEnum popupEnum, float delay = 0)
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }

        _disposable = ShowPopupAsObservable(popupEnum, delay).Subscribe();
    }

    public void ClosePopup()
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }

        _disposable = ClosePopupAsObservable().Subscribe();
    }

    /// <summary>
    /// Static and cleared at the start of every show or close, so anything added to it is disposed
    /// then.
    /// </summary>
    public static CompositeDisposable Disposables = new CompositeDisposable();

    /// <summary>
    /// None closes the current popup. If one is open, it animates out and the new one animates in
    /// afterwards. Both calls happen when the chain is built (after the delay, if any), so
    /// CurrentPopup then already names the new popup.
    /// </summary>
    IObservable<Unit> ShowPopupAsObservable(PopupEnum popupEnum, float delay = 0)
    {
        if (delay > 0)
        {
            // After the wait this recurses with no delay, so the clearing and the popup lookup
            // happen only once the delay has elapsed.
            return RxExtensions.Wait(delay).SelectMany(_ => ShowPopupAsObservable(popupEnum));
        }
        Disposables.Clear();
        if (popupEnum == PopupEnum.None)
        {
            return ClosePopupAsObservable();
        }
        if (CurrentPopup != PopupEnum.None)
        {
            PopupItem closePopup = Popups.Find(x => x.Popup == CurrentPopup);
            PopupItem showPopup = Popups.Find(x => x.Popup == popupEnum);

            // Parameters from an earlier ShowPopup call with ShowPopupParams are dropped, so their
            // callbacks don't fire for this show.
            showPopup.SetParams(null);
            return closePopup
                .IObserAnim_Out()
                .SelectMany(showPopup.IObserAnim_In());
        }
        else
        {
            PopupItem showPopup = Popups.Find(x => x.Popup == popupEnum);
            if (showPopup != null)
            {
                showPopup.SetParams(null);
                return showPopup.IObserAnim_In();
            }
            else
            {
                Debug.LogError("Popup "+popupEnum+" not found");
            }
        }
        return null;
    }

    IObservable<Unit> ClosePopupAsObservable()
    {
        Disposables.Clear();
        // The None check keeps a None-tagged item from matching when nothing is open; in that case
        // a zero-length wait is returned so callers still have an observable to chain.
        var popup = Popups.Find(x => x.Popup == CurrentPopup && CurrentPopup != PopupEnum.None);
        if (popup != null)
        {
            return popup.IObserAnim_Out();
        }
        return RxExtensions.Wait(0);
    }

    /// <summary>
    /// Same as ClosePopupAsObservable but public; BaseSubScreen chains it into screen unload.
    /// </summary>
    public IObservable<Unit> ClosePopupAsObservable2()
    {
        Disposables.Clear();
        var popup = Popups.Find(x => x.Popup == CurrentPopup && CurrentPopup != PopupEnum.None);
        if (popup != null)
        {
            return popup.IObserAnim_Out();
        }
        return RxExtensions.Wait(0);
    }
    

    public void ShowPopup(PopupEnum popupEnum, ShowPopupParams data)
    {
        if (_disposable != null)
        {
            _disposable.Dispose();
        }

        // With a Delay of 0.5 the chain waits half a second before it is built; null data or a
        // zero delay builds it at once.
        _disposable = data != null && data.Delay > 0
            ? RxExtensions.Wait(data.Delay).SelectMany(_ => ShowPopupAsObservable(popupEnum, data)).Subscribe()
            : ShowPopupAsObservable(popupEnum, data).Subscribe();
    }

    IObservable<Unit> ShowPopupAsObservable(PopupEnum popupEnum, ShowPopupParams data)
    {
        Disposables.Clear();
        if (popupEnum == PopupEnum.None)
        {
            return ClosePopupAsObservable();
        }
        if (CurrentPopup != PopupEnum.None)
        {
            PopupItem closePopup = Popups.Find(x => x.Popup == CurrentPopup);
            PopupItem showPopup = Popups.Find(x => x.Popup == popupEnum);

            // Here the given parameters go to the shown popup, so its callbacks fire on show and
            // close.
            showPopup.SetParams(data);

            return closePopup
                .IObserAnim_Out()
                .SelectMany(showPopup.IObserAnim_In());
        }
        else
        {
            PopupItem showPopup = Popups.Find(x => x.Popup == popupEnum);
            if (showPopup != null)
            {
                showPopup.SetParams(data);
                return showPopup.IObserAnim_In();
            }
            else
            {
                Debug.LogError("Popup " + popupEnum + " not found");
            }
        }
        return null;
    }

    public void BlockUI(bool block)
    {
        UIBlock.SetActive(block);
    }
}
