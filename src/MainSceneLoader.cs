/*
 * Keeps the main scene's AudioListener off until IntroFinishEvent arrives. When no intro ran
 * (LoadFirst false), it publishes that event itself, and it logs an app_loading analytics event
 * once the kernel is loaded.
 */
using ObvoTra;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;

public class MainSceneLoader : SceneLoader
{
    public AudioListener Listener;

    protected override void Awake()
    {
        base.Awake();
        if (Listener != null)
        {
            Listener.enabled = false;
        }
    }

    protected override void Register()
    {
        base.Register();
        // The handler is attached before the conditional publish below, so it is in place when
        // this loader sends the event itself.
        this.OnEvent<IntroFinishEvent>().Subscribe(delegate
        {
            if (Listener != null)
            {
                Listener.enabled = true;
            }
        });
        if (!IntroSceneLoader.LoadFirst)
        {
            Publish(new IntroFinishEvent());
        }

        SceneLoader.WaitToKernelLoaded().Subscribe(delegate
        {
            Publish(new AnalyticLogEvent("app_loading"));
        });
    }
}
