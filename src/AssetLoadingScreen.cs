/*
 * Shows loading progress from a float reactive value: each value sets a bar fill, a rounded-up
 * percentage and cycling dots, and following stops once it reaches 1.
 */
using System;
using ObvoTra;
using UniRx;
using UnityEngine.UI;


public class AssetLoadingScreen: BaseSubScreen
{
    public Image ProgressBar;
    public Text TxtProgress;
    public Text TxtLoading;

    private IDisposable _disposable;

    public void InjectProgress(FloatReactiveProperty progress)
    {
        // Only one source is followed at a time; a new injection drops the previous subscription.
        if (_disposable != null)
        {
            _disposable.Dispose();
        }
        _disposable = progress.Subscribe(data =>
        {
            if (data >= 1)
                data = 1;

            ProgressBar.fillAmount = data;
            // Rounds up, so 0.423 shows 43%.
            int a = (int) Math.Ceiling(data * 100);
            TxtProgress.text = a + "%";

            // The dots advance every 0.1 of the current value: 0.35 gives step 3 and one dot, and
            // 0.47 gives step 4 and two dots.
            int i = (int) Math.Floor(progress.Value/0.1f);
            if (i%3 == 0)
            {
                TxtLoading.text = "Loading.";
            }
            else if (i%3 == 1)
            {
                TxtLoading.text = "Loading..";
            }
            else if (i%3 == 2)
            {
                TxtLoading.text = "Loading...";
            }
            // Stops following once progress reaches full; a value already full when subscribing is
            // handled below, as _disposable is not yet this subscription then.
            if (data >= 1 && _disposable != null)
            {
                _disposable.Dispose();
            }
        });
        if (progress.Value >= 1)
        {
            _disposable.Dispose();
        }
    }
}
