/*
 * Runs a level's state changes on top of the base game root. Starting a level sets Prepare,
 * requests the play screen and runs Prepare, and State becomes Playing once every start animator
 * has moved in. Replay and Next close the popup, move the start animators out, and only then pass
 * control to LevelManager. Pause and Resume switch State and the pause popup together. Win sets
 * State, publishes the win event with its star count, and publishes analytics events.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class SampleGameRoot : BaseGameRoot
{
    /// <summary>
    /// These are moved in during Prepare and moved out before Replay and Next.
    /// </summary>
    public List<BaseRxAnimator> StartGameAnimators;
    public List<BaseRxAnimator> IntroAnimators;
    public List<BaseRxAnimator> StarAnimators;

    protected int Minute;

    protected override void Register()
    {
        base.Register();
    }

    public override void GameRoot_StartLevel(StartLevelEvent data)
    {
        base.GameRoot_StartLevel(data);
        // Minutes since year 1 are stored. Win subtracts them from the current count, so a start at
        // 10:58 and a win at 11:01 log 3.
        Minute = (int) (DateTime.Now.Ticks / TimeSpan.TicksPerMinute);
        State.Value = GameState.Prepare;
        Publish(new RequestScreenCommand() {RequestScreenType = typeof(PlayScreen)});
        GameRoot_Prepare();
    }

    public override void GameRoot_Prepare(GameSaveBase gameSave = null)
    {
        base.GameRoot_Prepare(gameSave);

        // State stays Prepare until the observable from WhenAllMoveIn emits, and only then becomes
        // Playing.
        StartGameAnimators.WhenAllMoveIn().Subscribe(_ => { State.Value = GameState.Playing; });
    }

    public override void GameRoot_Win()
    {
        base.GameRoot_Win();
    }

    public override void GameRoot_Replay()
    {
        base.GameRoot_Replay();

        // The three steps run in sequence: the move-out starts after the popup has finished
        // closing, and LevelManager.Replay runs after the move-out emits.
        PopupManager.Instance.ClosePopup(() =>
        {
            //hide GameScene
            var outSequence = StartGameAnimators.WhenAllMoveOut();
            outSequence.Subscribe(_ => { LevelManager.Instance.Replay(); });
        });
    }


    public override void GameRoot_Next()
    {
        base.GameRoot_Next();
        PopupManager.Instance.ClosePopup(() =>
        {
            //hide GameScene
            var outSequence = StartGameAnimators.WhenAllMoveOut();
            // Uses the same sequence as Replay but ends in LevelManager.Next.
            outSequence.Subscribe(_ => { LevelManager.Instance.Next(); });
        });
    }

    public override void GameRoot_Pause()
    {
        base.GameRoot_Pause();
        // State is changed before the popup opens, and Resume undoes both steps.
        State.Value = GameState.Pause;
        PopupManager.Instance.ShowPopup(PopupEnum.Pause);
    }

    public override void GameRoot_Resume()
    {
        base.GameRoot_Resume();
        State.Value = GameState.Playing;
        PopupManager.Instance.ClosePopup();
    }

    /// <summary>
    /// Virtual, and not one of the base overrides. The star count goes into GameWinEvent and into
    /// the star-number analytics event.
    /// </summary>
    public virtual void Win(int star)
    {
        State.Value = GameState.Win;
        Publish(new GameWinEvent() {Stars = star});
        // Both level-name events read the global level through LevelManager.Instance cast to
        // StandardLevelRoot.
        Publish(new AnalyticLogEvent("game_scene_win_" + (LevelManager.Instance as StandardLevelRoot).LevelDatabaseController.GlobalLevel()));
        Publish(new AnalyticLogEvent("game_scene_win_star_number", "star_number", star));
        Publish(new AnalyticLogEvent("game_scene_win", "level_name", (LevelManager.Instance as StandardLevelRoot).LevelDatabaseController.GlobalLevel()));
        Publish(new AnalyticLogEvent("game_scene_level_win_duration", "level_duration", (int) (DateTime.Now.Ticks / TimeSpan.TicksPerMinute) - Minute));

    }
}
