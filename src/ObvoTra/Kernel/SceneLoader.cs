/*
 * Makes sure the kernel scene is present. On Awake it loads _KernelScene additively when no
 * FenraroKernel instance exists yet; otherwise it marks the kernel as loaded at once. The static
 * IsKernelLoaded flag is shared by all loaders, and WaitToKernelLoaded gives any code an
 * observable that finishes on the first frame the flag is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ObvoTra.Kernel
{
    public class SceneLoader : FenraroView
    {
        [SerializeField]
        protected string _KernelScene = "KernelScene";

        public List<BaseRxAnimator> Animators;

        /// <summary>
        /// The code here only ever sets this to true.
        /// </summary>
        public static bool IsKernelLoaded = false;

        protected override void Awake()
        {
            base.Awake();
            if (FenraroKernel.Instance == null)
            {
                Observable.FromCoroutine(LoadKernelScene).Subscribe();
            }
            else
            {
                IsKernelLoaded = true;
            }
        }

        private IEnumerator LoadKernelScene()
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(_KernelScene, LoadSceneMode.Additive);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }

            IsKernelLoaded = true;
        }

        public static IEnumerator IEWaitToKernelLoaded()
        {
            while (!IsKernelLoaded)
            {
                yield return null;
            }
        }

        public static IObservable<Unit> WaitToKernelLoaded()
        {
            return Observable.FromCoroutine(SceneLoader.IEWaitToKernelLoaded);
        }
    }
}
