/*
 * Runs a one-stroke puzzle in which the player drags across vertex views to build a path, kept as
 * a reactive list of vertex indices. Update forwards mouse input to handlers that hit-test
 * vertices and hand them to AddMove, which checks each step against the level's edges and
 * adjacency matrix. Every add, remove or reset of that list re-runs UpdateEdge, which recounts
 * passes per edge and starts the win once every edge view reports finished. StartGame rebuilds
 * pooled vertex and edge views on each level start or replay. GameRoot_DoHint replaces the path
 * with a growing prefix of the stored solution and animates a pointer through the rest. Register
 * also wires persisted hint counts, the daily gift, a timed ad offer and win and next navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OneLine_GameRootView : SampleGameRoot
{
    public Camera Camera;
    public Transform PoolContainer;
    public Transform VerticeParent;
    public OneLine_VerticeView VerticePrefab;
    /// <summary>
    /// Created on first access through VerticePool; vertices are rented in level order, so a view's
    /// Index equals its position in Level.vertices.
    /// </summary>
    private FenraroViewPool<OneLine_VerticeView> _verticePool;

    public Transform EdgeParent;
    public OneLine_EdgeView EdgePrefab;

    public CursorPointer Pointer;

    private FenraroViewPool<OneLine_EdgeView> _edgePool;

    public Line2D DragLine;
    /// <summary>
    /// The current path as vertex indices in drawing order, where each consecutive pair is one
    /// traversed edge. Adds, removes and resets all re-run UpdateEdge through subscriptions set in
    /// Register.
    /// </summary>
    protected ReactiveCollection<int> Moves = new ReactiveCollection<int>();
    private OneLine_VerticeView _lastVerticeView;
    public AnimationCurve Curve = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// Number of hints shown since the last prepare; each hint pre-fills 5 more solution vertices
    /// than the previous one.
    /// </summary>
    private int _hintStep;

    public BaseRxAnimator RxOfferAds;
    public SkeletonGraphic CoinSkeletonGraphic;
    public BoolReactiveProperty GuideHint = new BoolReactiveProperty();
    public BoolReactiveProperty OnDailyQuest = new BoolReactiveProperty();
    public StandardLevelRoot LevelRoot => LevelManager.Instance as StandardLevelRoot;

    private Vector3 _lastMousePosition;
    /// <summary>
    /// Set on mouse down only when the press lands on an object tagged HitBox; drags are ignored
    /// while it is false, and AddMove clears it to cancel a drag.
    /// </summary>
    private bool _hitBox;

    /// <summary>
    /// Seconds counted toward the ad offer; reset whenever play is interrupted or the offer is
    /// shown.
    /// </summary>
    public int CountTimeOfferAds;

    /// <summary>
    /// Adjacency values per vertex pair; AddMove looks for a 2 here before letting an edge be
    /// passed a second time.
    /// </summary>
    private int[,] _matrix;
    public Text WinTitle;
    private IDisposable _pointerDisposable;
    private IDisposable _playScreenDisposable;
    private string[] _compliments = {"AWESOME!", "AMAZING!", "EXCELLENT!", "GREAT!"};

    protected FenraroViewPool<OneLine_VerticeView> VerticePool
    {
        get
        {
            if (_verticePool == null)
            {
                _verticePool = new FenraroViewPool<OneLine_VerticeView>(VerticePrefab, VerticeParent, PoolContainer);
            }

            return _verticePool;
        }
    }

    protected FenraroViewPool<OneLine_EdgeView> EdgePool
    {
        get
        {
            if (_edgePool == null)
            {
                _edgePool = new FenraroViewPool<OneLine_EdgeView>(EdgePrefab, EdgeParent, PoolContainer);
            }

            return _edgePool;
        }
    }

    private OneLineLevel Level => LevelDescriptor as OneLineLevel;

    public Sprite[] DragLineSprites;
    private int _colorIndex;

    public virtual void Update()
    {
        // Input is ignored outside play and while the guide hint is up; DoHint clears GuideHint,
        // which re-enables input.
        if (State.Value != GameState.Playing || GuideHint.Value) return;

        if (Input.GetMouseButtonDown(0))
        {
            OnMouseButtonDown();
        }

        if (Input.GetMouseButton(0))
        {
            OnMouseButtonDrag();
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnMouseButtonUp();
        }
    }

    public virtual void OnMouseButtonDown()
    {
        // Stored so the drag line and OnMouseButtonDrag start from this press position.
        _lastMousePosition = Input.mousePosition;

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // A press only starts a drag when something tagged HitBox is under the pointer.
        _hitBox = RayCast(ray.origin, "HitBox");

        if (_hitBox)
        {
            var verticeView = RayCast<OneLine_VerticeView>(ray.origin);

            if (verticeView != null)
            {
                AddMove(verticeView);
            }

            // Also covers a press away from any vertex while a path already exists, so the line
            // resumes from the path's last vertex.
            if (Moves.Count > 0)
            {
                DragLine.gameObject.SetActive(true);
                var mouseOnGround = Camera.main.ScreenToWorldPoint(_lastMousePosition);
                // Screen point to world, through RemoveZ, then into VerticeParent space, where
                // vertex positions and the line live.
                DragLine.LineTo(VerticeParent.InverseTransformPoint(mouseOnGround.RemoveZ()));
            }
        }
    }

    public void StopShowingRateUs()
    {
        PlayerPrefsX.SetBool("StopShowingRateUs", true);
        PopupManager.Instance.ClosePopup();
    }

    public virtual void OnMouseButtonDrag()
    {
        // Runs only when the pointer moved since the last frame, so holding still does no
        // raycasts.
        if (_hitBox && Moves.Count > 0 && _lastMousePosition != Input.mousePosition && State.Value == GameState.Playing)
        {
            DragLine.gameObject.SetActive(true);
            // The line is drawn to the previous frame's pointer position, and only then is the
            // stored position advanced.
            var mouseOnGround = Camera.main.ScreenToWorldPoint(_lastMousePosition);
            DragLine.LineTo(VerticeParent.InverseTransformPoint(mouseOnGround.RemoveZ()));

            _lastMousePosition = Input.mousePosition;

            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var verticeView = RayCast<OneLine_VerticeView>(ray.origin);

            if (verticeView != null)
            {
                AddMove(verticeView);
            }
        }
    }

    public virtual void OnMouseButtonUp()
    {
        // A press that touched just one vertex leaves no edge, so that vertex is dropped instead
        // of staying as a lone start.
        if (Moves.Count == 1)
        {
            Moves.RemoveAt(0);
            UpdateEdge();
        }

        _hitBox = false;
        DragLine.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the first RaycastAll hit at this point whose collider carries a T component passing
    /// the predicate, or null when none does.
    /// </summary>
    protected T RayCast<T>(Vector3 position, Func<T, bool> predicate = null) where T : class
    {
        var hits = Physics2D.RaycastAll(position, new Vector3(0, 0, 1), Mathf.Infinity);

        foreach (var hit2D in hits)
        {
            var view = hit2D.collider.gameObject.GetComponent<T>();

            if (view != null)
            {
                if (predicate == null || predicate(view))
                {
                    return view;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True when any collider hit at the point belongs to a GameObject with the given tag.
    /// </summary>
    protected bool RayCast(Vector3 position, string tag)
    {
        var hits = Physics2D.RaycastAll(position, new Vector3(0, 0, 1), Mathf.Infinity);

        foreach (var hit2D in hits)
        {
            if (hit2D.transform.gameObject.tag == tag)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Validates a step from the path's last vertex to verticeView. The first vertex is accepted
    /// unconditionally, and repeating the last vertex is ignored.
    /// </summary>
    private void AddMove(OneLine_VerticeView verticeView)
    {
        if (Moves.Count == 0)
        {
            Moves.Add(verticeView.Index.Value);
            return;
        }

        if (verticeView.Index.Value == Moves.Last())
        {
            return;
        }

        //kiem tra input hop le
        var id = Moves.Last();

        // The step must follow a level edge between the two vertices, matched in either direction;
        // otherwise it is rejected without feedback.
        var edge = Level.edges.Find(x =>
            x.startId == verticeView.Index.Value && x.endId == id ||
            x.endId == verticeView.Index.Value && x.startId == id);

        if (edge == null) return;

        // Counts how often this vertex pair already appears consecutively in the path, in either
        // order. Example: path 0,2,1,2 and a step to 1 gives count 2, from the pairs 2,1 and 1,2,
        // so both branches below reject it.
        var count = 0;

        for (var i = 1; i < Moves.Count; i++)
        {
            if (Moves[i - 1] == verticeView.Index.Value && Moves[i] == id)
            {
                count++;
            }

            if (Moves[i] == verticeView.Index.Value && Moves[i - 1] == id)
            {
                count++;
            }
        }

        // An unused locked edge can only be entered toward its endId; going the other way shows
        // the tutorial popup and ends the current drag.
        if (edge.locked && count == 0)
        {
            if (verticeView.Index.Value != edge.endId)
            {
                PopupManager.Instance.ShowPopup(PopupEnum.Tutorial, 0f);
                _hitBox = false;
                DragLine.gameObject.SetActive(false);
                return;
            }

            // Adding fires ObserveAdd, which moves the line start to this vertex and recounts
            // edges.
            Moves.Add(verticeView.Index.Value);
            AudioManager.Instance.Play(SoundEnum.ItemMove);
            verticeView.Waving();

            var mouseOnGround = Camera.main.ScreenToWorldPoint(_lastMousePosition);
            DragLine.LineTo(VerticeParent.InverseTransformPoint(mouseOnGround.RemoveZ()));
        }

        else if (count == 0 || (count == 1 && _matrix[verticeView.Index.Value, id] == 2 &&
                                OneLineDiagram.Exist(edge.startId, edge.endId, verticeView.Index.Value, id)))
        {
            // Reached for an unused edge, or for one used once when _matrix marks the pair with 2
            // and OneLineDiagram.Exist accepts it; any higher count is rejected.
            Moves.Add(verticeView.Index.Value);
            AudioManager.Instance.Play(SoundEnum.ItemMove);
            verticeView.Waving();

            var mouseOnGround = Camera.main.ScreenToWorldPoint(_lastMousePosition);
            DragLine.LineTo(VerticeParent.InverseTransformPoint(mouseOnGround.RemoveZ()));
        }
    }

    private void UpdateEdge()
    {
        // Pass counts are rebuilt from scratch on each call, so undo, clear and hint replay need
        // no incremental bookkeeping.
        EdgePool.ActiveItems.ForEach(x => { x.Passed.Value = 0; });

        for (var i = 1; i < Moves.Count; i++)
        {
            // Each consecutive pair in Moves adds one pass to its edge view.
            var edgeView = FindEdgeView(Moves[i - 1], Moves[i]);
            if (edgeView == null)
            {
                Debug.LogError("Not found edge " + Moves[i - 1] + ":" + Moves[i]);
            }

            edgeView.Passed.Value++;
        }

        if (Moves.Count > 0)
        {
            // Only the active vertex at the path's end is flagged IsLast; with an empty path none
            // is.
            var lastView = FindVerticeView(Moves.Last());

            foreach (var item in VerticePool.ActiveItems)
            {
                item.IsLast.Value = lastView == item;
            }
        }
        else
        {
            foreach (var item in VerticePool.ActiveItems)
            {
                item.IsLast.Value = false;
            }
        }

        if (EdgePool.ActiveItems.Count > 0)
        {
            // The count guard keeps an empty pool from counting as a win. Once every edge view
            // reports Finish, drag state is closed before the win runs.
            if (EdgePool.ActiveItems.All(x => x.Finish()))
            {
                foreach (var item in VerticePool.ActiveItems)
                {
                    item.IsLast.Value = false;
                }

                OnMouseButtonUp();
                GameRoot_Win();
            }
        }
    }

    private OneLine_VerticeView FindVerticeView(int id)
    {
        return VerticePool.ActiveItems.Find(x => x.Index.Value == id);
    }

    private OneLine_EdgeView FindEdgeView(int id1, int id2)
    {
        return EdgePool.ActiveItems.Find(x =>
            (x.Vertice1.Value.Index.Value == id1 && x.Vertice2.Value.Index.Value == id2) ||
            (x.Vertice1.Value.Index.Value == id2 && x.Vertice2.Value.Index.Value == id1));
    }

    protected override void Register()
    {
        base.Register();
        HintCount.Value = PlayerPrefs.GetInt("HintCount", 3);
        // HintCount is persisted under HintCount with 3 as the first-run value, and the
        // subscription writes back every change.
        HintCount.Subscribe(data => PlayerPrefs.SetInt("HintCount", data));

        this.OnEvent<RequestScreenCommand>()
            .Where(data => data.RequestScreenType != typeof(PlayScreen))
            .Subscribe(data => { RxOfferAds.gameObject.SetActive(false); 
                RxOfferAds.ResetAnimation();
            });

        // Hides and resets the ad offer when play stops or another screen is requested.
        State.Where(x => x != GameState.Playing)
            .Subscribe(data => { RxOfferAds.gameObject.SetActive(false); 
                RxOfferAds.ResetAnimation();
            });

        // Seeding LastDay with today on first run means the gift popup does not show on the very
        // first day.
        if (!PlayerPrefs.HasKey("LastDay"))
        {
            PlayerPrefs.SetInt("LastDay", DateTime.Today.ToEpoch());
        }

        this.OnEvent<MainSceneInitDone>().Subscribe(_ =>
        {
            LevelRoot.Last();
            // The daily gift popup shows on each main scene init until a claim stores today's
            // value.
            if (PlayerPrefs.GetInt("LastDay") < DateTime.Today.ToEpoch())
            {
                PopupManager.Instance.ShowPopup(PopupEnum.DailyGift);
                Publish(new AnalyticLogEvent("daily_gift_show_popup"));
            }
        });

        this.OnEvent<DailyGiftClaimEvent>().Subscribe(data =>
        {
            PlayerPrefs.SetInt("LastDay", DateTime.Today.ToEpoch());
            // A claim grants 3 hints and marks today as claimed.
            HintCount.Value += 3;
            PopupManager.Instance.ClosePopup();
            Publish(new AnalyticLogEvent("daily_gift_claim"));
        });

        Moves.ObserveAdd().Subscribe(data =>
        {
            _lastVerticeView =
                VerticePool.ActiveItems.Find(x => x.Index.Value == Moves.Last());
            // The drag line always starts at the path's last vertex.
            DragLine.SetStart(_lastVerticeView.Point.GetPos());

            UpdateEdge();
        });

        Moves.ObserveRemove().Subscribe(data =>
        {
            // A removal can empty the path, so the lookup is guarded; UpdateEdge still runs to
            // clear the edge and IsLast flags.
            if (Moves.Count > 0)
            {
                _lastVerticeView =
                    VerticePool.ActiveItems.Find(x => x.Index.Value == Moves.Last());
                DragLine.SetStart(_lastVerticeView.Point.GetPos());
            }

            UpdateEdge();
        });

        Moves.ObserveReset().Subscribe(data => UpdateEdge());

        this.OnEvent<GameWinResult>().Subscribe(data =>
        {
            PopupManager.Instance.ShowPopup(PopupEnum.Win, () => { });
        });

        // Once-per-second tick for the ad offer: after 15 consecutive qualifying seconds it shows
        // if a video ad is ready; if none is ready the counter keeps climbing and the offer
        // appears on the first ready tick.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            if (State.Value == GameState.Playing && !RxOfferAds.IsAnimating()
                                                && PopupManager.Instance.CurrentPopup == PopupEnum.None
                                                && ScreenManager.Instance.CurrentScreenType.Value ==
                                                typeof(PlayScreen))
            {
                CountTimeOfferAds++;

                if (CountTimeOfferAds >= 15)
                {
                    if (AdsManager.Instance.VideoAdsReady.Value)
                    {
                        RxOfferAds.IO_AnimatorInThenOut().Subscribe();
                        CountTimeOfferAds = 0;
                    }
                }
            }
            else
            {
                CountTimeOfferAds = 0;
            }
        });

        this.OnEvent<AdsCallBackEvent>().Subscribe(data =>
        {
            // Closing a video ad plays a hint and adds one to HintCount.
            if (data.AdsType == AdsType.Video && data.CallBack == AdsCallBackEnum.Closed)
            {
                GameRoot_DoHint();
                HintCount.Value++;
            }
        });
    }

    protected override IEnumerator Start()
    {
        return base.Start();
    }

    public void ClaimGift()
    {
        Publish(new DailyGiftClaimEvent());
    }

    private StartLevelEvent _startLevel;

    public override void GameRoot_StartLevel(StartLevelEvent data)
    {
        base.GameRoot_StartLevel(data);
        // Stored so GameRoot_Replay can rebuild the same level through StartGame.
        _startLevel = data;
        StartGame();
        _matrix = Level.Matrix();
    }

    private void StartGame()
    {
        Pointer.Stop();
        GuideHint.Value = false;
        // A start event of the OneLineStartLevel type marks a daily-quest level, which changes win
        // and next handling.
        OnDailyQuest.Value = _startLevel is OneLineStartLevel;

        // Replaces the subscription of the previous start, so starts do not pile up handlers.
        _playScreenDisposable?.Dispose();
        _playScreenDisposable = this.OnEvent<RequestScreenCommand>().Where(d => d.RequestScreenType == typeof(PlayScreen))
            .Subscribe(_ => Pointer.Stop());

        LevelDescriptor = _startLevel.Level;
        PopupManager.Instance.ClosePopup();
        LevelId.Value = _startLevel.LevelId;

        // Restores saved state under SaveKey; GameRoot_Prepare then clears the path and hint
        // progress.
        var data = JsonConvert.DeserializeObject<SoltaireSave>(PlayerPrefs.GetString(SaveKey));
        GameRoot_Prepare(data);

        // Grid cell size scales with the camera: an orthographicSize of 6.2 gives cells 0.01 wide
        // and 0.011 high.
        Point.PointSize = new Vector2(Camera.main.orthographicSize / 620, Camera.main.orthographicSize * 1.1f / 620);

        // Integer Random.Range excludes the upper bound, so the index is 0 to 7; it is shared by
        // vertices, edges and DragLineSprites.
        _colorIndex = Random.Range(0, 8);

        VerticePool.ReturnAll();
        var vertices = Level.vertices.ToList();

        for (var i = 0; i < vertices.Count; i++)
        {
            var vertice = VerticePool.Rent();
            vertice.Id.Value = vertices[i].id;
            // Index is the list position used by paths, edges and the solution; Id keeps the
            // level's own id.
            vertice.Index.Value = i;
            vertice.Set(new Point(vertices[i].x, vertices[i].y), _colorIndex);
            vertice.Appear();
        }

        EdgePool.ReturnAll();
        var edges = Level.edges;
        var matrix = Level.Matrix();

        var _id = 0;
        for (var i = 0; i < matrix.GetLength(0); i++)
        {
            for (var j = 0; j < matrix.GetLength(1); j++)
            {
                // Each nonzero pair produces one edge view. The fourth argument is true for a 2,
                // the fifth when only the i-to-j entry is 1, and zeroing both entries keeps the
                // pair from being visited again from the other side.
                if (matrix[i, j] > 0)
                {
                    var edge = EdgePool.Rent();
                    edge.Index.Value = _id;

                    var v1 = GetVertice(i);
                    var v2 = GetVertice(j);

                    edge.Set(v1, v2, _colorIndex, matrix[i, j] == 2, matrix[i, j] == 1 && matrix[j, i] == 0);

                    matrix[i, j] = 0;
                    matrix[j, i] = 0;

                    _id++;
                }
            }
        }

        // Centers the grid on the parent: a width of 4 shifts x by -(2 + 0.5) cell widths.
        VerticeParent.transform.localPosition = new Vector3(
            -(Level.graph.Width * 1.0f / 2 + 0.5f) * Point.PointSize.x,
            -(Level.graph.Height * 1.0f / 2 + 0.5f) * Point.PointSize.y);

        var sprite = DragLineSprites[_colorIndex];
        // The line color is sampled from the center pixel of the chosen sprite's texture.
        DragLine.SetColor(sprite.texture.GetPixel((int) sprite.rect.width / 2, (int) sprite.rect.height / 2));
        // ForceHint plays a hint after one second; otherwise GuideHint raises the guide flag after
        // one second, which also blocks input in Update.
        if (Level.ForceHint)
        {
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                GameRoot_DoHint();
            });
        }
        else if (Level.GuideHint)
        {
            ScreenManagerHelper.AddToScreenChangeDisposable(Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                GuideHint.Value = true;
            }));
        }
    }

    private OneLine_VerticeView GetVertice(int id)
    {
        return VerticePool.ActiveItems.Find(x => x.Index.Value == id);
    }

    public override void GameRoot_Replay()
    {
        // Replay requests an interstitial, then rebuilds the stored level from scratch.
        Publish(new AdsRequestCommand(AdsType.Interstitial, AdsRequestEnum.Show));
        StartGame();
    }

    public override void GameRoot_Prepare(GameSaveBase gameSave)
    {
        base.GameRoot_Prepare(gameSave);
        Moves.Clear();
        _hintStep = 0;
    }

    public override void GameRoot_Win()
    {
        base.GameRoot_Win();
        
        // win_times drives the rate-us cadence in GameRoot_Next.
        PlayerPrefs.SetInt("win_times",PlayerPrefs.GetInt("win_times")+1);
        Pointer.Stop();
        VerticePool.ActiveItems.ForEach(x =>
        {
            x.IsLast.Value = false;
            x.Waving();
        });

        AudioManager.Instance.Play(SoundEnum.BoardClear);

        // After one second an interstitial is requested. 300 ms later a daily quest checks in and
        // shows the win popup, while a normal level publishes GameWinEvent with one star and the
        // color index.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_2 =>
        {
            Publish(new AdsRequestCommand(AdsType.Interstitial, AdsRequestEnum.Show));
            if (OnDailyQuest.Value)
            {
                Publish(new CalendarDateCheckInEvent());
                Observable.Timer(TimeSpan.FromMilliseconds(300)).Subscribe(_ =>
                {
                    PopupManager.Instance.ShowPopup(PopupEnum.Win);
                });
            }
            else
            {
                Observable.Timer(TimeSpan.FromMilliseconds(300)).Subscribe(_ =>
                {
                    Publish(new GameWinEvent
                    {
                        Stars = 1,
                        Parameter1 = _colorIndex,
                    });
                });
            }
        });

        // Per-level win events are logged only for global level indexes below 301.
        if (LevelRoot.LevelDatabaseController.GlobalLevelIndex() < 301)
        {
            Publish(new AnalyticLogEvent("game_scene_win_" + LevelRoot.LevelDatabaseController.GlobalLevel()));
        }

        Publish(new AnalyticLogEvent("game_scene_win", "level_name", LevelRoot.LevelDatabaseController.GlobalLevel()));
        Publish(new AnalyticLogEvent("game_scene_win", "total_level_finish", LevelRoot.CountPassedLevel()));
        // Duration is the current time in whole minutes since the DateTime tick origin, minus
        // Minute.
        Publish(new AnalyticLogEvent("game_scene_level_win_duration", "level_duration", (int) (DateTime.Now.Ticks / TimeSpan.TicksPerMinute) - Minute));
    }

    public override void GameRoot_Undo()
    {
        base.GameRoot_Undo();

        // Undo removes one vertex while at least two would remain; from two or fewer the path is
        // cleared, since a lone vertex has no edge.
        if (Moves.Count > 2)
        {
            AudioManager.Instance.Play(SoundEnum.ItemMoveFail);
            Moves.RemoveAt(Moves.Count - 1);
        }
        else
        {
            if (Moves.Count == 1)
            {
                AudioManager.Instance.Play(SoundEnum.ItemMoveFail);
            }

            Moves.Clear();
        }

        UpdateEdge();
    }

    public override void GameRoot_Next()
    {
        // Daily quests advance the calendar by a day and return to the calendar screen instead of
        // loading the next level.
        if (OnDailyQuest.Value)
        {
            Publish(new CalendarDateChange { AddDay = 1 });
            Publish(new RequestScreenCommand(typeof(CalendarScreen), true));
        }
        else
        {
            // Rate-us appears on every win count that is a multiple of the remote setting unless
            // the player opted out, and the next level loads when it closes.
            if (!PlayerPrefsX.GetBool("StopShowingRateUs") && PlayerPrefs.GetInt("win_times") > 0 &&
                PlayerPrefs.GetInt("win_times") % RemoteSettingsHandler.remoteSettingsHandler.rate_us_every_times == 0)
            {
                PopupManager.Instance.ShowPopup(PopupEnum.RateUs,
                    new ShowPopupParams {OnClosed = () => LevelManager.Instance.Next()});
            }
            else
            {
                LevelManager.Instance.Next();
            }
        }
    }

    public override void GameRoot_Hint()
    {
        base.GameRoot_Hint();
        // A paid hint spends one charge; DoHint itself does not change HintCount.
        HintCount.Value--;
        GameRoot_DoHint();
    }

    public override void GameRoot_DoHint()
    {
        base.GameRoot_DoHint();
        // Records, keyed by global level index, that this level's guide has been used.
        if (Level.GuideHint && !PlayerPrefsX.GetBool("Guide" + LevelRoot.LevelDatabaseController.GlobalLevelIndex()))
        {
            PlayerPrefsX.SetBool("Guide" + LevelRoot.LevelDatabaseController.GlobalLevelIndex(), true);
        }

        if (GuideHint.Value)
        {
            GuideHint.Value = false;
        }

        // Stops any pointer animation still running from the previous hint.
        _pointerDisposable?.Dispose();

        var solve = Level.Solve.ToList();
        solve.PrintList(string.Empty);

        // The path is rebuilt from the solution, so the player's moves are discarded; Clear fires
        // the reset handler, which refreshes the edges.
        Moves.Clear();

        // From the second hint on, a prefix of the solution is placed as moves: 5 vertices per
        // earlier hint, at most all but the last. Example: solution a to h with _hintStep 1 gives
        // count 5, Moves a,b,c,d,e, and solve keeps e,f,g,h.
        if (_hintStep > 0)
        {
            var count = 5 * _hintStep;

            if (count >= solve.Count - 1)
            {
                count = solve.Count - 1;
            }

            for (var i = 0; i < count; i++)
            {
                Moves.Add(solve[0]);
                // The last added vertex stays at the front of solve so the animation starts where
                // the path ends.
                if (i < count - 1)
                {
                    solve.RemoveAt(0);
                }
            }
        }

        UpdateEdge();

        if (Moves.Count > 0)
        {
            _lastVerticeView =
                VerticePool.ActiveItems.Find(x => x.Index.Value == Moves.Last());
            DragLine.SetStart(_lastVerticeView.Point.GetPos());
        }

        var posistions = new List<Vector3>();

        // Positions are read from the active items by solution index.
        for (var i = 0; i < solve.Count; i++)
        {
            var vertice = VerticePool.ActiveItems[solve[i]];
            posistions.Add(vertice.Point.GetPos());
        }

        var actions = new List<MyPointerAction>
        {
            new MyPointerAction
            {
                Position = posistions[0],
                IsLocalPosition = true,
                Enum = PointerActionEnum.Appear
            },
            new MyPointerAction
            {
                Position = posistions[0],
                IsLocalPosition = true,
                Enum = PointerActionEnum.MouseDown,
                DelayAfter = 0.5f
            }
        };

        // Each move takes 0.25 s per unit of distance, so a step of length 2 takes 0.5 s, followed
        // by a 0.5 s pause.
        for (var i = 1; i < posistions.Count; i++)
        {
            var distance = posistions[i] - posistions[i - 1];

            actions.Add(new MyPointerAction
            {
                Position = posistions[i],
                IsLocalPosition = true,
                Enum = PointerActionEnum.MoveTo,
                Time = distance.magnitude * 0.25f,
                DelayAfter = 0.5f,
                Curve = Curve
            });
        }

        actions.Add(new MyPointerAction {Enum = PointerActionEnum.MouseUp, Time = 0.5f});

        actions.Add(new MyPointerAction
        {
            Enum = PointerActionEnum.Disappear
        });

        // Registered through the screen-change helper; the disposable is kept so the next hint can
        // cancel it.
        _pointerDisposable = ScreenManagerHelper.AddToScreenChangeDisposable(Pointer.StartActions(actions, false).Subscribe());
        // The next hint reveals 5 more solution vertices.
        _hintStep++;
    }

    public override void CustomEscapeEventHandler(CustomEscapeEvent data)
    {
        var type = ScreenManager.Instance.CurrentScreenType;
        if (PopupManager.Instance.CurrentPopup != PopupEnum.None)
        {
            // Escape never closes the win popup, so the player must leave it through its own
            // buttons; on the pause popup it resumes.
            if (PopupManager.Instance.CurrentPopup == PopupEnum.Pause)
            {
                GameRoot_Resume();
            }
            else if (PopupManager.Instance.CurrentPopup != PopupEnum.Win)
            {
                PopupManager.Instance.ClosePopup();
            }
        }
        else if (type.Value == typeof(PlayScreen))
        {
            // With no popup open, escape steps back: play goes to level select, and calendar or
            // level select goes to category select.
            Publish(new RequestScreenCommand {RequestScreenType = typeof(LevelSelectScreen)});
        }
        else if (type.Value == typeof(CalendarScreen))
        {
            Publish(new RequestScreenCommand {RequestScreenType = typeof(CategorySelectScreen)});
        }
        else if (type.Value == typeof(LevelSelectScreen))
        {
            Publish(new RequestScreenCommand {RequestScreenType = typeof(CategorySelectScreen)});
        }
    }
}
