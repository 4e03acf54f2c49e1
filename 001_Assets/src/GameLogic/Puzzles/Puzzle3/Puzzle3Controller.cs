/*
 * Drives the rotation puzzle. It builds the progress, grid and effect controller through the base
 * class factory methods. Each frame it highlights the tile under the pointer, and on a click it
 * asks Puzzle3Progress to turn that tile and hands the returned MoveResult to the effect
 * controller.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle3Controller : PuzzleController<Puzzle3PuzzleStartSettings, Puzzle3Progress, Puzzle3GridManager, Puzzle3FxController>
    {
        public Puzzle3Controller(Puzzle3PuzzleStartSettings puzzle3PuzzleStartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, DialogueController dialogueController, SettingsPanelGui settingsPanelGui, AchievementPanelGui achievementPanelGui, ZtmlPanelGui ztmlPanelGui, StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(puzzle3PuzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle3Progress ConstructPuzzleProgress(Puzzle3PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle3Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle3GridManager ConstructGridManager(Puzzle3Progress progress)
        {
            return new Puzzle3GridManager(progress,StateMachineData.AssetBundleManager);
        }

        protected override Puzzle3FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle3GridManager> puzzleGuiPack)
        {
            return new Puzzle3FxController(puzzleGuiPack);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // Input is ignored while the controller is disabled, though the base update still runs
            // first.
            if (!Enable) return;
            // The highlight follows the hovered tile every frame and is removed as soon as the
            // pointer is over no tile.
            var tile = GridManager.GetSelectedPuzzleTile(Camera);
            if (tile != null)
            {
                GridManager.ShowSelection(tile, PuzzleHelper.LayerTileSelection);
            }
            else
            {
                GridManager.HideSelection();
            }

            // GetMouseButtonDown is true only on the frame the button is pressed, so each click
            // turns a tile exactly one step.
            if (tile != null && Input.GetMouseButtonDown(0))
            {
                var result = Progress.Rotate(tile.RightCoord);
                FxController.Execute(result);
            }
        }

        /// <summary>
        /// Removes the highlight so it doesn't remain on the finished board.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection();
        }
    }
}
