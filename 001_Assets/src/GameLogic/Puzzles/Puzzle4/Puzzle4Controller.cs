/*
 * Drives the sliding-tile puzzle by dragging. Pressing on a tile that is not a hole starts a drag
 * and highlights it. While the button is held, a move is made whenever the pointer has entered
 * another cell that Puzzle4Progress.CanMove allows. Releasing the button ends the drag. Drag and
 * SelectedRealPosition carry the drag between frames, and SelectedRealPosition follows the dragged
 * tile after each move, so one drag can slide it across several cells.
 */
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle4Controller : PuzzleController<Puzzle4PuzzleStartSettings, Puzzle4Progress, Puzzle4GridManager, Puzzle4FxController>
    {
        /// <summary>
        /// True from a press on a movable tile until the button is released.
        /// </summary>
        private bool Drag;
        /// <summary>
        /// Board position where the dragged tile currently sits.
        /// </summary>
        private Index2<RealCoord> SelectedRealPosition;

        public Puzzle4Controller(Puzzle4PuzzleStartSettings puzzle4PuzzleStartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, DialogueController dialogueController, SettingsPanelGui settingsPanelGui, AchievementPanelGui achievementPanelGui, ZtmlPanelGui ztmlPanelGui, StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(puzzle4PuzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle4Progress ConstructPuzzleProgress(Puzzle4PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle4Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle4GridManager ConstructGridManager(Puzzle4Progress progress)
        {
            return new Puzzle4GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle4FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle4GridManager> puzzleGuiPack)
        {
            return new Puzzle4FxController(puzzleGuiPack);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            if (!Enable) return;
            var tile = GridManager.GetSelectedPuzzleTile(Camera);
            if (tile != null)
            {
                // Finds the index whose stored position equals the hovered tile's real position;
                // that index selects the tile render to highlight.
                var index = Progress.Array.FindIndex(i => CompareHelper.IsEqual(tile.RealPosition, i));
                // A new drag starts only on the press frame, and only if no drag is already
                // running.
                if (index.IsJust && Input.GetMouseButtonDown(0) && !Drag)
                {
                    var position = tile.RealPosition;
                    // Pressing on a hole position does not start a drag.
                    if (! Progress.HoleArray.Any(hole => hole == position))
                    {
                        Drag = true;
                        SelectedRealPosition = tile.RealPosition;
                        GridManager.ShowSelection(GridManager.PuzzleTile.Get(index.Value), PuzzleHelper.LayerTileSelection);
                    }
                }

                if (Drag && Input.GetMouseButton(0))
                {
                    // A move needs a different cell under the pointer and CanMove's approval.
                    // After the move the drag continues from the new cell.
                    if (CompareHelper.NotEqual(SelectedRealPosition, tile.RealPosition) && Progress.CanMove(SelectedRealPosition, tile.RealPosition))
                    {
                        var result = Progress.Move(SelectedRealPosition, tile.RealPosition);
                        FxController.Execute(result);
                        SelectedRealPosition = tile.RealPosition;
                    }
                }
            }
            // This check sits outside the tile test, so releasing the button anywhere, even off
            // the board, ends the drag and clears the highlight.
            if (Drag && !Input.GetMouseButton(0))
            {
                Drag = false;
                GridManager.HideSelection();
            }
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }
    }
}
