// Host (engine's part): the MainScene (loaded additively by IntroSceneLoader), built as its scene file holds
// it: camera, EventSystem, MainSceneLoader, the game root with its board, the level root with its database,
// the screens with their buttons and labels, the popups and the calendar.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Scenes.SceneBuilder;

namespace Host.Scenes
{
    internal static partial class MainScene
    {
        public const string Name = "MainScene";

        /// <summary>Orthographic size of the main camera at 9:16 (world units from the centre to the top).</summary>
        public const float CameraSize = 6.4f;

        /// <summary>
        /// Filled at the start of Build and read by the helpers below (BuildBoard and BuildPlay use
        /// _game, the screen builders write parent transforms into _levelRoot); Build clears them
        /// again once the scene is wired.
        /// </summary>
        static OneLine_GameRootView _game;
        static StandardLevelRoot _levelRoot;
        static PopupManager _popups;

        public static void Build()
        {
            OneLineCategory daily;
            // Load returns the database that goes to the level root and hands back the daily
            // category through out; that category is passed to BuildCalendar.
            var database = LevelData.Load(out daily);

            var cameraGo = Root("Main Camera");
            cameraGo.tag = "MainCamera";
            // Ten units back on z keeps the board, built at z 0 with its edges at 0.1, in front of
            // the camera.
            cameraGo.transform.position = new Vector3(0, 0, -10);
            var camera = cameraGo.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = CameraSize;
            // The listener is kept for MainSceneLoader below. The width the next list keeps is 2 ×
            // size × aspect: 2 × 6.4 × 9/16, 2 × 7.8 × 9/19.5 and 2 × 4.8 × 3/4 all give 7.2.
            var listener = cameraGo.AddComponent<AudioListener>();
            // Same width (7.2 units) on every phone shape.
            cameraGo.AddComponent<CameraSizeByResolution>().Conditions = new List<CameraSizeByResolutionCondition>
            {
                new CameraSizeByResolutionCondition {Aspect = 9f / 16f, Size = CameraSize},
                new CameraSizeByResolutionCondition {Aspect = 9f / 19.5f, Size = 7.8f},
                new CameraSizeByResolutionCondition {Aspect = 3f / 4f, Size = 4.8f}
            };

            // This same EventSystem is handed to the screen manager further down.
            var eventSystem = Root("EventSystem").AddComponent<EventSystem>();
            Root("MainSceneLoader").AddComponent<MainSceneLoader>().Listener = listener;
            Root("OnEventActiveManager").AddComponent<OnEventActiveManager>();

            // Created before the board and screens are built, because BuildBoard, BuildMenu and
            // the other screen builders write into these components.
            _game = Root("GameRoot").AddComponent<OneLine_GameRootView>();
            _levelRoot = Root("LevelRoot").AddComponent<StandardLevelRoot>();
            _popups = Root("PopupManager").AddComponent<PopupManager>();
            var screenManager = Root("ScreenManager").AddComponent<ScreenManager>();

            // The board comes first because BuildPlay lists it in the play screen's ScreenActives.
            var board = BuildBoard(camera);

            // Sorting orders 0, 50 and 100 stack the screens under the popups, and both under the
            // interstitial screen on TopCanvas.
            var screenCanvas = CanvasRoot("ScreenCanvas", 0).transform;
            var menu = BuildMenu(screenCanvas);
            var categories = BuildCategorySelect(screenCanvas);
            var levels = BuildLevelSelect(screenCanvas);
            var play = BuildPlay(screenCanvas, board);
            var calendar = BuildCalendar(screenCanvas, daily);

            BuildPopups(CanvasRoot("PopupCanvas", 50));

            var top = CanvasRoot("TopCanvas", 100).transform;
            // A full-canvas black image with raycastTarget on, so it can catch pointer input over
            // the screens; its CanvasGroup becomes the manager's InterstitialScreen.
            var interstitial = Image("InterstitialScreen", top, Color.black, true, true);
            screenManager.InterstitialScreen = interstitial.gameObject.AddComponent<CanvasGroup>();
            screenManager.Interstitial = true;
            screenManager.InterstitialTime = 0.35f;
            // Every screen built above is listed; the menu is also the start screen.
            screenManager.SubScreens = new List<BaseSubScreen> {menu, categories, levels, play, calendar};
            screenManager.StartScreen = menu;
            screenManager.EventSystem = eventSystem;

            _levelRoot.Database = database;
            _levelRoot.ScreenInitType = LevelScreenInitType.SequentialAppear;
            // LevelPrefab is 180 × 180, the same as the LevelGrid cell size set in
            // BuildLevelSelect.
            _levelRoot.CategoryGroupPrefab = Prefabs.CategoryGroup();
            _levelRoot.CategoryPrefab = Prefabs.Category();
            _levelRoot.LevelPrefab = Prefabs.Level();

            // Every root above was made inactive by Root or CanvasRoot; switching them on only now
            // lets each component's Awake and OnEnable see the fields set above, so an assignment
            // moved after this line would arrive too late.
            Activate();
            // Clearing the fields drops this static class's hold on the scene's components once
            // they are wired.
            _game = null;
            _levelRoot = null;
            _popups = null;
        }

        /// <summary>
        /// The board in world space under the game root: vertices, edges, drag line and hint pointer share
        /// VerticeParent's frame; the HitBox collider covers the play area. The board shows with the play screen.
        /// </summary>
        static GameObject BuildBoard(Camera camera)
        {
            var game = _game;
            var root = game.transform;
            var board = Obj("Board", root);
            // The board starts 8 units right of its place: with the 7.2-unit view (3.6 each side
            // of centre) and the 7.2-unit hit box, its left edge begins at 8 − 3.6 = 4.4, past the
            // right edge of the view.
            var boardAnim = SlideAnimator(board, new Vector3(8f, 0, 0), 0.4f, false);

            var hitBox = Obj("HitBox", board.transform);
            hitBox.tag = "HitBox";
            // 7.2 matches the camera width; at 9:16 the 9-unit height covers most of the 12.8
            // units (2 × 6.4) the camera shows.
            hitBox.AddComponent<BoxCollider2D>().size = new Vector2(7.2f, 9f);

            var verticeParent = Obj("VerticeParent", board.transform).transform;
            // Edges sit 0.1 further along z than the vertices and under VerticeParent, so both
            // move with one frame.
            var edgeParent = Obj("EdgeParent", verticeParent, new Vector3(0, 0, 0.1f)).transform;

            // The drag line starts inactive; its sorting orders 4 and 5 draw it above the edge
            // sprites (1 to 3) and below the vertex sprites (8 to 10) built in Prefabs.
            var dragLine = Obj("DragLine", verticeParent, false).AddComponent<Line2D>();
            // Start and End share this one cached 32 × 32 sprite.
            var end = Sprite("Dot", White, 32, 32);
            dragLine.Start = SpriteObj("Start", dragLine.transform, end, 5);
            dragLine.Line = SpriteObj("Line", dragLine.transform, Sprite("DragLine", White, 100, 20), 4);
            dragLine.End = SpriteObj("End", dragLine.transform, end, 5);
            dragLine.LineWidth = 0.4f;

            var pointerGo = Obj("CursorPointer", verticeParent);
            var cursor = pointerGo.AddComponent<CursorPointer>();
            // The pointer (order 20) and its press ring (19) draw above everything else on the
            // board; the renderer starts inactive.
            var pointerRenderer = SpriteObj("Pointer", pointerGo.transform, Sprite("HandUp", White), 20, false);
            cursor.Pointer = pointerRenderer.transform;
            cursor.PointerRenderer = pointerRenderer;
            cursor.PointerRealseSprite = Sprite("HandDown", White);
            // Sprite caches by name, so this is the same HandUp sprite the renderer starts with.
            cursor.PointerHoldSprite = Sprite("HandUp", White);
            var press = SpriteObj("Press", pointerRenderer.transform, Sprite("Ring", White), 19);
            // The press ring grows from half its scale in 0.15 s and, with the out part added
            // below, shrinks back to half in 0.15 s.
            var pressAnim = ScaleInAnimator(press.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.15f, true);
            pressAnim.ScaleOut = true;
            pressAnim.ScaleOutTo = new Vector3(0.5f, 0.5f, 1f);
            pressAnim.ScaleOutTime = 0.15f;
            cursor.OnMouseAnimators = new List<BaseRxAnimator> {pressAnim};

            game.Camera = camera;
            game.PoolContainer = Obj("PoolContainer", root).transform;
            game.VerticeParent = verticeParent;
            game.EdgeParent = edgeParent;
            game.VerticePrefab = Prefabs.Vertice();
            game.EdgePrefab = Prefabs.Edge();
            game.Pointer = cursor;
            game.DragLine = dragLine;
            // Eight sprites, DragLine0 to DragLine7, one per palette colour; their names differ
            // from the DragLine sprite above, so the cache keeps them apart.
            game.DragLineSprites = PaletteSprites("DragLine");
            // Only the board's slide plays when a game starts; the intro and star lists are left
            // empty.
            game.StartGameAnimators = new List<BaseRxAnimator> {boardAnim};
            game.IntroAnimators = new List<BaseRxAnimator>();
            game.StarAnimators = new List<BaseRxAnimator>();
            return board;
        }

        /// <summary>
        /// A screen: its object under the screen canvas, a Container with a header and a body, each
        /// with the animator the screen plays in and out.
        /// </summary>
        static T Screen<T>(Transform canvas, string name, out Transform header, out Transform body) where T : BaseSubScreen
        {
            // The screen object and its Container both stretch to fill the canvas.
            var go = UiObj(name, canvas, true);
            var screen = go.AddComponent<T>();
            var container = UiObj("Container", go.transform, true);
            Image("Background", container.transform, Dark, true);
            var headerGo = UiObj("Header", container.transform, new Vector2(0, 800), new Vector2(1080, 300));
            var bodyGo = UiObj("Body", container.transform, true);
            // The header spans anchored y 650 to 950 in a canvas whose top is at 960; its slide
            // starts 400 higher, at 1200, so it enters from above the top edge. The body has no
            // graphic, so FadeAnimator gives it a CanvasGroup to fade.
            var headerAnim = SlideAnimator(headerGo, new Vector3(0, 400, 0));
            var bodyAnim = FadeAnimator(bodyGo);
            screen.Container = container;
            // Empty by default; BuildPlay replaces it with the board.
            screen.ScreenActives = new GameObject[0];
            // Both lists hold the same two components; each RxAnimator carries its in and its out
            // settings.
            screen.InAnims = new List<BaseRxAnimator> {headerAnim, bodyAnim};
            screen.OutAnims = new List<BaseRxAnimator> {headerAnim, bodyAnim};
            header = headerGo.transform;
            body = bodyGo.transform;
            return screen;
        }

        static ScreenChangeButton ScreenButton(string name, Transform parent, ScreenChangeButton.ScreenEnum screen)
        {
            // The target screen is the ScreenEnum value; no click listener is passed to Button.
            var change = Button(name, parent).gameObject.AddComponent<ScreenChangeButton>();
            change.Screen = screen;
            return change;
        }

        static MenuScreen BuildMenu(Transform canvas)
        {
            Transform header, body;
            var screen = Screen<MenuScreen>(canvas, "MenuScreen", out header, out body);
            Label("TxtTitle", header, "One Line");
            // Hands the level root its CategoryGroupParent, which is why _levelRoot must exist
            // before BuildMenu runs.
            _levelRoot.CategoryGroupParent = UiObj("GroupList", body, new Vector2(0, 200), new Vector2(900, 600)).transform;
            ScreenButton("BtnPlay", body, ScreenChangeButton.ScreenEnum.Category);
            ScreenButton("BtnCalendar", body, ScreenChangeButton.ScreenEnum.Calendar);
            // Settings opens a popup through ShowPopupButton instead of changing screens.
            Button("BtnSettings", body).gameObject.AddComponent<ShowPopupButton>().PopupEnum = PopupEnum.Settings;
            return screen;
        }

        static CategorySelectScreen BuildCategorySelect(Transform canvas)
        {
            Transform header, body;
            var screen = Screen<CategorySelectScreen>(canvas, "CategorySelectScreen", out header, out body);
            ScreenButton("BtnBack", header, ScreenChangeButton.ScreenEnum.Menu);
            // Both labels read fields of _levelRoot by string name; TotalStar is shown as Stars:
            // followed by the value.
            BoundLabel("TxtGroupName", header, _levelRoot, "CategoryGroupName");
            BoundLabel("TxtTotalStar", header, _levelRoot, "TotalStar", "Stars: {0}");
            _levelRoot.CategoryParent = UiObj("CategoryList", body, new Vector2(0, -200), new Vector2(900, 1200)).transform;
            return screen;
        }

        static LevelSelectScreen BuildLevelSelect(Transform canvas)
        {
            Transform header, body;
            var screen = Screen<LevelSelectScreen>(canvas, "LevelSelectScreen", out header, out body);
            ScreenButton("BtnBack", header, ScreenChangeButton.ScreenEnum.Category);
            BoundLabel("TxtCategoryName", header, _levelRoot, "CategoryName");
            var scroll = UiObj("LevelScroll", body, new Vector2(0, -200), new Vector2(900, 1200));
            // The grid fills its 900 × 1200 scroll area; 180 cells with 30 spacing fit 4 per row
            // (4 × 180 + 3 × 30 = 810, a fifth would need 1020).
            var grid = UiObj("LevelGrid", scroll.transform, Vector2.zero, new Vector2(900, 1200));
            var layout = grid.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(180, 180);
            layout.spacing = new Vector2(30, 30);
            _levelRoot.LevelParent = grid.transform;
            return screen;
        }

        static PlayScreen BuildPlay(Transform canvas, GameObject board)
        {
            var game = _game;
            Transform header, body;
            var screen = Screen<PlayScreen>(canvas, "PlayScreen", out header, out body);
            // The board is listed as this screen's ScreenActives; every other screen keeps the
            // empty array.
            screen.ScreenActives = new[] {board};

            ScreenButton("BtnBack", header, ScreenChangeButton.ScreenEnum.Level);
            var categoryName = BoundLabel("TxtCategoryName", header, _levelRoot, "CategoryName");
            var dailyTitle = Label("TxtDailyTitle", header, "Daily Challenge");
            BoundLabel("TxtLevel", header, game, "LevelId", "Level {0}", 1);
            // Pause, undo, replay and hint call methods of this game root instance directly, bound
            // when the scene is built.
            Button("BtnPause", header, game.GameRoot_Pause);
            // The header tells a daily challenge from a pack level.
            ToggleBinding(header.gameObject, game, "OnDailyQuest", MyEnumCondition.True, 0,
                dailyTitle.gameObject.AddComponent<ToggleBindingSetActive>(),
                Reversed(categoryName.gameObject.AddComponent<ToggleBindingSetActive>()));

            // At anchored y −800 the footer is the bottom strip of the body.
            var footer = UiObj("Footer", body, new Vector2(0, -800), new Vector2(1080, 240)).transform;
            Button("BtnUndo", footer, game.GameRoot_Undo);
            Button("BtnReplay", footer, game.GameRoot_Replay);
            var hint = Button("BtnHint", footer, game.GameRoot_Hint);
            BoundLabel("TxtHint", hint.transform, game, "HintCount");
            // No hint left: the button does nothing until a gift or a video brings one.
            ToggleBinding(hint.gameObject, game, "HintCount", MyEnumCondition.Greater, 0,
                hint.gameObject.AddComponent<ToggleBindingSetInteracable>());

            // The guide of a GuideHint level points at the hint button.
            var guide = UiObj("GuideHint", footer, new Vector2(0, 200), new Vector2(600, 100));
            Label("TxtGuide", guide.transform, "Tap the hint button to see the way");
            // The guide starts hidden; its binding sits on the always active hint button because
            // components on an inactive object do not run in Unity.
            guide.SetActive(false);
            ToggleBinding(hint.gameObject, game, "GuideHint", MyEnumCondition.True, 0,
                guide.AddComponent<ToggleBindingSetActive>());

            // The ad offer: shown for a while after 15 s of play when a video is ready.
            var offer = UiObj("OfferAds", body, new Vector2(0, -550), new Vector2(900, 200));
            Image("Panel", offer.transform, new Color(0, 0, 0, 0.8f), true);
            Label("TxtOfferAds", offer.transform, "Watch a video for a free hint");
            // The watch button requests that a video ad be shown.
            var watch = Button("BtnWatchVideo", offer.transform).gameObject.AddComponent<RequestAdsButton>();
            watch.AdsType = AdsType.Video;
            watch.Request = AdsRequestEnum.Show;
            // The offer has no graphic of its own, so PopupAnimator adds a CanvasGroup; the game
            // root gets this animator as RxOfferAds.
            var offerAnim = PopupAnimator(offer);
            offerAnim.DelayBeforeOut = 5f;
            game.RxOfferAds = offerAnim;
            return screen;
        }

        static BaseToggleBindingAction Reversed(BaseToggleBindingAction action)
        {
            // Sets Reverse and returns the same instance, so it can wrap an AddComponent call
            // inside ToggleBinding's argument list.
            action.Reverse = true;
            return action;
        }

        /// <summary>The daily challenge: month title, 6 x 7 day cells, the selected date, the month's trophy.</summary>
        static CalendarScreen BuildCalendar(Transform canvas, OneLineCategory daily)
        {
            Transform header, body;
            var screen = Screen<CalendarScreen>(canvas, "CalendarScreen", out header, out body);
            ScreenButton("BtnBack", header, ScreenChangeButton.ScreenEnum.Menu);

            var calendarGo = UiObj("Calendar", body, true);
            var calendar = calendarGo.AddComponent<OneLine_CalendarRootView>();
            // The daily category from LevelData.Load feeds the calendar.
            calendar.DailyCategory = daily;

            // Header labels use .NET date formats: MMMM yyyy shows the full month name and a
            // four-digit year.
            DateLabel("TxtMonth", header, calendar, "MMMM yyyy");
            // Previous and next month publish AddMonth −1 and +1.
            MonthButton("BtnPrevMonth", header, -1);
            MonthButton("BtnNextMonth", header, 1);

            // 980 × 840 holds exactly 7 columns and 6 rows of 140-unit cells; the column count is
            // fixed by DaysPerWeek.
            var days = UiObj("Days", calendarGo.transform, new Vector2(0, 100), new Vector2(980, 840));
            var grid = days.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(140, 140);
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = CalendarRootView.DaysPerWeek;
            calendar.Items = new List<CalendarItemView>();
            // Cells are added in grid order, so Items[i] is the i-th cell from left to right and
            // top to bottom (GridLayoutGroup's default start corner), named Day 1, Day 2 and on.
            for (var i = 0; i < CalendarRootView.DaysPerWeek * CalendarRootView.Weeks; i++)
            {
                var cell = UiObj("Day " + (i + 1), days.transform);
                var item = cell.AddComponent<CalendarItemView>();
                item.Parent = UiObj("Parent", cell.transform, true);
                item.SelectBtn = Button("BtnDay", item.Parent.transform);
                item.TxtDay = Label("TxtDay", item.Parent.transform);
                // The selected and checked marks start inactive.
                item.Indicate = UiObj("Indicate", item.Parent.transform, false, false);
                Label("TxtSelected", item.Indicate.transform, "selected");
                item.Claimed = UiObj("Claimed", item.Parent.transform, false, false);
                Label("TxtChecked", item.Claimed.transform, "checked");
                calendar.Items.Add(item);
            }

            DateLabel("TxtDate", calendarGo.transform, calendar, "MM/dd/yyyy");
            calendar.Trophy = Image("ImgTrophy", calendarGo.transform, White);
            // One sprite per month at indices 0 to 11, named with the month number 1 to 12, so
            // TrophyOn1 sits at index 0.
            calendar.TrophySpritesOn = new Sprite[12];
            calendar.TrophySpritesOff = new Sprite[12];
            for (var month = 0; month < 12; month++)
            {
                calendar.TrophySpritesOn[month] = Sprite("TrophyOn" + (month + 1), new Color(1f, 0.8f, 0.1f));
                calendar.TrophySpritesOff[month] = Sprite("TrophyOff" + (month + 1), new Color(0.4f, 0.4f, 0.4f));
            }
            Button("BtnPlayDaily", calendarGo.transform, calendar.PlaySelectedDate);
            return screen;
        }

        static void DateLabel(string name, Transform parent, CalendarRootView calendar, string format)
        {
            // Adds a CalendarDateView to a plain label and gives it the calendar and the format
            // string.
            var view = Label(name, parent).gameObject.AddComponent<CalendarDateView>();
            view.CalendarRoot = calendar;
            view.DateFormat = format;
        }

        /// <summary>Previous / next month: a PublishEventButton sending CalendarDateChange.</summary>
        static void MonthButton(string name, Transform parent, int addMonth)
        {
            var publish = Button(name, parent).gameObject.AddComponent<PublishEventButton>();
            // The event class is named by a string, so renaming that class is not caught at
            // compile time.
            publish.EventClassName = "CalendarDateChange";
            publish.IntegerProperties = new List<IntegerPropertyDescriptor>
            {
                new IntegerPropertyDescriptor {Key = "AddMonth", Value = addMonth}
            };
        }
    }
}
