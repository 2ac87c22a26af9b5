/*
 * Runs the intro: Start chains a wait for the kernel instance, the Animators' move-in,
 * ProgressIntro, their move-out and the Interstitial in-pass, then unloads IntroScene, destroys
 * this object and publishes IntroFinishEvent. ProgressIntro loads MainScene additively, turns on
 * OnStartActives and ramps Progress up to 1.
 */
using System.Collections;
using ObvoTra;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroSceneLoader : SceneLoader
{
    /// <summary>
    /// Set in Start before MainScene loads; MainSceneLoader reads it and then does not publish
    /// IntroFinishEvent itself.
    /// </summary>
    public static bool LoadFirst;

    public FloatReactiveProperty Progress;

    public float LoadingTime = 1f;

    public float DelayAfter;

    public GameObject[] OnStartActives;

    public BaseRxAnimator Interstitial;

    protected override IEnumerator Start()
    {
        Progress.Value = 0f;
        LoadFirst = true;
        Observable.FromCoroutine(WaitToKernel).SelectMany(Animators.WhenAllMoveIn()).SelectMany(() => ProgressIntro(LoadingTime)).SelectMany(Animators.WhenAllMoveOut())
            .SelectMany(Interstitial.IO_AnimatorIn())
            .Subscribe(delegate
            {
                SceneManager.UnloadSceneAsync("IntroScene");
                Object.Destroy(gameObject);
                Publish(new IntroFinishEvent());
            });
        return base.Start();
    }

    public IEnumerator WaitToKernel()
    {
        while (FenraroKernel.Instance == null)
        {
            yield return null;
        }
    }

    public IEnumerator ProgressIntro(float time)
    {
        while (FenraroKernel.Instance == null)
        {
            yield return null;
        }
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < OnStartActives.Length; i++)
        {
            OnStartActives[i].SetActive(true);
        }

        float t = 0f;
        // The last step is clamped: with time 1 and frames of 0.4, Progress reads 0.4, 0.8, then 1
        // rather than 1.2. A time of 0 or less skips the loop and leaves Progress at 0.
        while (t < time)
        {
            t += Time.deltaTime;
            if (t > time)
            {
                t = time;
            }

            Progress.Value = t / time;
            yield return null;
        }

        yield return new WaitForSeconds(DelayAfter);
    }
}
