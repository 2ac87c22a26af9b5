using UnityEngine;

/// <summary>
/// Values the game reads from remote settings (kernel scene); without a server the defaults stay.
/// </summary>
public class RemoteSettingsHandler : MonoBehaviour
{
    public static RemoteSettingsHandler remoteSettingsHandler;

    /// <summary>
    /// The RateUs popup shows before Next every this many wins.
    /// </summary>
    public int rate_us_every_times = 3;

    private void Awake()
    {
        remoteSettingsHandler = this;
        RemoteSettings.Updated += Refresh;
        Refresh();
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= Refresh;
    }

    public void Refresh()
    {
        var value = RemoteSettings.GetInt("rate_us_every_times", rate_us_every_times);
        // The value divides the win count, so zero or less keeps the current one.
        if (value > 0)
        {
            rate_us_every_times = value;
        }
    }
}
