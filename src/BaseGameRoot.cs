/*
 * Abstract root view for a game: on Awake it stores itself in the static Instance, and on Register
 * it subscribes to the start-level and escape events. Reactive properties hold the game state,
 * category and level ids, hint and move counts, coin, score and elapsed time for subclasses to
 * update. The escape handler picks the back action by the current screen: pause or resume while
 * playing, close an open popup, or step back from level select to category select to menu. The
 * other virtual methods are empty hooks for subclasses to override.
 */
using System.Collections;
using UniRx;
using UnityEngine;

public abstract class BaseGameRoot : FenraroView {
    /// <summary>
    /// Assigned in Awake, so each root that awakens replaces the one before it; it stays null until
    /// any Awake runs.
    /// </summary>
    public static BaseGameRoot Instance;

    public string SaveKey = "Game";

    public GameStateReactiveProperty State;
    public IntReactiveProperty CategoryId;
    public IntReactiveProperty LevelId;
    public IntReactiveProperty HintCount;
    public IntReactiveProperty MoveCount;
    public IntReactiveProperty Coin;
    public IntReactiveProperty Score;
    public FloatReactiveProperty TimeCount;

    [HideInInspector]
    public Level LevelDescriptor;
    [HideInInspector]
    public BaseGameSkill CurrentSkill;

    protected override void Awake() {
        base.Awake();
        Instance = this;
    }

    protected override void Register() {
        base.Register();
        OnEvent<StartLevelEvent>().Subscribe(GameRoot_StartLevel);
        OnEvent<CustomEscapeEvent>().Subscribe(CustomEscapeEventHandler);
    }

    protected override IEnumerator Start() {
        return base.Start();
    }

    public virtual void CustomEscapeEventHandler(CustomEscapeEvent data) {
        var type = ScreenManager.Instance.CurrentScreenType.Value;
        // The play screen is checked before popups, so on that screen escape only toggles pause
        // and never closes a popup; in any state other than Playing or Pause it does nothing.
        if (type == typeof(PlayScreen)) {
            if (State.Value == GameState.Playing) {
                GameRoot_Pause();
            } else if (State.Value == GameState.Pause) {
                GameRoot_Resume();
            }
        } else if (PopupManager.Instance.CurrentPopup != PopupEnum.None) {
            PopupManager.Instance.ClosePopup();
        } else if (type == typeof(MenuScreen)) {
            // On the menu screen escape only logs a message.
            print("Application Quit");
        } else if (type == typeof(CategorySelectScreen)) {
            Publish(new RequestScreenCommand() {
                RequestScreenType = typeof(MenuScreen)
            });
        } else if (type == typeof(LevelSelectScreen)) {
            Publish(new RequestScreenCommand() {
                RequestScreenType = typeof(CategorySelectScreen)
            });
        }
    }

    public virtual void GameBoard_PrepareBoard(Level level) { }
    public virtual void GameBoard_InitSave(GameSaveBase save) { }
    public virtual void GameBoard_InitTutorial(BaseTutorial tutorial) { }

    /// <summary>
    /// Register wires StartLevelEvent here; it does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void GameRoot_StartLevel(StartLevelEvent data) { }
    public virtual void GameRoot_Start(GameSaveBase gameSave) { }
    public virtual void GameRoot_Prepare(GameSaveBase gameSave) { }
    public virtual void GameRoot_StartTutorial(GameSaveBase gameSave, BaseTutorial tutorial) { }
    public virtual void GameRoot_Replay() { }
    public virtual void GameRoot_Next() { }
    public virtual void GameRoot_Clear() { }
    public virtual void GameRoot_New() { }
    public virtual void GameRoot_Pause() { }
    public virtual void GameRoot_Resume() { }
    public virtual void GameRoot_Save() { }
    public virtual void GameRoot_Lose() { }
    public virtual void GameRoot_Win() { }
    public virtual void GameRoot_Hint() { }
    public virtual void GameRoot_Undo() { }
    public virtual void GameRoot_DoHint() { }
}
