using System.Globalization;
using ObvoTra.Kernel;
using UnityEngine;

/// <summary>
/// A fresh engine for a small scene built in a test: nothing of an earlier game alive, a new event hub
/// and the kernel scene's AudioManager (animators play their sounds through it).
/// </summary>
static class Stage
{
    public static void Fresh()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.FilePath = null;
        EngineLoop.Reset();
        ObvoTraKernel.EventAggregator = null;
        new GameObject("AudioManager").AddComponent<AudioManager>();
    }

    /// <summary>Runs frames for the given seconds of game time (60 a second).</summary>
    public static void Wait(float seconds)
    {
        for (var i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>An inactive object (UI: with a RectTransform), switched on once its fields are set.</summary>
    public static GameObject Obj(string name, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
