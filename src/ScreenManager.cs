/*
 * Data types for screen changes: RequestScreenCommand describes a requested screen with its
 * progress property and transition callbacks, ScreenTransitionProgressStatus carries a screen type
 * and stage as published by BaseSubScreen, and a helper adds disposables to
 * ScreenManager.Instance.Disposables.
 */
using System;
using ObvoTra;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public static class ScreenManagerHelper
{
    public static IDisposable AddToScreenChangeDisposable(this IDisposable dispose)
    {
        // Returns the same disposable after adding it to ScreenManager.Instance.Disposables, so
        // calls can be chained.
        return dispose.AddTo(ScreenManager.Instance.Disposables);
    }
}

public class RequestScreenCommand
{
    public Type RequestScreenType;
    public FloatReactiveProperty LoadingProgressProperty;

    public UnityAction OnUnloadStart;
    public UnityAction OnUnloadComplete;
    public UnityAction OnLoadStart;
    public UnityAction OnLoadComplete;

    public bool InstantChange;

    public RequestScreenCommand(Type requestScreenType, bool instantChange = false)
    {
        RequestScreenType = requestScreenType;
        InstantChange = instantChange;
    }

    /// <summary>
    /// The parameterless form leaves RequestScreenType null and InstantChange false, for setup
    /// field by field.
    /// </summary>
    public RequestScreenCommand()
    {
    }
}

public class ScreenTransitionProgressStatus
{
    public Type ScreenType;
    public ScreenStatus Status;
    public ScreenTransitionProgressStatus(Type screenType, ScreenStatus status)
    {
        this.ScreenType = screenType;
        this.Status = status;
    }

    /// <summary>
    /// Maps four ScreenEnum values to their screen classes; any other value leaves ScreenType null.
    /// </summary>
    public ScreenTransitionProgressStatus(ScreenEnum screen, ScreenStatus status)
    {
        if (screen == ScreenEnum.Menu)
        {
            ScreenType = typeof (MenuScreen);
        }
        if (screen == ScreenEnum.Category)
        {
            ScreenType = typeof(CategorySelectScreen);
        }
        if (screen == ScreenEnum.Level)
        {
            ScreenType = typeof(LevelSelectScreen);
        }
        if (screen == ScreenEnum.Play)
        {
            ScreenType = typeof(PlayScreen);
        }

        this.Status = status;
    }
}

public class CustomEscapeEvent
{
    
}
