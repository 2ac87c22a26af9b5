// Host (engine's part): small helpers that build scene objects the way a scene file holds them.
// A scene's roots are built inactive and switched on at the end, so every component has its field
// values and references before its Awake, as after Unity's deserialisation.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    internal static class SceneBuilder
    {
        /// <summary>
        /// Roots waiting for Activate, and the sprite cache keyed by name; as static fields both
        /// outlive each Build until Forget clears them.
        /// </summary>
        static readonly List<GameObject> PendingRoots = new List<GameObject>();
        static readonly Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

        public static readonly Color White = Color.white;
        public static readonly Color Dark = new Color(0.1f, 0.12f, 0.16f, 1f);

        /// <summary>The eight colours of the board (drag line, vertices, edges); index = colour index.</summary>
        public static readonly Color[] Palette =
        {
            new Color(0.90f, 0.22f, 0.21f), new Color(0.12f, 0.53f, 0.90f), new Color(0.26f, 0.63f, 0.28f),
            new Color(1.00f, 0.70f, 0.00f), new Color(0.56f, 0.14f, 0.67f), new Color(0.00f, 0.67f, 0.76f),
            new Color(0.96f, 0.49f, 0.00f), new Color(0.91f, 0.12f, 0.39f)
        };

        /// <summary>
        /// After this, Sprite calls create new sprites even for names used before.
        /// </summary>
        public static void Forget()
        {
            PendingRoots.Clear();
            Sprites.Clear();
        }

        /// <summary>A scene root, inactive until Activate.</summary>
        public static GameObject Root(string name, bool rect = false)
        {
            // rect gives the root a RectTransform, which CanvasRoot needs.
            var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            // Inactive from the start, so no component added to it or its children wakes before
            // Activate.
            go.SetActive(false);
            PendingRoots.Add(go);
            return go;
        }

        /// <summary>Switches the roots built so far on, in build order (Awake, OnEnable as a scene load does).</summary>
        public static void Activate()
        {
            // Copies and clears first: SetActive(true) runs Awake and OnEnable at once, and a root
            // created during them lands in the emptied list for a later Activate instead of
            // changing the list being walked.
            var roots = new List<GameObject>(PendingRoots);
            PendingRoots.Clear();
            foreach (var root in roots)
            {
                root.SetActive(true);
            }
        }

        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the new object at local position zero, identity
            // rotation and scale one under the parent.
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            var go = Obj(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A UI object (RectTransform); stretch fills its parent.</summary>
        public static GameObject UiObj(string name, Transform parent, bool stretch = false, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rt = (RectTransform) go.transform;
            // Stretch sets the anchors to the parent's corners with zero size delta, so the rect
            // equals the parent's; otherwise it is 200 × 80 around the parent's centre, the
            // default anchor.
            if (stretch)
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.sizeDelta = Vector2.zero;
            }
            else
            {
                rt.sizeDelta = new Vector2(200, 80);
            }
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Position and size replace the 200 × 80 default; with centre anchors, (0, 800) is 800
        /// units above the parent's centre.
        /// </summary>
        public static GameObject UiObj(string name, Transform parent, Vector2 anchoredPosition, Vector2 size)
        {
            var go = UiObj(name, parent);
            var rt = (RectTransform) go.transform;
            rt.anchoredPosition = anchoredPosition;
            rt.sizeDelta = size;
            return go;
        }

        /// <summary>A screen-space canvas root, drawn above canvases of lower order.</summary>
        public static GameObject CanvasRoot(string name, int sortingOrder)
        {
            // Overlay canvases draw by sortingOrder, the highest on top; MainScene uses 0, 50 and
            // 100.
            var go = Root(name, true);
            var canvas = go.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = sortingOrder;
            go.AddComponent<CanvasScaler>();
            go.AddComponent<GraphicRaycaster>();
            var rt = (RectTransform) go.transform;
            rt.sizeDelta = new Vector2(1080, 1920);
            return go;
        }

        public static Image Image(string name, Transform parent, Color color, bool stretch = false, bool raycast = false, bool active = true)
        {
            var go = UiObj(name, parent, stretch, active);
            var image = go.AddComponent<Image>();
            // All images share the cached Blank sprite, tinted by color; raycastTarget defaults to
            // false, so plain images take no pointer hits.
            image.sprite = Sprite("Blank", White);
            image.color = color;
            image.raycastTarget = raycast;
            return image;
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            var go = UiObj(name, parent, false, active);
            var label = go.AddComponent<Text>();
            label.text = text;
            label.color = White;
            // Labels never take pointer hits; their text defaults to empty.
            label.raycastTarget = false;
            return label;
        }

        /// <summary>A button with its image and click sound; the listener is what the inspector's OnClick holds.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            var go = UiObj(name, parent, false, active);
            var image = go.AddComponent<Image>();
            // Every button uses the one cached Button sprite, so this colour counts only when the
            // sprite is first created.
            image.sprite = Sprite("Button", new Color(0.2f, 0.45f, 0.8f));
            image.raycastTarget = true;
            var button = go.AddComponent<Button>();
            button.targetGraphic = image;
            go.AddComponent<OnClickSound>();
            // A null onClick leaves the button's OnClick list empty.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        /// <summary>A label whose text follows a reactive field of a view (GenericTextBindingComponent).</summary>
        public static Text BoundLabel(string name, Transform parent, FenraroView view, string property,
            string displayFormat = "{0}", int numberAdd = 0, string toStringFormat = "")
        {
            var label = Label(name, parent);
            // The property is named by a string, so renaming the view's field is not caught at
            // compile time.
            var binding = label.gameObject.AddComponent<GenericTextBindingComponent>();
            binding.View = view;
            binding.PropertyName = property;
            binding.DisplayFormat = displayFormat;
            binding.NumberAdd = numberAdd;
            binding.ToStringFormat = toStringFormat;
            return label;
        }

        /// <summary>A ViewPropertyToggleBinding on host driving the given actions from one view field.</summary>
        public static ViewPropertyToggleBinding ToggleBinding(GameObject host, FenraroView view, string property,
            MyEnumCondition condition, int conditionValue, params BaseToggleBindingAction[] actions)
        {
            var binding = host.AddComponent<ViewPropertyToggleBinding>();
            // One ViewPropertyToggle for the single view field; the actions are copied into a new
            // list.
            binding.Bindings = new List<ViewPropertyToggle>
            {
                new ViewPropertyToggle {View = view, PropertyName = property, Conditon = condition, ConditionValue = conditionValue}
            };
            binding.Triggers = new List<BaseToggleBindingAction>(actions);
            return binding;
        }

        /// <summary>A blank placeholder sprite of one colour, shared by name.</summary>
        public static Sprite Sprite(string name, Color color, int width = 64, int height = 64)
        {
            Sprite sprite;
            // Width, height and colour matter only on the first call for a name; later calls get
            // the cached sprite whatever they pass, so two Sprite("HandUp", White) calls yield one
            // instance.
            if (!Sprites.TryGetValue(name, out sprite))
            {
                sprite = UnityEngine.Sprite.Placeholder(width, height, color);
                sprite.name = name;
                Sprites[name] = sprite;
            }
            return sprite;
        }

        public static Sprite[] PaletteSprites(string prefix, int width = 64, int height = 64)
        {
            // One sprite per palette colour, named prefix plus index: Line with 200 × 20 gives
            // Line0 to Line7.
            var sprites = new Sprite[Palette.Length];
            for (var i = 0; i < Palette.Length; i++)
            {
                sprites[i] = Sprite(prefix + i, Palette[i], width, height);
            }
            return sprites;
        }

        public static SpriteRenderer SpriteObj(string name, Transform parent, Sprite sprite, int sortingOrder = 0, bool active = true)
        {
            var go = Obj(name, parent, active);
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = sprite;
            renderer.sortingOrder = sortingOrder;
            return renderer;
        }

        // Animator set-ups as they sit in the scenes.

        /// <summary>Slides in from an offset (anchored position for UI, local position otherwise) and back out.</summary>
        public static RxAnimator SlideAnimator(GameObject go, Vector3 offset, float time = 0.3f, bool deactiveAfterOut = true)
        {
            var anim = go.AddComponent<RxAnimator>();
            anim.DeactiveAfterOut = deactiveAfterOut;
            anim.MoveIn = true;
            anim.MoveInType = AnimatorMoveType.SpecificPosition;
            // Positions are read now, so the object must already be placed before this call.
            anim.MoveInFrom = go.transform.localPosition + offset;
            anim.MoveInTime = time;
            anim.MoveInEase = Ease.OutQuad;
            anim.MoveOut = true;
            anim.MoveOutType = AnimatorMoveType.SpecificPosition;
            anim.MoveOutTo = go.transform.localPosition + offset;
            anim.MoveOutTime = time;
            anim.MoveOutEase = Ease.InQuad;
            // UI objects move in anchored space, so the local-position values are replaced by
            // anchored position plus offset with z 0: the header at (0, 800) with offset (0, 400)
            // gets (0, 1200, 0) for both in and out.
            if (go.transform is RectTransform)
            {
                var anchored = ((RectTransform) go.transform).anchoredPosition;
                anim.MoveInFrom = new Vector3(anchored.x + offset.x, anchored.y + offset.y, 0);
                anim.MoveOutTo = anim.MoveInFrom;
            }
            return anim;
        }

        /// <summary>Fades a CanvasGroup (added when missing) in from 0 and out to 0.</summary>
        public static RxAnimator FadeAnimator(GameObject go, float time = 0.3f, bool deactiveAfterOut = true)
        {
            // A CanvasGroup is added only when nothing that can fade (CanvasGroup, Graphic or
            // SpriteRenderer) is on the object; a bare container such as a screen body gets one.
            if (go.GetComponent<CanvasGroup>() == null && go.GetComponent<Graphic>() == null && go.GetComponent<SpriteRenderer>() == null)
            {
                go.AddComponent<CanvasGroup>();
            }
            var anim = go.AddComponent<RxAnimator>();
            anim.DeactiveAfterOut = deactiveAfterOut;
            anim.FadeIn = true;
            anim.FadeInFrom = 0;
            anim.FadeInTime = time;
            anim.FadeInEase = Ease.OutQuad;
            anim.FadeOut = true;
            anim.FadeOutTo = 0;
            anim.FadeOutTime = time;
            anim.FadeOutEase = Ease.InQuad;
            return anim;
        }

        /// <summary>A popup's own animator: scales up a little while fading in, the reverse out.</summary>
        public static RxAnimator PopupAnimator(GameObject go)
        {
            // Starts from FadeAnimator at 0.25 s, then shortens the fade out to 0.2 s and adds a
            // scale from 0.8 in and back to 0.8 out, with OutBack and InBack easing.
            var anim = FadeAnimator(go, 0.25f);
            anim.FadeOutTime = 0.2f;
            anim.ScaleIn = true;
            anim.ScaleInFrom = new Vector3(0.8f, 0.8f, 1f);
            anim.ScaleInTime = 0.25f;
            anim.ScaleInEase = Ease.OutBack;
            anim.ScaleOut = true;
            anim.ScaleOutTo = new Vector3(0.8f, 0.8f, 1f);
            anim.ScaleOutTime = 0.2f;
            anim.ScaleOutEase = Ease.InBack;
            return anim;
        }

        /// <summary>Grows from a scale to the object's own (the in part only).</summary>
        public static RxAnimator ScaleInAnimator(GameObject go, Vector3 from, float time, bool deactiveAfterOut)
        {
            // Only the in part is set; callers that need an out part, such as the press ring and
            // the vertex wave, add it themselves.
            var anim = go.AddComponent<RxAnimator>();
            anim.DeactiveAfterOut = deactiveAfterOut;
            anim.ScaleIn = true;
            anim.ScaleInFrom = from;
            anim.ScaleInTime = time;
            anim.ScaleInEase = Ease.OutBack;
            return anim;
        }
    }
}
