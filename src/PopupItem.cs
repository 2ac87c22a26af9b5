/*
 * Drives one popup: entering and leaving animate all its animators together, updating Busy, State,
 * raycast blocking, the manager's CurrentPopup and its UI block along the way. IObserAnim_In ends
 * in AfterIn, which marks the popup showing, turns on ActivesAfterIn and calls OnShowed.
 * IObserAnim_Out ends in AfterOut, which hides the object, calls OnClosed and drops Params.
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

[RequireComponent(typeof (CanvasGroup))]
public class PopupItem : FenraroComponent
{
    public PopupEnum Popup;
    public PopupState State;
    /// <summary>
    /// When false, the popup ignores raycasts during its in-animation; AfterIn makes it clickable
    /// either way.
    /// </summary>
    public bool AlwaysClickable;
    public List<GameObject> ActivesAfterIn;

    /// <summary>
    /// True from the start of an in or out animation until AfterIn or AfterOut runs;
    /// PopupManager.Busy and BaseSubScreen's unload wait both read it.
    /// </summary>
    public bool Busy;
    public Button Close;

    public SoundEnum SoundIn = SoundEnum.PopupShow;
    public SoundEnum SoundOut = SoundEnum.PopupHide;

    private BaseRxAnimator _animator;
    public List<BaseRxAnimator> Anims = new List<BaseRxAnimator>();
    private List<BaseRxAnimator> _animators;

    /// <summary>
    /// Built once on first use. Init runs first so _animator is set even before Awake. The list
    /// holds _animator first (when the popup has one), then the non-null Anims.
    /// </summary>
    protected List<BaseRxAnimator> Animators
    {
        get
        {
            if (_animators == null)
            {
                _animators = new List<BaseRxAnimator>();
                Init();
                if (_animator != null)
                {
                    _animators.Add(_animator);
                }
                _animators.AddRange(Anims.Where(x => x != null).ToList());
            }
            return _animators;
        }
    }

    private CanvasGroup __canvasGroup;

    /// <summary>
    /// Looked up on first use and cached; RequireComponent ensures the component exists.
    /// </summary>
    private CanvasGroup CanvasGroup
    {
        get
        {
            if (__canvasGroup == null)
            {
                __canvasGroup = GetComponent<CanvasGroup>();
            }
            return __canvasGroup;
        }
    }

    public ShowPopupParams Params { get; set; }

    public void SetParams(ShowPopupParams data)
    {
        Params = data;
    }

    protected override void Awake()
    {
        base.Awake();
        Init();
    }
    
    private bool _init = false;

    /// <summary>
    /// Guarded by _init because Awake, Animators and PopupManager.Start all call it, so the Close
    /// listener is added only once.
    /// </summary>
    public void Init()
    {
        if (!_init)
        {
            _animator = this.GetComponent<RxAnimator>();
            if (Close != null)
            {
                Close.onClick.AddListener(() =>
                {
                    PopupManager.Instance.ClosePopup();
                });
            }
            _init = true;
        }
    }

    public void Clickable(bool on)
    {
        if (CanvasGroup != null)
        {
            CanvasGroup.blocksRaycasts = on;
        }
    }

    public void ResetPopup()
    {
        if (_animator != null)
        {
            _animator.ResetAnimation(false);
            // State changes only when the popup has its own animator.
            State = PopupState.Reset;
        }
    }

    [ContextMenu("Show Popup")]
    public void ShowPopup()
    {
        PopupManager.Instance.ShowPopup(Popup);
    }

    [ContextMenu("Close popup")]
    public void ClosePopup()
    {
        PopupManager.Instance.ClosePopup();
    }

    public IObservable<Unit> IObserAnim_In()
    {
        Publish(new PopupChangedEvent() {Action = PopupAction.Show, Popup = Popup});

        State = PopupState.MovingIn;
        AudioManager.Instance.Play(SoundIn);
        Clickable(AlwaysClickable);
        Busy = true;
        // Claiming CurrentPopup at the start means a close requested mid-animation targets this
        // popup.
        PopupManager.Instance.CurrentPopup = this.Popup;
        gameObject.SetActive(true);
        this.Animators.Reset(false);
        // The UI block stays on through the in-animation and while the popup is showing; the out
        // path releases it at its start.
        PopupManager.Instance.BlockUI(true);

        // AfterIn runs as a coroutine once every animator's in-observable has finished.
        IObservable<Unit> a = Animators.Select(x => x.IO_AnimatorIn()).WhenAll().SelectMany(AfterIn);
        return a;
    }

    public IObservable<Unit> IObserAnim_Out()
    {
        Publish(new PopupChangedEvent() {Action = PopupAction.Hide, Popup = Popup});
        State = PopupState.MovingOut;
        AudioManager.Instance.Play(SoundOut);
        Clickable(false);
        Busy = true;
        // The out path also claims CurrentPopup, so AfterOut clears it unless another popup has
        // claimed it since.
        PopupManager.Instance.CurrentPopup = this.Popup;
        PopupManager.Instance.BlockUI(false);
        IObservable<Unit> a = Animators.Select(x => x.IO_AnimatorOut()).WhenAll().SelectMany(AfterOut);
        return a;
    }

    IEnumerator AfterIn()
    {
        Debug.Log("AfterIn");
        Busy = false;
        Clickable(true);
        State = PopupState.Showing;
        PopupManager.Instance.BlockUI(true);
        ActivesAfterIn.ForEach(x => { x.SetActive(true); });

        if (Params != null)
        {
            if (Params.OnShowed != null)
            {
                Params.OnShowed();
            }
        }

        yield break;
    }

    IEnumerator AfterOut()
    {
        Busy = false;
        State = PopupState.Reset;

        // When switching, the manager builds the new popup's In right after this Out, so
        // CurrentPopup already names the new popup here and is left alone.
        if (PopupManager.Instance.CurrentPopup == this.Popup)
        {
            PopupManager.Instance.CurrentPopup = PopupEnum.None;
        }
        PopupManager.Instance.BlockUI(false);
        gameObject.SetActive(false);

        ActivesAfterIn.ForEach(x => { x.SetActive(false); });

        if (Params != null)
        {
            if (Params.OnClosed != null)
            {
                Params.OnClosed();
            }
        }
        // Cleared so these callbacks cannot fire for a later close.
        Params = null;
        yield break;
    }

    public void InteruptedOut()
    {
    }
}
