// Host (engine's part): the IntroScene, built as its scene file holds it. IntroSceneLoader loads the kernel
// scene, plays its animators, loads MainScene while its progress bar fills, fades its interstitial in and
// unloads this scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes.SceneBuilder;

namespace Host.Scenes
{
    internal static class IntroScene
    {
        public const string Name = "IntroScene";

        public static void Build()
        {
            // Its own camera and listener; MainScene's camera is the tagged main one.
            var cameraGo = Root("IntroCamera");
            cameraGo.transform.position = new Vector3(0, 0, -10);
            var camera = cameraGo.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 6.4f;
            cameraGo.AddComponent<AudioListener>();

            var loaderGo = Root("IntroSceneLoader");
            var loader = loaderGo.AddComponent<IntroSceneLoader>();

            var canvas = CanvasRoot("IntroCanvas", 10).transform;
            Image("Background", canvas, Dark, true);

            var logo = Image("ImgLogo", canvas, Palette[1]);
            ((RectTransform) logo.transform).anchoredPosition = new Vector2(0, 300);
            var logoAnim = ScaleInAnimator(logo.gameObject, Vector3.zero, 0.5f, true);
            logoAnim.FadeOut = true;
            logoAnim.FadeOutTo = 0;
            logoAnim.FadeOutTime = 0.3f;

            var title = Label("TxtTitle", canvas, "One Line");
            ((RectTransform) title.transform).anchoredPosition = new Vector2(0, 100);
            var titleAnim = FadeAnimator(title.gameObject, 0.4f);

            // Switched on by the loader once MainScene is in (OnStartActives).
            var progress = UiObj("Progress", canvas, new Vector2(0, -500), new Vector2(600, 60));
            progress.SetActive(false);
            var fill = Image("ImgProgressFill", progress.transform, Palette[2], true);
            fill.type = UnityEngine.UI.Image.Type.Filled;
            fill.fillAmount = 0;
            var fillBinding = fill.gameObject.AddComponent<ImageFillBinding>();
            fillBinding.View = loader;
            fillBinding.PropertyName = "Progress";
            BoundLabel("TxtProgress", progress.transform, loader, "Progress", "Loading {0}", 0, "0%");

            var interstitial = Image("Interstitial", canvas, Color.black, true, true);
            interstitial.gameObject.AddComponent<CanvasGroup>();
            var interstitialAnim = FadeAnimator(interstitial.gameObject, 0.3f);
            interstitialAnim.FadeOut = false;

            loader.Animators = new List<BaseRxAnimator> {logoAnim, titleAnim};
            loader.OnStartActives = new[] {progress};
            loader.Interstitial = interstitialAnim;
            loader.LoadingTime = 1f;
            loader.DelayAfter = 0.2f;

            Activate();
        }
    }
}
