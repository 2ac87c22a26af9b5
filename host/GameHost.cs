// Host: does the Unity engine's part for the game and no more. It registers the three scenes, loads
// IntroScene as the engine loads the first scene of the build, runs the frames and passes a player's
// input, read as commands one a line (see README): wait, click, down / move / up, drag, key escape, show;
// and solve, the editor's part for the level designer's OneLineSolver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host.Scenes;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    public static class GameHost
    {
        public const int FramesPerSecond = 60;

        /// <summary>Frames per segment of a drag, each at the next interpolated point.</summary>
        public const int DragStepsPerSegment = 4;

        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly Regex RichTextTag = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");

        /// <summary>How much of the audio device's record has been told.</summary>
        static int _heard;

        /// <summary>Runs the commands of input to its end; the log and the answers go to output.</summary>
        public static void Run(TextReader input, TextWriter output, string prefsPath)
        {
            var previousOut = Console.Out;
            Console.SetOut(output);
            try
            {
                Start(prefsPath);
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    Execute(line);
                }
            }
            finally
            {
                Console.Out.Flush();
                Console.SetOut(previousOut);
            }
        }

        /// <summary>
        /// A fresh start, as a new process: the engine forgets everything, the game's statics are back at
        /// their start values, the scenes are registered and IntroScene loads.
        /// </summary>
        public static void Start(string prefsPath)
        {
            CultureInfo.CurrentCulture = Invariant;
            CultureInfo.DefaultThreadCurrentCulture = Invariant;
            EngineLoop.Reset();
            SceneBuilder.Forget();
            ForgetGameStatics();
            PlayerPrefs.FilePath = prefsPath;
            _heard = 0;

            SceneManager.RegisterScene(IntroScene.Name, IntroScene.Build);
            SceneManager.RegisterScene(KernelScene.Name, KernelScene.Build);
            SceneManager.RegisterScene(MainScene.Name, MainScene.Build);
            SceneManager.LoadScene(IntroScene.Name);
        }

        /// <summary>Static state of the game's scripts that a new process starts without.</summary>
        static void ForgetGameStatics()
        {
            ObvoTraKernel.EventAggregator = null;
            ObvoTraKernel.Instance = null;
            SceneLoader.IsKernelLoaded = false;
            IntroSceneLoader.LoadFirst = false;
            FenraroKernel.Instance = null;
            ScreenManager.Instance = null;
            PopupManager.Instance = null;
            PopupManager.Disposables = new CompositeDisposable();
            LevelManager.Instance = null;
            BaseGameRoot.Instance = null;
            AudioManager.Instance = null;
            AdsManager.Instance = null;
            AppConfigurationManager.Instance = null;
            RemoteSettingsHandler.remoteSettingsHandler = null;
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                EngineLoop.Step();
            }
        }

        /// <summary>One command line; '#' lines and empty lines are skipped.</summary>
        public static void Execute(string line)
        {
            var text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
            {
                return;
            }

            var output = Console.Out;
            output.WriteLine("> " + text);
            var parts = text.Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
            var args = parts.Skip(1).ToArray();
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        Expect(args.Length == 1, "wait SECONDS");
                        Frames((int) Math.Round(Number(args[0]) * FramesPerSecond));
                        break;
                    case "click":
                        Expect(args.Length == 1 || args.Length == 2, "click NAME [K]");
                        output.WriteLine(Click(args[0], args.Length == 2 ? (int) Number(args[1]) : 1));
                        break;
                    case "down":
                        Expect(args.Length == 2, "down X Y");
                        Pointer(Point(args, 0), true);
                        break;
                    case "move":
                        Expect(args.Length == 2, "move X Y");
                        Pointer(Point(args, 0), null);
                        break;
                    case "up":
                        Expect(args.Length == 0, "up");
                        Pointer(Input.mousePosition, false);
                        break;
                    case "drag":
                        Expect(args.Length >= 4 && args.Length % 2 == 0, "drag X1 Y1 X2 Y2 ...");
                        Drag(Enumerable.Range(0, args.Length / 2).Select(i => Point(args, i * 2)).ToList());
                        break;
                    case "key":
                        Expect(args.Length == 1 && args[0].ToLowerInvariant() == "escape", "key escape");
                        Input.PressKey(KeyCode.Escape);
                        EngineLoop.Step();
                        break;
                    case "show":
                        Expect(args.Length == 0, "show");
                        foreach (var shown in Show())
                        {
                            output.WriteLine(shown);
                        }
                        break;
                    case "solve":
                        Expect(args.Length == 0, "solve");
                        Solve();
                        break;
                    default:
                        output.WriteLine("error: unknown command '" + parts[0] + "' (wait, click, down, move, up, drag, key, show, solve)");
                        break;
                }
            }
            catch (FormatException e)
            {
                output.WriteLine("error: " + e.Message);
            }

            // What the player heard meanwhile (sounds and music, as the audio device played them).
            var played = AudioSource.PlayedLog;
            if (played.Count > _heard)
            {
                output.WriteLine("sound: " + string.Join(", ", played.Skip(_heard)));
                _heard = played.Count;
            }
        }

        /// <summary>
        /// The editor's part for OneLineSolver: an object whose Categories are every category of the loaded level
        /// database (each group's in order, then the daily pack), and its Solve(). A repaired solution stays in the
        /// loaded levels.
        /// </summary>
        public static void Solve()
        {
            var root = LevelManager.Instance as StandardLevelRoot;
            if (root == null || root.Database == null)
            {
                Console.Out.WriteLine("error: no level database loaded yet");
                return;
            }
            var categories = root.Database.CategoryGroups.SelectMany(g => g.Categories).Cast<OneLineCategory>().ToList();
            var calendar = Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
                .SelectMany(go => go.GetComponentsInChildren<CalendarRootView>(true)).FirstOrDefault();
            if (calendar != null && calendar.DailyCategory != null)
            {
                categories.Add(calendar.DailyCategory);
            }

            var solver = new GameObject("OneLineSolver").AddComponent<OneLineSolver>();
            solver.Categories = categories;
            solver.Solve();
            UnityEngine.Object.Destroy(solver.gameObject);
        }

        static void Expect(bool ok, string usage)
        {
            if (!ok)
            {
                throw new FormatException("usage: " + usage);
            }
        }

        static float Number(string text)
        {
            float value;
            if (!float.TryParse(text, NumberStyles.Float, Invariant, out value))
            {
                throw new FormatException("not a number: " + text);
            }
            return value;
        }

        static Vector3 Point(string[] args, int index)
        {
            return new Vector3(Number(args[index]), Number(args[index + 1]), 0);
        }

        /// <summary>Moves the mouse, presses (true) or releases (false) it, and runs a frame.</summary>
        public static void Pointer(Vector3 position, bool? pressed)
        {
            Input.SetMousePosition(position);
            if (pressed.HasValue)
            {
                Input.SetMouseButton(pressed.Value);
            }
            EngineLoop.Step();
        }

        /// <summary>Presses at the first point, moves through the others a frame per step, releases.</summary>
        public static void Drag(IList<Vector3> points)
        {
            Pointer(points[0], true);
            for (var i = 1; i < points.Count; i++)
            {
                for (var step = 1; step <= DragStepsPerSegment; step++)
                {
                    Pointer(Vector3.Lerp(points[i - 1], points[i], step / (float) DragStepsPerSegment), null);
                }
            }
            Pointer(points[points.Count - 1], false);
        }

        /// <summary>
        /// A tap on the k-th active button of that name (hierarchy order). The EventSystem sends the
        /// pointer down, up and click to every handler on its object, then a frame runs. Nothing happens
        /// when input is off, the button is not interactable, or something lies on top of it.
        /// </summary>
        public static string Click(string name, int k)
        {
            var prefix = "click " + name + (k != 1 ? " " + k : "") + ": ";
            var buttons = ActiveObjects().Select(go => go.GetComponent<Button>())
                .Where(b => b != null && b.name == name).ToList();
            if (k < 1 || k > buttons.Count)
            {
                return prefix + "no such button (" + buttons.Count + " active with that name)";
            }

            var button = buttons[k - 1];
            var eventSystem = EventSystem.current;
            if (eventSystem == null || !eventSystem.isActiveAndEnabled)
            {
                return prefix + "nothing happened (input is off: EventSystem disabled)";
            }
            if (!button.enabled || !button.IsInteractable())
            {
                return prefix + "nothing happened (not interactable)";
            }
            var blocker = BlockedBy(button);
            if (blocker != null)
            {
                return prefix + "nothing happened (covered by " + blocker + ")";
            }

            Console.Out.WriteLine(prefix + "clicked");
            var go = button.gameObject;
            var data = new PointerEventData(eventSystem) {button = PointerEventData.InputButton.Left};
            foreach (var handler in go.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(data);
            }
            foreach (var handler in go.GetComponents<IPointerUpHandler>())
            {
                handler.OnPointerUp(data);
            }
            foreach (var handler in go.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(data);
            }
            EngineLoop.Step();
            return prefix + "done";
        }

        /// <summary>
        /// What a tap on the button would hit instead, as the UI raycaster sees it: a CanvasGroup above it that
        /// lets no raycast through, or a full-screen raycast target drawn on top of it (a UI block, an interstitial).
        /// </summary>
        static string BlockedBy(Button button, Dictionary<Transform, int> order = null)
        {
            order = order ?? HierarchyOrder();
            if (!PassesRaycasts(button.transform))
            {
                return "a CanvasGroup that lets no taps through";
            }

            var buttonKey = DrawKey(button.transform, order);
            foreach (var go in order.Keys.Select(t => t.gameObject))
            {
                var graphic = go.GetComponent<Graphic>();
                if (graphic == null || !graphic.enabled || !graphic.raycastTarget || !IsFullScreen(go.transform)
                    || button.transform.IsChildOf(go.transform) || !PassesRaycasts(go.transform))
                {
                    continue;
                }
                if (DrawKey(go.transform, order) > buttonKey)
                {
                    return go.name;
                }
            }
            return null;
        }

        static Dictionary<Transform, int> HierarchyOrder()
        {
            var order = new Dictionary<Transform, int>();
            foreach (var go in ActiveObjects())
            {
                order[go.transform] = order.Count;
            }
            return order;
        }

        static bool PassesRaycasts(Transform transform)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>Canvas sorting order first, then hierarchy order (later children draw on top).</summary>
        static long DrawKey(Transform transform, Dictionary<Transform, int> order)
        {
            var canvas = transform.root.GetComponent<Canvas>();
            var sorting = canvas != null ? canvas.sortingOrder : 0;
            return (long) sorting * 1000000 + order[transform];
        }

        /// <summary>Stretched over its parent, and each parent up to the canvas likewise.</summary>
        static bool IsFullScreen(Transform transform)
        {
            for (var t = transform; t != null && t.GetComponent<Canvas>() == null; t = t.parent)
            {
                var rect = t as RectTransform;
                if (rect == null || rect.anchorMin != Vector2.zero || rect.anchorMax != Vector2.one || rect.sizeDelta != Vector2.zero)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// What the screen shows: the current screen, the open popup, the labels with their text, the
        /// buttons, the named images (Img...) with their sprite, and the objects with a 2D collider at their
        /// screen position (the vertices, and the board's hit box).
        /// </summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            var screenManager = ScreenManager.Instance;
            var screenType = screenManager != null ? screenManager.CurrentScreenType.Value : null;
            lines.Add("screen: " + (screenType != null ? screenType.Name : "none"));
            lines.Add("popup: " + (PopupManager.Instance != null ? PopupManager.Instance.CurrentPopup.ToString() : "none"));

            var objects = ActiveObjects().ToList();
            foreach (var go in objects)
            {
                var text = go.GetComponent<Text>();
                var textMesh = go.GetComponent<TextMeshProUGUI>();
                var value = text != null && text.enabled ? text.text : textMesh != null && textMesh.enabled ? textMesh.text : null;
                if (value != null)
                {
                    // Rendered as a player reads it: rich-text tags style the text and are not shown.
                    value = RichTextTag.Replace(value, "");
                }
                if (!string.IsNullOrEmpty(value))
                {
                    lines.Add("label: " + go.name + " = " + value.Replace("\n", "\\n"));
                }
            }
            var order = HierarchyOrder();
            foreach (var go in objects)
            {
                var button = go.GetComponent<Button>();
                if (button != null)
                {
                    var blocker = BlockedBy(button, order);
                    lines.Add("button: " + go.name + (button.IsInteractable() ? "" : " (not interactable)")
                        + (blocker != null ? " (covered by " + blocker + ")" : ""));
                }
            }
            foreach (var go in objects)
            {
                var image = go.GetComponent<Image>();
                if (image != null && go.name.StartsWith("Img") && image.sprite != null && image.sprite.name != "Blank")
                {
                    lines.Add("image: " + go.name + " = " + image.sprite.name);
                }
            }

            var camera = Camera.main;
            if (camera != null)
            {
                lines.AddRange(BoardArt(objects, camera));
            }
            var seen = new Dictionary<string, int>();
            foreach (var go in objects)
            {
                var collider = go.GetComponent<Collider2D>();
                if (collider == null || !collider.enabled || camera == null)
                {
                    continue;
                }
                var box = collider as BoxCollider2D;
                if (box != null && go.CompareTag("HitBox"))
                {
                    var center = go.transform.position + (Vector3) box.offset;
                    var half = Vector3.Scale((Vector3) box.size / 2, go.transform.lossyScale);
                    lines.Add("hitbox: " + go.name + " from " + ScreenPoint(camera, center - half) + " to " + ScreenPoint(camera, center + half));
                    continue;
                }
                int count;
                seen.TryGetValue(go.name, out count);
                seen[go.name] = ++count;
                lines.Add("vertex: " + go.name + " " + count + " at " + ScreenPoint(camera, go.transform.position));
            }
            return lines;
        }

        /// <summary>
        /// The board's art as the scene builds it: each edge's line (the sprite shows whether it is drawn: the
        /// default grey or a colour), a double edge's inner line and count, a one-way arrow; the hint's hand.
        /// </summary>
        static IEnumerable<string> BoardArt(List<GameObject> objects, Camera camera)
        {
            var count = 0;
            foreach (var go in objects)
            {
                if (go.name == "Edge(Clone)")
                {
                    var line = "edge: " + go.name + " " + ++count + " at " + ScreenPoint(camera, go.transform.position)
                        + " line " + SpriteName(go.transform.Find("Line1"));
                    var inner = SpriteName(go.transform.Find("Line2"));
                    if (inner != null)
                    {
                        line += ", inner " + inner;
                    }
                    var number = SpriteName(go.transform.Find("LineNumber"));
                    if (number != null)
                    {
                        line += ", " + number;
                    }
                    if (SpriteName(go.transform.Find("Lock")) != null)
                    {
                        line += ", one-way";
                    }
                    yield return line;
                }
                else if (go.name == "Pointer" && go.GetComponent<SpriteRenderer>() != null)
                {
                    yield return "pointer: " + SpriteName(go.transform) + " at " + ScreenPoint(camera, go.transform.position);
                }
            }
        }

        static string SpriteName(Transform transform)
        {
            var renderer = transform != null && transform.gameObject.activeInHierarchy ? transform.GetComponent<SpriteRenderer>() : null;
            return renderer != null && renderer.sprite != null ? renderer.sprite.name : null;
        }

        static string ScreenPoint(Camera camera, Vector3 world)
        {
            var p = camera.WorldToScreenPoint(world);
            return "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";
        }

        /// <summary>Active objects of the loaded scenes (and of DontDestroyOnLoad), in hierarchy order.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var roots = new List<GameObject>();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                roots.AddRange(SceneManager.GetSceneAt(i).GetRootGameObjects());
            }
            roots.AddRange(UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent == null && !roots.Contains(t.gameObject)).Select(t => t.gameObject));
            foreach (var root in roots)
            {
                foreach (var go in Walk(root.transform))
                {
                    yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Walk(Transform transform)
        {
            if (!transform.gameObject.activeSelf)
            {
                yield break;
            }
            yield return transform.gameObject;
            for (var i = 0; i < transform.childCount; i++)
            {
                foreach (var go in Walk(transform.GetChild(i)))
                {
                    yield return go;
                }
            }
        }
    }
}
