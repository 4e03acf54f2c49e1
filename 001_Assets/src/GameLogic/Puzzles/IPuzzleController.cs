/*
 * Puzzle controller contract. It inherits the listener interfaces of six GUI panels and adds a
 * per-frame update, enter and exit with choices for the buttons, a cheat GUI hook and a
 * localization refresh.
 */
namespace GameLogic
{
    public interface IPuzzleController : PuzzleHelpPanelGui.IListener, PuzzleWinPanelGui.IListener, PuzzleTopRightPanelGui.IListener, PuzzleTopLeftPanelGui.IListener, SettingsPanelGui.IListener, AchievementPanelGui.IListener
    {
        void OnUpdate(float elapse);

        void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation);

        /// <summary>
        /// The three flags match OnEnter's three button animations: close, left arrow and right
        /// arrow.
        /// </summary>
        void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton);

        bool OnCheatGui();

        void RefreshLocalization();
    }
}
