/*
 * Turns the level menu's queued effect processes into renders and keeps the menu GUI matched to
 * the profile's visual values. GetFxProcessRender pairs each of the four level menu process types
 * with its render and passes this controller along, so the render can reach the panels exposed as
 * properties. The refresh methods read only visual values, so they show what has already been
 * synced. The arrow visibility flags remember the last applied state, so an arrow animates only
 * when that state flips.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class LevelMenuFxController : FxController, ILevelMenuFxController
    {
        readonly IStateMachineShowDialoguePanel StateMachine;
        readonly StateMachineData StateMachineData;

        /// <summary>
        /// Hold the last arrow visibility applied; OnEnter sets them from the entry animations and
        /// RefreshAll sets them from the profile.
        /// </summary>
        VersionBool LeftArrowVisible = new VersionBool(false);
        VersionBool RightArrowVisible = new VersionBool(false);

        public LevelMenuFxController(IStateMachineShowDialoguePanel stateMachine, StateMachineData stateMachineData, LevelTopRightPanelGui levelTopRightPanelGui, LevelPanelGui levelPanelGui, LevelArrowPanelGui levelArrowPanelGui, LevelBoxContainerGui levelBoxContainerGui, LevelMenuSceneHierarchy levelMenuSceneHierarchy)
        {
            StateMachine = stateMachine;
            StateMachineData = stateMachineData;

            LevelTopRightPanelGui = levelTopRightPanelGui;
            LevelPanelGui = levelPanelGui;
            LevelArrowPanelGui = levelArrowPanelGui;
            LevelBoxContainerGui = levelBoxContainerGui;
            LevelMenuSceneHierarchy = levelMenuSceneHierarchy;
        }

        /// <summary>
        /// Exposed so that the renders created below can drive the panels.
        /// </summary>
        public LevelTopRightPanelGui LevelTopRightPanelGui { get; set; }
        public LevelPanelGui LevelPanelGui { get; set; }
        public LevelArrowPanelGui LevelArrowPanelGui { get; set; }
        public LevelBoxContainerGui LevelBoxContainerGui { get; set; }
        public LevelMenuSceneHierarchy LevelMenuSceneHierarchy { get; set; }

        Index1<EpisodeSet> EpisodeIndex
        {
            get
            {
                return StateMachineData.ProfileManager.CurrentProfile.CurrentEpisodeIndex;
            }
        }

        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            // Any process type other than these four throws.
            if (fxProcess is ShowScoreFxProcess) return new ShowScoreFxProcessRender(this, fxProcess as ShowScoreFxProcess);
            if (fxProcess is SetSublevelStateFxProcess) return new SetSublevelStateFxProcessRender(this, fxProcess as SetSublevelStateFxProcess);
            if (fxProcess is SetCurrentEpisodeFxProcess) return new SetCurrentEpisodeFxProcessRender(this, fxProcess as SetCurrentEpisodeFxProcess);
            if (fxProcess is UnlockRightArrowFxProcess) return new UnlockRightArrowFxProcessRender(this, fxProcess as UnlockRightArrowFxProcess);
            throw new System.Exception();
        }

        public override void Execute(FxProcess fxProcess)
        {
            throw new System.Exception();
        }

        public void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
            // The arrows and the close button play the animations chosen by the caller, while the
            // dot panel is shown every time.
            LevelArrowPanelGui.LeftArrowButtonPlay(leftArrowButtonAnimation);
            LevelArrowPanelGui.RightArrowButtonPlay(rightArrowButtonAnimation);
            LevelTopRightPanelGui.Play(closeButtonAnimation);
            LevelPanelGui.ShowInstantly();

            // Recording the visibility that the entry animation implies keeps RefreshAll from
            // replaying Show on an arrow that is already shown.
            LeftArrowVisible.Set(leftArrowButtonAnimation == AnimationTriggerType.Show || leftArrowButtonAnimation == AnimationTriggerType.ShowInstantly);
            RightArrowVisible.Set(rightArrowButtonAnimation == AnimationTriggerType.Show || rightArrowButtonAnimation == AnimationTriggerType.ShowInstantly);
        }

        public void RefreshPageDot(MoveableProcessType skipProcess)
        {
            var currentEpisodeIndex = StateMachineData.ProfileManager.CurrentProfile.CurrentEpisodeIndex;
            foreach (var i in LevelPanelGui.PageDotGui.TraverseWithIndex())
            {
                var pageDot = i.Object;
                var episodeIndex = i.Index;
                var unlock = false;
                // The first episode's dot is always unlocked; any other dot unlocks once the
                // previous episode's visual lock status is None.
                if (episodeIndex == SetInfoHelper.EpisodeSet.MinIndex)
                {
                    unlock = true;
                }
                else
                {
                    var lastLockStatus = StateMachineData.ProfileManager.GetEpisodeLockStatus(episodeIndex.Plus(-1));
                    unlock = lastLockStatus.Visual == LockStatus.None;
                }
                pageDot.SetCurrent(unlock, episodeIndex == currentEpisodeIndex, skipProcess);
                // Updating with zero elapsed time pushes the new values to the dot without
                // advancing time.
                pageDot.OnUpdate(0);
            }
        }

        public void InitLevelBox()
        {
            // Every box in every container gets its visual state and score, which leaves logic
            // changes for Sync to animate.
            foreach (var i in LevelBoxContainerGui.ContainerList)
            {
                foreach (var j in i.LevelBoxGuiArray)
                {
                    var levelState = StateMachineData.ProfileManager.GetSublevelStateType(j.LevelIndex);
                    var levelScore = StateMachineData.ProfileManager.GetSublevelScore(j.LevelIndex);
                    j.Set(levelState.Visual, levelScore.Visual, j.LevelIndex);
                }
            }
        }

        public void RefreshAll(MoveableProcessType moveableProcessType)
        {
            LevelBoxContainerGui.SetCurrentEpisodeIndex(EpisodeIndex, moveableProcessType);
            LeftArrowVisible.Set(GameplayHelper.LevelMenuLeftArrowButtonVisible(StateMachineData.ProfileManager));
            RightArrowVisible.Set(GameplayHelper.LevelMenuRightArrowButtonVisible(StateMachineData.ProfileManager));
            RefreshPageDot(moveableProcessType);
            RefreshArrowPanelGui(LeftArrowVisible, LevelArrowPanelGui.LeftArrowButtonPlay);
            RefreshArrowPanelGui(RightArrowVisible, LevelArrowPanelGui.RightArrowButtonPlay);
            RefreshLock();
        }

        static void RefreshArrowPanelGui(VersionBool arrowVisible, System.Action<AnimationTriggerType> playAnimation)
        {
            // Plays Hide or Show only when the flag changed since it was last set; an unchanged
            // flag plays nothing.
            if (arrowVisible.BecomeFalse())
            {
                playAnimation(AnimationTriggerType.Hide);
            }
            if (arrowVisible.BecomeTrue())
            {
                playAnimation(AnimationTriggerType.Show);
            }
        }

        // hack, support only unlock right arrow
        public void RefreshLock()
        {
            // The lock is drawn on the arrow panel while the current episode's visual lock status
            // is anything other than None.
            var lockStatus = StateMachineData.ProfileManager.GetEpisodeLockStatus(EpisodeIndex);
            LevelArrowPanelGui.SetLockVisible(lockStatus.Visual != LockStatus.None);
        }
    }
}
