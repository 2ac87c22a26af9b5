/*
 * Drives a three-tier level menu (category groups, the categories in each group, and the levels in
 * each category) on LevelManager's event stream. Register first calls PlayerData.LoadData and
 * LevelIndexSaver.Load, builds one pooled view per group, and subscribes to view taps,
 * screen-transition progress and game wins. A tap stores the chosen view in one of the three
 * Current*View properties, whose handlers copy its index into LevelDatabaseController; the handler
 * then rebuilds the next tier's pooled views and requests the next screen. Unlock state, stars and
 * progress are recomputed from PlayerData records when a select screen starts loading. Next and
 * Last move to another level without the menus, rebuilding views whenever the group or category
 * changes.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class StandardLevelRoot : LevelManager
{
    public static int StarEachLevel;
    public bool UnlockAll;
    
    public LevelScreenInitType ScreenInitType;
    
    public LevelDatabase Database;

    /// <summary>
    /// Unity does not serialize this field, so it stays null until Register builds it from
    /// Database; every handler reads and writes the current group, category and level indices
    /// through it.
    /// </summary>
    [NonSerialized] public LevelDatabaseController LevelDatabaseController;

    public Transform CategoryGroupParent;
    public CategoryGroupView CategoryGroupPrefab;

    public Transform CategoryParent;
    public CategoryView CategoryPrefab;

    public Transform LevelParent;
    public LevelView LevelPrefab;

    public PlayerDataManager PlayerData = new PlayerDataManager();


    /// <summary>
    /// Setting any of these three runs a handler in Register that copies the view's index into
    /// LevelDatabaseController; null values are filtered out before the handlers run.
    /// </summary>
    public ReactiveProperty<CategoryGroupView> CurrentCategoryGroupView = new ReactiveProperty<CategoryGroupView>();
    public ReactiveProperty<CategoryView> CurrentCategoryView = new ReactiveProperty<CategoryView>();
    public ReactiveProperty<LevelView> CurrentLevelView = new ReactiveProperty<LevelView>();
    /// <summary>
    /// Stays null when PlayerData has no record for the current group, category and level.
    /// </summary>
    public PlayerLevelData CurrentLevelData;

    public BoolReactiveProperty IsLastLevel;

    public StringReactiveProperty CategoryName;
    public StringReactiveProperty CategoryGroupName;

    /// <summary>
    /// Sum of nStar over every record in the current group; for example, records with 3 and 2 stars
    /// give 5.
    /// </summary>
    public IntReactiveProperty TotalStar;

    public float LevelIndicateDistance = 1300;
    public float CategoryIndicateDistance = 1300;

    /// <summary>
    /// After Wait seconds the parent's anchoredPosition is reset to (0, -value), so 200 places the
    /// list 200 units down.
    /// </summary>
    public float DefaultLevelStartPos = 200;
    public float DefaultCategoryStartPos = 200;

    /// <summary>
    /// Passed to each view's FadeIn together with that view's position in the list.
    /// </summary>
    public float CategoryAppearDelay = 0.01f;
    public float LevelAppearDelay = 0.01f;

    public float Wait;
    
    private FenraroViewPool<CategoryGroupView> _categoryGroupViewPool;

    /// <summary>
    /// Created on first access, so the prefab and parent fields are already set when the pool is
    /// built.
    /// </summary>
    protected FenraroViewPool<CategoryGroupView> CategoryGroupViewPool
    {
        get
        {
            if (_categoryGroupViewPool == null)
            {
                _categoryGroupViewPool = new FenraroViewPool<CategoryGroupView>(CategoryGroupPrefab, CategoryGroupParent);
            }

            return _categoryGroupViewPool;
        }
    }

    private CategoryGroupView RentCategoryGroupView(int index)
    {
        var poolItem = CategoryGroupViewPool.Rent();
        poolItem.Index = index;
        return poolItem;
    }

    private FenraroViewPool<CategoryView> _categoryViewPool;

    protected FenraroViewPool<CategoryView> CategoryViewPool
    {
        get
        {
            if (_categoryViewPool == null)
            {
                _categoryViewPool = new FenraroViewPool<CategoryView>(CategoryPrefab, CategoryParent);
            }

            return _categoryViewPool;
        }
    }

    protected CategoryView RentCategoryView(int index)
    {
        var poolItem = CategoryViewPool.Rent();
        poolItem.Index = index;
        return poolItem;
    }

    private FenraroViewPool<LevelView> _levelViewPool;

    protected FenraroViewPool<LevelView> LevelViewPool
    {
        get
        {
            if (_levelViewPool == null)
            {
                _levelViewPool = new FenraroViewPool<LevelView>(LevelPrefab, LevelParent);
            }

            return _levelViewPool;
        }
    }

    /// <summary>
    /// UpdateLevel later writes the same i into Id again while refreshing the views.
    /// </summary>
    protected LevelView RentLevelView(int index)
    {
        var poolItem = LevelViewPool.Rent();
        poolItem.Id.Value = index;
        return poolItem;
    }

    /// <summary>
    /// The order matters: data is loaded and the controller is created before any subscription,
    /// because every handler reads them. The three Current*View subscriptions replay their current
    /// null value, which the filters drop. Group views must be rented before UpdateCategoryGroup
    /// runs, because that method walks ActiveItems.
    /// </summary>
    protected override void Register()
    {
        base.Register();
        PlayerData.LoadData();
        LevelDatabaseController = new LevelDatabaseController(Database);
        
        LevelIndexSaver.Load();
        
        // The exact-type check skips subclasses of StartLevelEvent. The stored entry is what
        // UpdateLevel reads to pick the indicated level, and what SaveNextIndex advances after a
        // win.
        OnEvent<StartLevelEvent>()
           .Where(x => x.GetType() == typeof(StartLevelEvent))
           .Subscribe(data => { LevelIndexSaver.Add(LevelDatabaseController.GroupIndex, LevelDatabaseController.CategoryIndex, data.LevelId); });

        CurrentCategoryGroupView.Where(data => data != null).Subscribe(data =>
        {
            LevelDatabaseController.GroupIndex = data.Index;
            CategoryGroupName.Value = data.Descriptor.Value.Name;
            // A null CategoryGroup gives 0; otherwise the group total is summed from every player
            // record in that group.
            TotalStar.Value = LevelDatabaseController.CategoryGroup == null
                ? 0
                : PlayerData.Data.Where(x => x.GroupId == LevelDatabaseController.GroupIndex).Sum(x => x.nStar);
        });

        CurrentCategoryView.Where(data => data != null).Subscribe(data =>
        {
            if (data == null)
            {
                CategoryName.Value = string.Empty;
            }
            else
            {
                LevelDatabaseController.CategoryIndex = data.Index;
                CategoryName.Value = LevelDatabaseController.Category.Name;
            }
        });

        CurrentLevelView.Where(data => data != null).Subscribe(data =>
        {
            LevelDatabaseController.LevelIndex = data.Id.Value;
            IsLastLevel.Value = LevelDatabaseController.IsLastInCategory();
            // List.Find returns null when no record matches all three indices, which means the
            // level has never been won.
            CurrentLevelData = PlayerData.Data.Find(x => x.GroupId == LevelDatabaseController.GroupIndex && x.CategoryId == LevelDatabaseController.CategoryIndex && x.LevelId == LevelDatabaseController.LevelIndex);
        });

        // One view per database group, in database order, so the view at position i matches
        // CategoryGroups[i] in UpdateCategoryGroup.
        for (var i = 0; i < Database.CategoryGroups.Count; i++)
        {
            var item = RentCategoryGroupView(i);
            item.Index = i;
            item.Descriptor.Value = Database.CategoryGroups[i];
        }

        UpdateCategoryGroup();
        // Acts only on StartLoad, so unlock state and layout are refreshed before the select
        // screen is shown.
        OnEvent<ScreenTransitionProgressStatus>().Subscribe(data =>
        {
            if (data.ScreenType == typeof(CategorySelectScreen))
            {
                if (data.Status == ScreenStatus.StartLoad)
                {
                    UpdateCategories();
                    // The scroll reset waits Wait seconds, but the fade-ins below start at once
                    // and do not wait for the timer.
                    Observable.Timer(TimeSpan.FromSeconds(Wait)).Subscribe(_ =>
                    {
                        ((RectTransform)CategoryParent).anchoredPosition = new Vector2(0, -DefaultCategoryStartPos);
                    });

                    var views = CategoryViewPool.ActiveItems;
                    for (var i = 0; i < views.Count; i++)
                    {
                        views[i].FadeIn(i, CategoryAppearDelay);
                    }
                }
            }
            else if (data.ScreenType == typeof(LevelSelectScreen))
            {
                if (data.Status == ScreenStatus.StartLoad)
                {
                    // Holds the view at the remembered level index, or null when no active view
                    // has that index.
                    var indicatedView = UpdateLevel();
                    
                    // SequentialAppear and IndicateLastLevel are tested separately; any other
                    // value leaves the list position and fades untouched.
                    if (ScreenInitType == LevelScreenInitType.SequentialAppear)
                    {
                        Observable.Timer(TimeSpan.FromSeconds(Wait)).Subscribe(_ =>
                        {
                            ((RectTransform)LevelParent).anchoredPosition = new Vector2(0, -DefaultLevelStartPos);
                        });

                        
                        var views = LevelViewPool.ActiveItems;
                        for (var i = 0; i < views.Count; i++)
                        {
                            views[i].FadeIn(i, LevelAppearDelay);
                        }
                    }

                    
                    if (ScreenInitType == LevelScreenInitType.IndicateLastLevel)
                    {
                        // With no indicated view, the list falls back to the SequentialAppear
                        // behaviour.
                        if (indicatedView == null)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(Wait)).Subscribe(_ =>
                            {
                                ((RectTransform)LevelParent).anchoredPosition = new Vector2(0, -DefaultLevelStartPos);
                            });
                            
                            var indicatedViews = LevelViewPool.ActiveItems;
                            for (var i = 0; i < indicatedViews.Count; i++)
                            {
                                indicatedViews[i].FadeIn(i, LevelAppearDelay);
                            }
                        }
                        else
                        {
                            // Scroll math worked through: with the view at y -900, a panel height
                            // of 600 and a cell height of 200 (half is 100), the offset is -(-900
                            // + 600 - 100) = 400. A view at y -300 gives -200, which is clamped to
                            // 0, so the list never scrolls above its top.
                            var levelViewAnchoredPos = ((RectTransform)indicatedView.transform).anchoredPosition.y;
                            // Reads the backing field directly; UpdateLevel has already accessed
                            // LevelViewPool, so the pool exists by this point.
                            var levelPanelHeight = ((RectTransform)_levelViewPool.InstantiateParent.parent).rect.height;
                            var cellHeight = _levelViewPool.InstantiateParent.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y / 2;
                            var anchoredPos = -(levelViewAnchoredPos + levelPanelHeight - cellHeight);
                            if (anchoredPos < 0)
                            {
                                anchoredPos = 0;
                            }
                            ((RectTransform)LevelParent).anchoredPosition = new Vector2(0, anchoredPos);
                        }
                        
                    }
                }
            }
        });

        // A tap on a locked group only opens the unlock popup; the current selection and views
        // stay as they are.
        OnEvent<CategoryGroupView>().Subscribe(data =>
        {
            if (data.IsUnlocked.Value)
            {
                CurrentCategoryGroupView.Value = data;


                // The category list is rebuilt for the chosen group before the screen is
                // requested, so the screen's StartLoad sees the new views. The old group's category
                // view goes with them, so a tap on a reused view still sets the new category.
                CategoryViewPool.ReturnAll();
                CurrentCategoryView.Value = null;
                for (var i = 0; i < LevelDatabaseController.CategoryGroup.Categories.Count; i++)
                {
                    var item = RentCategoryView(i);
                    item.Descriptor.Value = LevelDatabaseController.CategoryGroup.Categories[i];
                }

                Publish(new RequestScreenCommand()
                {
                    RequestScreenType = typeof(CategorySelectScreen)
                });
            }
            else
            {
                PopupManager.Instance.ShowPopup(PopupEnum.Unlock);
            }
        });

        // The current category is set even when the category is locked, so CategoryName shows the
        // tapped pack in both cases.
        OnEvent<CategoryView>().Subscribe(data =>
        {
            CurrentCategoryView.Value = data;
            if (data.IsUnlocked.Value)
            {
                LevelViewPool.ReturnAll();
                // Level views are rebuilt for the tapped category before the screen request, so
                // UpdateLevel sees them on StartLoad.
                for (var i = 0; i < LevelDatabaseController.Category.Count; i++)
                {
                    var item = RentLevelView(i);
                    item.Descriptor = LevelDatabaseController.Category[i];
                }


                Publish(new RequestScreenCommand()
                {
                    RequestScreenType = typeof(LevelSelectScreen)
                });
            }
            else
            {
                // The message stays empty for any condition other than the two below.
                string message = string.Empty;
                if (data.Descriptor.Value.Condition == UnlockCondion.PreviousFinished)
                {
                    var group = LevelDatabaseController.CategoryGroup;
                    // UpdateCategories unlocks index 0 under both of these conditions, so a locked
                    // pack that reaches this line has a pack before it. The message uses a
                    // rich-text colour tag to name that earlier pack.
                    var pre = group.Categories[group.Categories.IndexOf(data.Descriptor.Value) - 1];
                    message = $"Clear <color='#A31008'>{pre.Name}</color> to unlock this pack";
                }
             
                if (data.Descriptor.Value.Condition == UnlockCondion.FinishLastLevel)
                {
                    var group = LevelDatabaseController.CategoryGroup;
                    var pre = group.Categories[group.Categories.IndexOf(data.Descriptor.Value) - 1];
                    message = $"Clear <color='#A31008'>{pre.Name}</color> to unlock this pack";
                }
                

                Publish(new ShowUnlockPopupEvent()
                {
                    Message = message
                });
                PopupManager.Instance.ShowPopup(PopupEnum.Unlock);
            }
        });

        // The current level is set first, so LevelDatabaseController.LevelIndex is already updated
        // when the StartLevelEvent handler records the indices.
        OnEvent<LevelView>().Subscribe(data =>
        {
            CurrentLevelView.Value = data;
            Publish(new StartLevelEvent()
            {
                LevelId = data.Id.Value,
                Level = data.Descriptor
            });
        });

        // The new record takes its indices from the controller, which still points at the level
        // just won. The data is saved before UpdateCategoryGroup runs, so group unlocks already
        // count this win.
        OnEvent<GameWinEvent>().Subscribe(data =>
        {
            var playerData = new PlayerLevelData();
            playerData.nStar = data.Stars;
            playerData.GroupId = LevelDatabaseController.GroupIndex;
            playerData.CategoryId = LevelDatabaseController.CategoryIndex;
            playerData.LevelId = LevelDatabaseController.LevelIndex;
            playerData.Parameter1 = data.Parameter1;

            var result = PlayerData.AddData(playerData);
            PlayerData.SaveData();
            UpdateCategoryGroup();

            var stars = new GameWinResult()
            {
                LevelId = playerData.LevelId,
                Stars = playerData.nStar
            };

            TotalStar.Value = LevelDatabaseController.CategoryGroup == null
                ? 0
                : PlayerData.Data.Where(x => x.GroupId == LevelDatabaseController.GroupIndex).Sum(x => x.nStar);
            Publish(stars);

            // Advances from LevelIndexSaver.Last, which the StartLevelEvent handler set when this
            // level started.
            SaveNextIndex();
        });
    }

    /// <summary>
    /// Restarts the current level; CurrentLevelView must already be set, because its Descriptor is
    /// read here.
    /// </summary>
    public override void Replay()
    {
        base.Replay();
        Publish(new StartLevelEvent()
        {
            LevelId = LevelDatabaseController.LevelIndex,
            Level = CurrentLevelView.Value.Descriptor
        });
    }

    /// <summary>
    /// Moves to the level after the current one, syncing the three Current*View properties and the
    /// pooled views with the controller before starting it. At the very last level it returns to
    /// category select instead.
    /// </summary>
    public override void Next()
    {
        base.Next();
        if (!LevelDatabaseController.IsLast())
        {
            LevelDatabaseController.Next();

            // Crossing a group boundary rebuilds the category views so the lookups below find the
            // new indices; the old group's category view goes with them, so the level views are
            // rebuilt too, even when the new category index equals the old one.
            if (CurrentCategoryGroupView.Value.Index != LevelDatabaseController.GroupIndex)
            {
                CurrentCategoryGroupView.Value = CategoryGroupViewPool.ActiveItems.Find(x => x.Index == LevelDatabaseController.GroupIndex);

                CategoryViewPool.ReturnAll();
                CurrentCategoryView.Value = null;
                for (var i = 0; i < LevelDatabaseController.CategoryGroup.Categories.Count; i++)
                {
                    var item = RentCategoryView(i);
                    item.Descriptor.Value = LevelDatabaseController.CategoryGroup.Categories[i];
                }
            }

            // A null check is needed here, because a group change above clears the current
            // category view.
            if (CurrentCategoryView.Value == null || CurrentCategoryView.Value.Index != LevelDatabaseController.CategoryIndex)
            {
                CurrentCategoryView.Value = CategoryViewPool.ActiveItems.Find(x => x.Index == LevelDatabaseController.CategoryIndex);

                LevelViewPool.ReturnAll();
                for (var i = 0; i < LevelDatabaseController.Category.Count; i++)
                {
                    var item = RentLevelView(i);
                    item.Descriptor = LevelDatabaseController.Category[i];
                }
            }

            // LevelIndex must be a valid position in the level pool's ActiveItems.
            CurrentLevelView.Value = LevelViewPool.ActiveItems[LevelDatabaseController.LevelIndex];

            Publish(new StartLevelEvent()
            {
                LevelId = LevelDatabaseController.LevelIndex,
                Level = CurrentLevelView.Value.Descriptor
            });
        }
        else
        {
            Publish(new RequestScreenCommand()
            {
                RequestScreenType = typeof(CategorySelectScreen)
            });
        }
    }


    /// <summary>
    /// Each group view at position i follows Database.CategoryGroups[i]. Always unlocks the group.
    /// PreviousFinished unlocks it only when it is first or when the group before it is fully
    /// cleared. Any other condition leaves IsUnlocked unchanged. Progress counts records in the
    /// group that have at least one star.
    /// </summary>
    private void UpdateCategoryGroup()
    {
        var views = CategoryGroupViewPool.ActiveItems;
        for (var i = 0; i < views.Count; i++)
        {
            if (Database.CategoryGroups[i].Condition == UnlockCondion.Always)
            {
                views[i].IsUnlocked.Value = true;
            }
            else if (Database.CategoryGroups[i].Condition == UnlockCondion.PreviousFinished)
            {
                views[i].IsUnlocked.Value = i == 0 || IsGroupFinish(i - 1);
            }

            views[i].Index = i;
            views[i].Progress.Value = CountGroupFinish(i);
        }
    }

    /// <summary>
    /// Works like UpdateCategoryGroup for the current group's categories, with one more rule:
    /// FinishLastLevel unlocks a category once the last level of the category before it has stars.
    /// Progress here is a star total rather than a count, and IsFinished marks categories whose
    /// every level has stars.
    /// </summary>
    protected virtual void UpdateCategories()
    {
        var views = CategoryViewPool.ActiveItems;
        for (var i = 0; i < views.Count; i++)
        {
            if (LevelDatabaseController.CategoryGroup.Categories[i].Condition == UnlockCondion.Always)
            {
                views[i].IsUnlocked.Value = true;
            }
            else if (LevelDatabaseController.CategoryGroup.Categories[i].Condition == UnlockCondion.PreviousFinished)
            {
                views[i].IsUnlocked.Value = i == 0 || IsCategoryFinish(i - 1);
            }
            
            else if (LevelDatabaseController.CategoryGroup.Categories[i].Condition == UnlockCondion.FinishLastLevel)
            {
                views[i].IsUnlocked.Value = i == 0 || IsLastLevelFinish(i - 1);
            }

            views[i].Index = i;
            views[i].Progress.Value = CountStarOfCategory(i);
            views[i].IsFinished.Value = IsCategoryFinish(i);
        }
    }

    /// <summary>
    /// The indicated level is the one stored in LevelIndexSaver for this group and category, or 0
    /// when nothing is stored. Under PreviousFinished, any record for level i - 1 unlocks level i,
    /// even one with zero stars; for example, records for levels 0 and 1 unlock level 2 but leave
    /// level 3 locked.
    /// </summary>
    private LevelView UpdateLevel()
    {
        LevelView indicatedView = null;
        var lastIndex = LevelIndexSaver.Find(LevelDatabaseController.GroupIndex, LevelDatabaseController.CategoryIndex);
        var indicatedIndex = lastIndex != null ? lastIndex.LevelId : 0;
        
        var playerDataOfPack = PlayerData.GetCategoryData(LevelDatabaseController.GroupIndex, LevelDatabaseController.CategoryIndex);
        var views = LevelViewPool.ActiveItems;
        for (var i = 0; i < views.Count; i++)
        {
            var playerLevelData = playerDataOfPack.Find(x=> x.LevelId == i);
            var playerLevelDataPre = playerDataOfPack.Find(x=> x.LevelId == i - 1);
            
            if (LevelDatabaseController.Category.LevelCondition == UnlockCondion.Always)
            {
                views[i].IsUnlocked.Value = true;
            }
            else if (LevelDatabaseController.Category.LevelCondition == UnlockCondion.PreviousFinished)
            {
                // First Level always true
                views[i].IsUnlocked.Value = i == 0 || playerLevelDataPre != null;
            }

            views[i].Stars.Value = playerLevelData != null ? playerLevelData.nStar : 0;
            views[i].Parameter1.Value = playerLevelData != null ? playerLevelData.Parameter1 : 0;

            // An award level shows its award only until the player has a record for it.
            views[i].HasAward.Value = LevelDatabaseController.Category[i].HasAward && playerLevelData == null;
            views[i].IsAward.Value = LevelDatabaseController.Category[i].HasAward;
            views[i].Id.Value = i;
            views[i].IsIndicated.Value = i == indicatedIndex;
            
            if (i == indicatedIndex)
            {
                indicatedView = views[i];
            }
            
            views[i].UpdateView();
        }

        return indicatedView;
    }

    /// <summary>
    /// Example: in a category of 10 levels with LevelIndex 4 and next true, LastLevelId becomes 5.
    /// With LevelIndex 9 and next true, 10 &lt; 10 fails, so all three keys become -1, which
    /// LastLevelText treats as nothing to show.
    /// </summary>
    public void MarkLastLevel(bool next)
    {
        if (!next || LevelDatabaseController.LevelIndex + 1 < LevelDatabaseController.Category.Count)
        {
            PlayerPrefs.SetInt("LastGroupId", LevelDatabaseController.GroupIndex);
            PlayerPrefs.SetInt("LastCategoryId", LevelDatabaseController.CategoryIndex);
            PlayerPrefs.SetInt("LastLevelId", next ? LevelDatabaseController.LevelIndex + 1 : LevelDatabaseController.LevelIndex);
        }
        else
        {
            PlayerPrefs.SetInt("LastGroupId", -1);
            PlayerPrefs.SetInt("LastCategoryId", -1);
            PlayerPrefs.SetInt("LastLevelId", -1);
        }
    }

    /// <summary>
    /// After LevelDatabaseController.Load, the group view is chosen by position GroupIndex. If
    /// IsLast holds, only the category list is rebuilt and the category select screen is requested.
    /// Otherwise categories and levels are rebuilt and that level is started.
    /// </summary>
    public virtual void Last()
    {
        LevelDatabaseController.Load();

        if (LevelDatabaseController.IsLast())
        {
            CurrentCategoryGroupView.Value = CategoryGroupViewPool.ActiveItems[LevelDatabaseController.GroupIndex];
            
            CategoryViewPool.ReturnAll();
            for (var i = 0; i < LevelDatabaseController.CategoryGroup.Categories.Count; i++)
            {
                var item = RentCategoryView(i);
                item.Descriptor.Value = LevelDatabaseController.CategoryGroup.Categories[i];
            }

            Publish(new RequestScreenCommand()
            {
                RequestScreenType = typeof(CategorySelectScreen)
            });
        }
        else
        {
            CurrentCategoryGroupView.Value = CategoryGroupViewPool.ActiveItems[LevelDatabaseController.GroupIndex];
            CategoryViewPool.ReturnAll();
            for (var i = 0; i < LevelDatabaseController.CategoryGroup.Categories.Count; i++)
            {
                var item = RentCategoryView(i);
                item.Descriptor.Value = LevelDatabaseController.CategoryGroup.Categories[i];
            }
            
            CurrentCategoryView.Value = CategoryViewPool.ActiveItems[LevelDatabaseController.CategoryIndex];
            LevelViewPool.ReturnAll();
            for (var i = 0; i < LevelDatabaseController.Category.Count; i++)
            {
                var item = RentLevelView(i);
                item.Descriptor = LevelDatabaseController.Category[i];
            }

            CurrentLevelView.Value = LevelViewPool.ActiveItems[LevelDatabaseController.LevelIndex];
            
            Publish(new StartLevelEvent()
            {
                LevelId = LevelDatabaseController.LevelIndex,
                Level = CurrentLevelView.Value.Descriptor
            });
        }
    }

    /// <summary>
    /// Returns the category name and a 1-based level number, for example "Name - 5" for LastLevelId
    /// 4. It returns an empty string when the group or category key is missing or -1.
    /// </summary>
    public string LastLevelText()
    {
        var groupId = PlayerPrefs.GetInt("LastGroupId", -1);
        var categoryId = PlayerPrefs.GetInt("LastCategoryId", -1);
        var levelId = PlayerPrefs.GetInt("LastLevelId");

        if (groupId >= 0 && categoryId >= 0)
        {
            var category = Database.CategoryGroups[groupId].Categories[categoryId];

            return string.Format("{0} - {1}", category.Name, levelId + 1);
        }

        return string.Empty;
    }

    /// <summary>
    /// True only for an award level that has no player record yet.
    /// </summary>
    public bool HasAward()
    {
        return LevelDatabaseController.Level.HasAward && PlayerData.GetLevelData(LevelDatabaseController) == null;
    }

    /// <summary>
    /// Compares records with stars against the total level count of all the group's categories; for
    /// example, categories of 10 and 5 levels need 15.
    /// </summary>
    private bool IsGroupFinish(int groupIndex)
    {
        var totalLevel = Database.CategoryGroups[groupIndex].Categories.Sum(x => x.Count);
        return CountGroupFinish(groupIndex) == totalLevel;
    }

    private int CountGroupFinish(int groupIndex)
    {
        return PlayerData.Data.Count(x => x.GroupId == groupIndex && x.nStar > 0);
    }

    /// <summary>
    /// Looks up the category in the controller's current group, not in an arbitrary group.
    /// </summary>
    private bool IsCategoryFinish(int categoryId)
    {
        var nLevelInGroup = LevelDatabaseController.CategoryGroup.Categories[categoryId].Count;
        return CountLevelPassOfCategory(categoryId) == nLevelInGroup;
    }
    
    /// <summary>
    /// Only the record for the final level (Count - 1) counts, and it must have at least one star.
    /// </summary>
    private bool IsLastLevelFinish(int categoryId)
    {
        var nLevelInGroup = LevelDatabaseController.CategoryGroup.Categories[categoryId].Count;
        return PlayerData.Data.Count(x => x.GroupId == LevelDatabaseController.GroupIndex && x.CategoryId == categoryId && x.LevelId == nLevelInGroup - 1  && x.nStar > 0) > 0;
    }

    private int CountLevelPassOfCategory(int categoryId)
    {
        return PlayerData.Data.Count(x => x.GroupId == LevelDatabaseController.GroupIndex && x.CategoryId == categoryId && x.nStar > 0);
    }

    private int CountStarOfCategory(int categoryId)
    {
        return PlayerData.Data.Where(x => x.GroupId == LevelDatabaseController.GroupIndex && x.CategoryId == categoryId).Sum(x => x.nStar);
    }

    /// <summary>
    /// Counts every record, including those with zero stars.
    /// </summary>
    public int CountPassedLevel()
    {
        return PlayerData.Data.Count();
    }

    /// <summary>
    /// Moves the saved position one step forward: the next level in the category, else level 0 of
    /// the next category, else category 0 of the next group, else nothing is saved. Example: with
    /// two categories of 10 levels, (0,0,9) becomes (0,1,0) and (0,1,9) becomes (1,0,0).
    /// </summary>
    private void SaveNextIndex()
    {
        var group = Database.CategoryGroups[LevelIndexSaver.Last.GroupId];
        var category = group.Categories[LevelIndexSaver.Last.CategoryId];

        if (LevelIndexSaver.Last.LevelId < category.Count - 1)
        {
            LevelIndexSaver.Add(LevelIndexSaver.Last.GroupId, LevelIndexSaver.Last.CategoryId, LevelIndexSaver.Last.LevelId + 1);
        }
        else if (LevelIndexSaver.Last.CategoryId < group.Categories.Count - 1)
        {
            LevelIndexSaver.Add(LevelIndexSaver.Last.GroupId, LevelIndexSaver.Last.CategoryId + 1, 0);

        }
        else if (LevelIndexSaver.Last.GroupId < Database.CategoryGroups.Count - 1)
        {
            LevelIndexSaver.Add(LevelIndexSaver.Last.GroupId + 1, 0, 0);
        }
        else
        {
            Debug.Log("You're fucked");
        }
    }
}
