/*
 * Publishes itself as the static Instance on Awake and survives scene loads; the scene loaders
 * poll Instance to know the kernel exists.
 */
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FenraroKernel : FenraroComponent
{
    public static FenraroKernel Instance;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        DontDestroyOnLoad(this);
    }
}
