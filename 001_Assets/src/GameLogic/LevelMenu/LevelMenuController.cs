/*
 * Handles the level menu's input and keeps its GUI in step with the player profile, which holds a
 * logic value and a visual value for each sublevel state, each score and each episode lock. On
 * construction and after every episode change, Sync compares the two values for the current
 * episode. It queues an effect process for each change worth showing and copies logic into visual,
 * and then the effect controller plays the queue. Navigation first changes the profile's current
 * episode and queues the page change, and Sync then appends that episode's pending changes behind
 * it.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class LevelMenuController : LevelTopRightPanelGui.IListener,
        LevelArrowPanelGui.IListener,
        LevelPanelGui.IListener,
        LevelBoxGui.IListener
    {
        readonly LevelTopRightPanelGui LevelTopRightPanelGui;
        readonly LevelArrowPanelGui LevelArrowPanelGui;
        readonly LevelPanelGui LevelPanelGui;
        readonly LevelBoxContainerGui LevelBoxContainerGui;
        readonly IStateMachine StateMachine;
        readonly StateMachineData StateMachineData;
        readonly LevelMenuFxController FxController;

        /// <summary>
        /// Read from the profile on every access, so it returns the new episode straight after
        /// SetCurrentEpisodeIndex.
        /// </summary>
        Index1<EpisodeSet> EpisodeIndex
        {
            get
            {
                return StateMachineData.ProfileManager.CurrentProfile.CurrentEpisodeIndex;
            }
        }

        VersionBool LeftArrowVisible = new VersionBool(false);
        VersionBool RightArrowVisible = new VersionBool(false);

        public LevelMenuController(IStateMachine stateMachine, StateMachineData stateMachineData, LevelTopRightPanelGui levelTopRightPanelGui, LevelArrowPanelGui levelArrowPanelGui, LevelPanelGui levelPanelGui, LevelBoxContainerGui levelBoxContainerGui, LevelMenuFxController fxController)
        {
            StateMachine = stateMachine;
            StateMachineData = stateMachineData;
            LevelTopRightPanelGui = levelTopRightPanelGui;
            LevelArrowPanelGui = levelArrowPanelGui;
            LevelPanelGui = levelPanelGui;
            LevelBoxContainerGui = levelBoxContainerGui;
            FxController = fxController;

            // Boxes and panels are first set to the profile's visual values; Sync then queues
            // effects only for what differs from the logic values.
            FxController.InitLevelBox();
            FxController.RefreshAll(MoveableProcessType.Skip);

            var moveResult = new MoveResult();
            Sync(moveResult);
            FxController.Execute(moveResult);
        }

        public void OnEnter(
            AnimationTriggerType closeButtonAnimation,
            AnimationTriggerType leftArrowButtonAnimation,
            AnimationTriggerType rightArrowButtonAnimation)
        {
            FxController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
        }

        public void OnUpdate(float elapse)
        {
            LevelTopRightPanelGui.OnUpdate(elapse);
            LevelArrowPanelGui.OnUpdate(elapse);
            LevelPanelGui.OnUpdate(elapse);
            LevelBoxContainerGui.OnUpdate(elapse);
            FxController.OnUpdate(elapse);
        }

        void Sync(MoveResult moveResult)
        {
            StateMachineData.PlatformController.StoreStats();

            // sync all states from profile manager
            foreach (var i in SetInfoHelper.SublevelSet)
            {
                var levelIndex = SetInfoHelper.LevelSet.GetIndex(EpisodeIndex, i);

                // get all states
                var levelState = StateMachineData.ProfileManager.GetSublevelStateType(levelIndex).Logic;
                var levelVisual = StateMachineData.ProfileManager.GetSublevelStateType(levelIndex).Visual;
                bool isPuzzle = i == GameplayHelper.PuzzleIndex;

                // show unlocked level
                if (levelVisual != levelState)
                {
                    // Only a newly unlocked sublevel or a completed puzzle is animated. Any other
                    // change, such as Completed on a hog level, is synced without an effect.
                    if (levelState == LevelStateType.Unlocked || (levelState == LevelStateType.Completed && isPuzzle))
                    {
                        moveResult.AddAfterLast(new SetSublevelStateFxProcess(levelIndex, levelState));
                    }

                    // Marked as synced whether or not an effect was queued, so a later Sync does
                    // not find the same difference again.
                    StateMachineData.ProfileManager.SyncSublevelStateType(levelIndex);
                }
                {
                    // Puzzle sublevels get no score effect; LevelBoxGui.Set also hides the score
                    // panel for them.
                    if (!isPuzzle)
                    {
                        // show score box on level
                        var score = StateMachineData.ProfileManager.GetSublevelScore(levelIndex).Logic;
                        var scoreVisual = StateMachineData.ProfileManager.GetSublevelScore(levelIndex).Visual;
                        if (scoreVisual != score)
                        {
                            // Effects are appended in sublevel order, after any page change that
                            // is already queued.
                            moveResult.AddAfterLast(new ShowScoreFxProcess(levelIndex, score));
                            StateMachineData.ProfileManager.SyncSublevelScore(levelIndex);
                        }
                    }
                }
            }

            {
                // a little hack, we just sync the right lock
                var episodeLock = StateMachineData.ProfileManager.GetEpisodeLockStatus(EpisodeIndex).Logic;
                var episodeLockVisual = StateMachineData.ProfileManager.GetEpisodeLockStatus(EpisodeIndex).Visual;
                if (episodeLockVisual != episodeLock)
                {
                    // Only a change from some lock to no lock plays the right-arrow unlock; any
                    // other lock change is synced without an effect.
                    if (episodeLockVisual != LockStatus.None && episodeLock == LockStatus.None)
                    {
                        moveResult.AddAfterLast(new UnlockRightArrowFxProcess());
                    }

                    StateMachineData.ProfileManager.SyncLockStatus(EpisodeIndex);
                }
            }
        }

        public void OnCloseButtonClick()
        {
            GameplayHelper.SetMainMenuState(StateMachine);
        }

        public void OnLeftArrowButtonClick()
        {
            // The bound check keeps Plus(-1) from leaving the episode range.
            if (EpisodeIndex == SetInfoHelper.EpisodeSet.MinIndex)
            {
                return;
            }

            StateMachineData.ProfileManager.SetCurrentEpisodeIndex(EpisodeIndex.Plus(-1));
            var moveResult = new MoveResult();
            // EpisodeIndex already holds the new episode here, so the page change is queued first
            // and Sync adds that episode's pending effects after it.
            moveResult.AddAfterLast(new SetCurrentEpisodeFxProcess(EpisodeIndex));
            Sync(moveResult);
            FxController.Execute(moveResult);
        }

        public void OnRightArrowButtonClick()
        {
            // Mirrors the left arrow, bounded by MaxIndex instead.
            if (EpisodeIndex == SetInfoHelper.EpisodeSet.MaxIndex)
            {
                return;
            }

            StateMachineData.ProfileManager.SetCurrentEpisodeIndex(EpisodeIndex.Plus(1));
            var moveResult = new MoveResult();
            moveResult.AddAfterLast(new SetCurrentEpisodeFxProcess(EpisodeIndex));
            Sync(moveResult);
            FxController.Execute(moveResult);
        }

        public void OnRightArrowButtonClickInactive()
        {
            // Shows the locked-arrow message in a small panel and changes no state.
            StateMachine.ShowMessagePanel(StateMachineData.GetLocalizedText(LocalizedTextType.MessagePanelLockedArrow), MessagePanelGui.PanelSize.Small);
        }

        /// <summary>
        /// Jumps straight to the given episode with no bound or lock check here. Unlike the arrow
        /// handlers, it also calls StopJimJim on the arrow panel.
        /// </summary>
        public void OnDotClick(Index1<EpisodeSet> episodeIndex)
        {
            StateMachineData.ProfileManager.SetCurrentEpisodeIndex(episodeIndex);
            var moveResult = new MoveResult();
            moveResult.AddAfterLast(new SetCurrentEpisodeFxProcess(EpisodeIndex));
            Sync(moveResult);
            FxController.Execute(moveResult);
            LevelArrowPanelGui.StopJimJim();
        }

        public void OnLevelButtonClick(Index2<LevelSet> levelIndex)
        {
            // The sublevel at GameplayHelper.PuzzleIndex opens the puzzle state with settings from
            // the database; any other sublevel opens the hog state.
            if (SetInfoHelper.LevelSet.Projector2.GetProj(levelIndex) == GameplayHelper.PuzzleIndex)
            {
                StateMachine.SetPuzzleState(PuzzleHelper.GetPuzzleStartSetting(StateMachineData.DataBase, levelIndex));
            }
            else
            {
                StateMachine.SetHogState(StateMachineData.Data.GetLevelStartSettings(levelIndex));
            }
        }

        public void OnLevelButtonClickInactive(Index2<LevelSet> levelIndex)
        {
            StateMachine.ShowMessagePanel(StateMachineData.GetLocalizedText(LocalizedTextType.MessagePanelLockedLevel), MessagePanelGui.PanelSize.Small);
        }

        /// <summary>
        /// Debug buttons drawn with GUILayout; returns true if any of them was clicked during this
        /// call.
        /// </summary>
        public bool OnCheatGui()
        {
            bool hadClicked = false;
            foreach (var i in SetInfoHelper.SublevelSet)
            {
                var levelIndex = SetInfoHelper.LevelSet.GetIndex(EpisodeIndex, i);
                var stateType = StateMachineData.ProfileManager.GetSublevelStateType(levelIndex);
                // One button for each sublevel whose visual state is Unlocked. Its state and score
                // are not synced here, so a later Sync sees the difference and queues the effects.
                if (stateType.Visual == LevelStateType.Unlocked)
                {
                    if (UnityEngine.GUILayout.Button($"Complete {GameplayHelper.GetSublevelTotalNumber(levelIndex)} with 1000", UnityEngine.GUILayout.Height(50)))
                    {
                        StateMachineData.ProfileManager.CompleteSublevel(levelIndex, new ScoreInfo { ItemBonus = 1000 }, false, 0, true);
                        StateMachineData.SyncScore();
                        StateMachine.SetLevelMenuState();
                        hadClicked = true;
                    }
                }
            }

            {
                // Completes every sublevel up to HogIndex with 3000 and syncs each one's state and
                // score at once, so Sync queues no effects for them.
                if (UnityEngine.GUILayout.Button($"Complete {GameplayHelper.GetSublevelTotalNumber(SetInfoHelper.LevelSet.GetIndex(EpisodeIndex, SetInfoHelper.SublevelSet.MinIndex))} - {GameplayHelper.GetSublevelTotalNumber(SetInfoHelper.LevelSet.GetIndex(EpisodeIndex, GameplayHelper.HogIndex))} with 3000", UnityEngine.GUILayout.Height(50)))
                {
                    foreach (var i in SetInfoHelper.SublevelSet)
                    {
                        if (i <= GameplayHelper.HogIndex)
                        {
                            var levelIndex = SetInfoHelper.LevelSet.GetIndex(EpisodeIndex, i);
                            StateMachineData.ProfileManager.CompleteSublevel(levelIndex, new ScoreInfo { ItemBonus = 3000 }, false, 0, true);
                            StateMachineData.ProfileManager.SyncSublevelScore(levelIndex);
                            StateMachineData.ProfileManager.SyncSublevelStateType(levelIndex);
                            StateMachineData.SyncScore();
                        }
                    }
                    StateMachine.SetLevelMenuState();
                    hadClicked = true;
                }
            }

            return hadClicked;
        }
    }
}
