/*
 * Switches the state machine to each screen state. Hog and puzzle states take start settings, the
 * store takes whether it was opened from a puzzle, and the main menu takes a background scene
 * name.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IStateMachineSwitcher
    {
        void SetTestMenuState();

        void SetMainMenuState(string backgroundScene);

        void SetTestLevelMenuState();

        void SetLevelMenuState();

        void SetAuthState();

        void SetSplashScreenState();

        void SetHogState(HogStartSettings hogStartSettings);

        void SetPuzzleState(PuzzleStartSettings puzzleStartSettings);

        void SetStoreState(bool fromPuzzle);

        void SetAssetBundleLoadingState();
    }
}
