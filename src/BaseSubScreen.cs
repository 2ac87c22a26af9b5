/*
 * Base for full screens: IsActive shows or hides the container and extra objects, and load or
 * unload runs either as coroutines or as observables that publish ScreenTransitionProgressStatus
 * events. The observable paths play in- or out-animations, close any popup and may await an
 * interstitial. Start events are published when the method is called, while Loaded and Unloaded
 * are published only once the subscribed chain reaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class BaseSubScreen : FenraroView
{
    public BoolReactiveProperty IsActive;
    public GameObject Container;
    public GameObject[] ScreenActives;
    public List<BaseRxAnimator> InAnims;
    public List<BaseRxAnimator> OutAnims;
    /// <summary>
    /// With an interstitial, true runs it after the out-animations on unload and before awaiting
    /// the in-animations on load; false runs it alongside them.
    /// </summary>
    public bool IntersitialAfterAnims = true;


    protected override void Register()
    {
        base.Register();
        // A UniRx reactive property emits its current value on subscribe, so the container matches
        // IsActive as soon as the screen registers.
        IsActive.Subscribe(IsActiveChanged);
        InAnims.RemoveAll(x => x == null);
        OutAnims.RemoveAll(x => x == null);
    }

    public void IsActiveChanged(bool active)
    {
        Container.gameObject.SetActive(active);
        ScreenActives.ToList().ForEach(x => x.SetActive(active));
    }

    public IEnumerator EnumeratorUnload(UnityAction onUnloadStart = null
        , UnityAction onUnloadComplete = null)
    {
        if (onUnloadStart != null)
        {
            onUnloadStart();
        }
        
        // Close Popup.
        PopupManager.Instance.ClosePopup();
        // Waits frame by frame until no popup is mid-animation before the screen's own
        // out-animations start.
        while (PopupManager.Instance.Popups.Any(x => x.Busy))
        {
            yield return null;
        }

        foreach (var anim in OutAnims)
        {
            if (anim.gameObject.activeInHierarchy)
            {
                anim.IO_AnimatorOut();
            }
        }
        yield return null;

        // IsActive is set false both before and after onUnloadComplete, so the screen ends hidden
        // even if the callback reactivates it.
        IsActive.Value = false;


        if (onUnloadComplete != null)
        {
            onUnloadComplete();
        }

        IsActive.Value = false;
    }

    public IObservable<Unit> UnloadAsObservable(IObservable<Unit> interstitial = null, bool instant = false)
    {
        Publish(new ScreenTransitionProgressStatus(GetType(), ScreenStatus.StartUnload));

        List<IObservable<Unit>> observers = new List<IObservable<Unit>>();
        foreach (var anim in OutAnims)
        {
            if (anim.gameObject.activeInHierarchy)
            {
                observers.Add(anim.IO_AnimatorOut());
            }
        }

        // Instant closes the popup on its own subscription without waiting; otherwise the close
        // becomes one more observable to await.
        if (instant)
        {
            PopupManager.Instance.ClosePopup();
        }
        else
        {
            observers.Add(PopupManager.Instance.ClosePopupAsObservable2());
        }
        

        if (interstitial != null)
        {
            if (IntersitialAfterAnims)
            {
                // The order here is: out-animations and popup close finish, then the interstitial
                // runs, then Unloaded is published.
                return observers.ToArray().WhenAll()
                    .SelectMany(interstitial)
                    .SelectMany(PublishTransitionStatus(ScreenStatus.Unloaded));
            }
            else
            {
                observers.Add(interstitial);
            }
        }

        return observers.ToArray().WhenAll()
            .SelectMany(PublishTransitionStatus(ScreenStatus.Unloaded));
    }
    

    private IObservable<Unit> PublishTransitionStatus(ScreenStatus status)
    {
        // Wrapping the publish in FromCoroutine defers it until subscription, so the status
        // follows the preceding steps rather than the call.
        return Observable.FromCoroutine(() => DoPublishTransitionStatus(status));
    }

    private IEnumerator DoPublishTransitionStatus(ScreenStatus status)
    {
        Publish(new ScreenTransitionProgressStatus(this.GetType(), status));
        yield return null;
    }

    public IObservable<Unit> LoadAsObservable(IObservable<Unit> interstitial = null)
    {
        Publish(new ScreenTransitionProgressStatus(GetType(), ScreenStatus.StartLoad));
        // The screen is shown at once, before any in-animation starts.
        IsActive.Value = true;
        List<IObservable<Unit>> observers = new List<IObservable<Unit>>();
        foreach (var anim in InAnims)
        {
            // Each animator is reset before its in-observable is built.
            anim.ResetAnimation(false);
            observers.Add(anim.IO_AnimatorIn());
        }

        if (interstitial != null)
        {
            if (IntersitialAfterAnims)
            {
                return interstitial
                    .SelectMany(observers.ToArray().WhenAll())
                    .SelectMany(PublishTransitionStatus(ScreenStatus.Loaded));
            }
            else
            {
                observers.Add(interstitial);
            }
        }

        return observers.ToArray().WhenAll().SelectMany(PublishTransitionStatus(ScreenStatus.Loaded));
    }

    /// <summary>
    /// The coroutine load re-enables disabled animators and starts in-animations on active objects
    /// after one frame. After 0.05 seconds it shows the screen, setting IsActive true around
    /// onLoadComplete.
    /// </summary>
    public IEnumerator EnumeratorLoad(UnityAction onLoadStart = null
        , UnityAction onLoadComplete = null)
    {
        if (onLoadStart != null)
        {
            onLoadStart();
        }

        yield return null;
        foreach (var anim in this.InAnims)
        {
            if (anim.enabled == false)
            {
                anim.enabled = true;
            }
        }

        foreach (var anim in this.OutAnims)
        {
            if (anim.enabled == false)
            {
                anim.enabled = true;
            }
        }

        foreach (var anim in InAnims)
        {
            if (anim.gameObject.activeInHierarchy)
            {
                anim.IO_AnimatorIn();
            }
        }

        yield return new WaitForSeconds(0.05f);
        IsActive.Value = true;
        if (onLoadComplete != null)
        {
            onLoadComplete();
        }

        IsActive.Value = true;
    }

    public void TestLoad()
    {
        LoadAsObservable().Subscribe();
    }

    public void TestUnload()
    {
        UnloadAsObservable().Subscribe();
    }
}
