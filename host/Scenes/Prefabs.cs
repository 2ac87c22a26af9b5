// Host (engine's part): the prefab assets MainScene references (pooled views of the level lists and of the
// board). Built with GameObject.CreateAsset: outside any scene, never awoken; the pools Instantiate them.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes.SceneBuilder;

namespace Host.Scenes
{
    internal static class Prefabs
    {
        /// <summary>
        /// Every prefab root is a UI object of 900 × 160 unless the caller resizes it, as Level
        /// does.
        /// </summary>
        static GameObject UiAsset(string name)
        {
            var go = GameObject.CreateAsset(name);
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(900, 160);
            return go;
        }

        /// <summary>A lock mark with its caption (shown while the item is closed).</summary>
        static GameObject Mark(string name, Transform parent, string labelName, string caption)
        {
            // Marks are created active, at the default 200 × 80 size.
            var mark = UiObj(name, parent);
            Label(labelName, mark.transform, caption);
            return mark;
        }

        public static CategoryGroupView CategoryGroup()
        {
            var go = UiAsset("CategoryGroupView");
            var view = go.AddComponent<CategoryGroupView>();
            view.Button = Button("BtnGroup", go.transform);
            view.TxtName = Label("TxtGroupName", go.transform);
            view.TxtProgress = Label("TxtGroupProgress", go.transform);
            view.LockObject = Mark("Lock", go.transform, "TxtLocked", "Locked");
            return view;
        }

        public static CategoryView Category()
        {
            var go = UiAsset("CategoryView");
            var view = go.AddComponent<CategoryView>();
            view.CanvasGroup = go.AddComponent<CanvasGroup>();
            view.Button = Button("BtnPack", go.transform);
            view.TxtName = Label("TxtPackName", go.transform);
            view.TxtProgress = Label("TxtPackProgress", go.transform);
            view.ProgressFormat = "Stars {0}/{1}";
            view.LockObject = Mark("Lock", go.transform, "TxtLocked", "Locked");
            view.FinishedObject = Mark("Finished", go.transform, "TxtFinished", "Finished");
            return view;
        }

        public static LevelView Level()
        {
            var go = UiAsset("LevelView");
            ((RectTransform) go.transform).sizeDelta = new Vector2(180, 180);
            var view = go.AddComponent<LevelView>();
            view.CanvasGroup = go.AddComponent<CanvasGroup>();
            view.Button = Button("BtnLevel", go.transform);
            // The Image that Button added to BtnLevel serves as the level's Background.
            view.Background = view.Button.GetComponent<Image>();
            view.LockedSprite = Sprite("LevelLocked", new Color(0.4f, 0.4f, 0.4f));
            view.OpenSprite = Sprite("LevelOpen", new Color(0.2f, 0.45f, 0.8f));
            // Eight sprites, LevelDone0 to LevelDone7, one per palette colour.
            view.FinishedSprites = PaletteSprites("LevelDone");
            view.TxtNumber = Label("TxtLevelNumber", go.transform);
            view.LockObject = Mark("Lock", go.transform, "TxtLocked", "Locked");
            view.IndicateObject = Mark("Indicate", go.transform, "TxtCurrent", "Current");
            view.AwardObject = Mark("Award", go.transform, "TxtAward", "Gift");
            view.StarObjects = new List<GameObject> {Mark("Star", go.transform, "TxtStar", "*")};
            return view;
        }

        /// <summary>A vertex: collider on the root, the art (appear animator) and the pulse ring (waving animator).</summary>
        public static OneLine_VerticeView Vertice()
        {
            var go = GameObject.CreateAsset("Vertice");
            var view = go.AddComponent<OneLine_VerticeView>();
            // The collider is fetched, not added, so it must already be on the object once
            // OneLine_VerticeView is added; otherwise setting radius throws.
            go.GetComponent<CircleCollider2D>().radius = 0.3f;

            // Vertex0 in the palette's first colour is the same cached sprite PaletteSprites
            // returns at index 0 below.
            view.Renderer = SpriteObj("Body", go.transform, Sprite("Vertex0", Palette[0]), 10);
            view.Renderer.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            view.Sprites = PaletteSprites("Vertex");
            // Orders 10 (body), 9 (wave) and 8 (last indicator) keep the body on top; the body
            // appears by growing from zero in 0.3 s.
            view.AppearAnimator = ScaleInAnimator(view.Renderer.gameObject, Vector3.zero, 0.3f, false);

            var wave = SpriteObj("Wave", go.transform, Sprite("Ring", White), 9);
            wave.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            // The ring grows from 0.5 to its own 0.9 scale in 0.2 s and fades to 0 over 0.2 s in
            // its out part.
            var waving = ScaleInAnimator(wave.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f, true);
            waving.FadeOut = true;
            waving.FadeOutTo = 0;
            waving.FadeOutTime = 0.2f;
            waving.FadeOutEase = Ease.OutQuad;
            view.WavingAnimator = waving;

            // Inactive at first and scaled to 0.8.
            view.LastIndicator = SpriteObj("Last", go.transform, Sprite("Ring", White), 8, false).gameObject;
            view.LastIndicator.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            return view;
        }

        /// <summary>An edge: its line (and the inner line and count of a double edge) and the lock arrow.</summary>
        public static OneLine_EdgeView Edge()
        {
            var go = GameObject.CreateAsset("Edge");
            var view = go.AddComponent<OneLine_EdgeView>();
            view.DefaultLineSprite = Sprite("LineDefault", new Color(0.69f, 0.75f, 0.77f), 200, 20);
            view.LineSprites = PaletteSprites("Line", 200, 20);
            // Number2, at index 1, is LineNumber's starting sprite.
            view.NumberSprites = new[] {Sprite("Number1", White, 32, 32), Sprite("Number2", White, 32, 32)};
            // Line1 and Line2 both start with the grey default line; Line2 (order 2) draws over
            // Line1, and the number and lock arrow (order 3) over both.
            view.Line1 = SpriteObj("Line1", go.transform, view.DefaultLineSprite, 1);
            view.Line2 = SpriteObj("Line2", go.transform, view.DefaultLineSprite, 2);
            view.LineNumber = SpriteObj("LineNumber", go.transform, view.NumberSprites[1], 3);
            view.Lock = SpriteObj("Lock", go.transform, Sprite("Arrow", White, 32, 32), 3);
            view.LineWidth = 0.5f;
            return view;
        }
    }
}
