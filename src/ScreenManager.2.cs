/*
 * Switches a Unity UI between sub-screens in response to RequestScreenCommand events, fading a
 * full-screen interstitial canvas group in and out around each switch. On registration it marks
 * the start screen active behind an opaque interstitial. When IntroFinishEvent arrives, it loads
 * that screen while the interstitial fades out, then publishes MainSceneInitDone. A switch unloads
 * the screen named by LastScreenType, hides its objects, then loads the requested screen. Busy and
 * a disabled EventSystem cover the gap between the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ScreenManager : FenraroView
{
    public static ScreenManager Instance;
    public BoolReactiveProperty Busy;

    public bool Interstitial;

    public CanvasGroup InterstitialScreen;
    /// <summary>
    /// Seconds for one fade direction; a full switch with interstitials spends this time fading in
    /// and again fading out.
    /// </summary>
    public float InterstitialTime = 0.35f;

    public List<BaseSubScreen> SubScreens;

    /// <summary>
    /// Set only once the requested screen has finished loading, so it lags behind LastScreenType
    /// while a switch is running.
    /// </summary>
    public TypeReactiveProperty CurrentScreenType;

    /// <summary>
    /// Holds the most recently requested screen type, which is the screen the next request unloads.
    /// </summary>
    public TypeReactiveProperty LastScreenType;

    public AssetLoadingScreen LoadingScreen;

    public CompositeDisposable Disposables = new CompositeDisposable();

    public BaseSubScreen StartScreen;

    public EventSystem EventSystem;


    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected virtual void EscapeEventHandler()
    {
        Publish(new CustomEscapeEvent());
    }

    protected override void Register()
    {
        base.Register();
        

        // Polls the Escape key once per frame and republishes each press as a CustomEscapeEvent.
        this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.Escape)).Subscribe(_ =>
        {
            EscapeEventHandler();
            print("Escape");
        });

        // Seeding this with the start screen makes it the screen that the first request unloads.
        LastScreenType.Value = StartScreen.GetType();

        // The interstitial starts fully opaque so the start screen stays hidden until the
        // intro-finished fade-out runs.
        InterstitialScreen.alpha = 1;
        InterstitialScreen.gameObject.SetActive(true);

        ChangeMainMenuScreen(StartScreen.GetType());
        StartScreen.InAnims.Reset(false);
        CurrentScreenType.Value = StartScreen.GetType();
        this.OnEvent<IntroFinishEvent>().Subscribe(data =>
        {
            // After a half-second delay, the start screen loads with the fade-out passed in, and
            // MainSceneInitDone follows the load.
            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
            {
                StartScreen.LoadAsObservable(Observable_Interstitial_Out()).Subscribe(l => {
                    Publish(new MainSceneInitDone());
                });
            });
        });
        this.OnEvent<RequestScreenCommand>().Subscribe(RequestScreenCommandHandler);

       
    }

    private void RequestScreenCommandHandler(RequestScreenCommand data)
    {
        Debug.Log(data.RequestScreenType);
        // Compared against CurrentScreenType, so a request for a screen that is still loading is
        // not caught here.
        if (data.RequestScreenType == CurrentScreenType.Value)
        {
            return;
        }
        Publish(new AnalyticLogEvent(data.RequestScreenType.ToString()));
        Busy.Value = true;
        Disposables.Clear();
        BaseSubScreen unloadScreen = SubScreens.FirstOrDefault(s => s.GetType() == LastScreenType.Value);
        BaseSubScreen newScreen = SubScreens.FirstOrDefault(s => s.GetType() == data.RequestScreenType);
        if(newScreen == null)
        {
            SubScreens.ForEach(x =>
            {
                Debug.Log(x.GetType());
            });
            Debug.LogError($"{data.RequestScreenType} Not found {SubScreens.Count}");
            Busy.Value = false;
            return;
        }

        // Recorded before the transition runs, so a request arriving mid-switch will unload this
        // new screen.
        LastScreenType.Value = data.RequestScreenType;
        
        // Only requests without a progress property perform a switch; any other request is only
        // logged.
        if (data.LoadingProgressProperty == null)
        {
            // With Interstitial off, both values are null and the screens get no fade observables.
            var interstitialIn = Interstitial ? Observable_Interstitial_In() : null;
            var interstitialOut = Interstitial ? Observable_Interstitial_Out() : null;
            // Input stays off for the whole unload-then-load chain and is turned back on only in
            // the final load callback.
            EventSystem.enabled = false;

            unloadScreen.UnloadAsObservable(interstitial: interstitialIn, instant: data.InstantChange)
                .Subscribe(_ =>
                {
                    // The old screen's container and extra objects are hidden only after its
                    // unload observable has emitted.
                    unloadScreen.Container.SetActive(false);
                    for (int i = 0; i < unloadScreen.ScreenActives.Length; i++)
                    {
                        unloadScreen.ScreenActives[i].SetActive(false);
                    }
                    unloadScreen.IsActive.Value = false;
                    Debug.Log(newScreen);
                    newScreen.LoadAsObservable(interstitial: interstitialOut)
                        .Subscribe(__ =>
                        {
                            Busy.Value = false;
                            CurrentScreenType.Value = data.RequestScreenType;
                            EventSystem.enabled = true;

                        });

                });
        }
        else
        {
            Debug.LogError("Loading Screen not impliment yet");
        }
    }

    private void ChangeMainMenuScreen(Type screenType)
    {
        IEnumerable<BaseSubScreen> screens = SubScreens;
        BaseSubScreen activeScreen = screens.FirstOrDefault(s => s.GetType() == screenType);
        // Every screen is cleared first, so an unknown type leaves all screens inactive.
        screens.ToList().ForEach(s => { s.IsActive.Value = false; });
        if(activeScreen != null)
            activeScreen.IsActive.Value = true;
    }

    /// <summary>
    /// Shows LoadingScreen and checks once per frame until the progress value reaches 1, then hides
    /// it.
    /// </summary>
    IEnumerator IEAssetLoading(FloatReactiveProperty property)
    {
        LoadingScreen.IsActive.Value = true;
        LoadingScreen.InjectProgress(property);
        while (property.Value < 1)
        {
            yield return null;
        }
        LoadingScreen.IsActive.Value = false;
        yield break;
    }

    IObservable<Unit> Observable_Interstitial_In()
    {
        return Observable.FromCoroutine(IEInterstitial_In);
    }

    IObservable<Unit> Observable_Interstitial_Out()
    {
        return Observable.FromCoroutine(IEInterstitial_Out);
    }


    /// <summary>
    /// Alpha rises from 0 to 1 over InterstitialTime; with the default 0.35 s at 60 fps this takes
    /// about 21 frames, and raycasts are blocked from the first frame.
    /// </summary>
    IEnumerator IEInterstitial_In()
    {
        InterstitialScreen.alpha = 0;
        InterstitialScreen.gameObject.SetActive(true);
        InterstitialScreen.blocksRaycasts = true;
        float t = 0;
        while (t < InterstitialTime)
        {
            t += Time.deltaTime;
            InterstitialScreen.alpha = t / InterstitialTime;
            yield return null;
        }
    }

    /// <summary>
    /// Alpha falls from 1 to 0. Raycast blocking is released once more than half the time has
    /// passed (after about 0.175 s by default), and the object is deactivated at the end.
    /// </summary>
    IEnumerator IEInterstitial_Out()
    {
        float t = 0;
        var is_Changed = false;

        while (t < InterstitialTime)
        {
            t += Time.deltaTime;
            InterstitialScreen.alpha = 1 - (t / InterstitialTime);
            yield return null;
            if (!is_Changed && t/InterstitialTime > 0.5f)
            {
                is_Changed = true;
                InterstitialScreen.blocksRaycasts = false;
            }
        }
        InterstitialScreen.gameObject.SetActive(false);
    }

    public void BlockUI()
    {
        EventSystem.enabled = false;
    }

    /// <summary>
    /// Only flips IsActive flags, with no animations or interstitial, and enum values other than
    /// these four change nothing.
    /// </summary>
    public void ChangeScreen(ScreenEnum screen)
    {
        if(screen == ScreenEnum.Menu)
            ChangeMainMenuScreen(typeof(MenuScreen));
        if (screen == ScreenEnum.Category)
            ChangeMainMenuScreen(typeof(CategorySelectScreen));
        if(screen == ScreenEnum.Level)
            ChangeMainMenuScreen(typeof(LevelSelectScreen));
        if(screen == ScreenEnum.Play)
            ChangeMainMenuScreen(typeof(PlayScreen));

    }
    #region Test
    /// <summary>
    /// Sends the same command that other code publishes, so it goes through
    /// RequestScreenCommandHandler.
    /// </summary>
    public void TestLoadCategoryScreen()
    {
        this.Publish(new RequestScreenCommand() { RequestScreenType = typeof(CategorySelectScreen) });
    }
    
    public void TestLoadMenuScreen()
    {
        this.Publish(new RequestScreenCommand() { RequestScreenType = typeof(MenuScreen) });
    }

    #endregion
}
