/*
 * Handles clicks in the pick-two-and-swap puzzle and gives the controller base its progress, grid
 * and effect objects. Each frame it moves a green hover frame over the tile under the pointer.
 * Once a tile has been picked, the frame only appears on tiles the progress says can be moved to.
 * A left click moves with the picked tile, drops the pick when the same tile is clicked again, or
 * picks the clicked tile. Each returned MoveResult goes to the effect controller.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle8Controller :
        PuzzleController<Puzzle8StartSettings, Puzzle8Progress, Puzzle8GridManager, Puzzle8FxController>
    {
        public Puzzle8Controller(
            Puzzle8StartSettings startSettings,
            PuzzlePanelGui puzzlePanelGui,
            PuzzleTopRightPanelGui puzzleTopRightPanelGui,
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
            PuzzleHelpPanelGui puzzleHelpPanelGui,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui,
            PuzzleWinPanelGui puzzleWinPanelGui,
            DialogueController dialogueController,
            SettingsPanelGui settingsPanelGui,
            AchievementPanelGui achievementPanelGui,
            ZtmlPanelGui ztmlPanelGui,
            StateMachineData stateMachineData,
            IStateMachine stateMachine) :
            base(startSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui,
                puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui,
                ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle8Progress ConstructPuzzleProgress(
            Puzzle8StartSettings puzzleStartSettings,
            IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine,
            System.Random random)
        {
            return new Puzzle8Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle8GridManager ConstructGridManager(Puzzle8Progress progress)
        {
            return new Puzzle8GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle8FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle8GridManager> puzzleGuiPack)
        {
            return new Puzzle8FxController(puzzleGuiPack);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            if (!Enable)
            {
                return;
            }

            var puzzleTile = GridManager.GetSelectedPuzzleTile(Camera);

            if (puzzleTile == null)
            {
                GridManager.HideSelection1();
            }
            else
            {
                // With a tile picked, hovering only highlights valid partners, so the frame shows
                // where a click will swap.
                if (Progress.SelectedTileCoord.IsJust)
                {
                    if (Progress.CanMove(puzzleTile.RightCoord))
                    {
                        GridManager.ShowSelection1(puzzleTile, PuzzleHelper.LayerTileSelection);
                    }
                    else
                    {
                        GridManager.HideSelection1();
                    }
                }
                else
                {
                    GridManager.ShowSelection1(puzzleTile, PuzzleHelper.LayerTileSelection);
                }
            }

            // The branches are tried in this order, so a click that CanMove accepts always swaps,
            // even before the same-tile check.
            if (puzzleTile != null && Input.GetMouseButtonDown(0))
            {
                if (Progress.CanMove(puzzleTile.RightCoord))
                {
                    var result = Progress.Move(puzzleTile.RightCoord);
                    FxController.Execute(result);
                }
                else if (Progress.SelectedSame(puzzleTile.RightCoord))
                {
                    var result = Progress.Deselect();
                    FxController.Execute(result);
                }
                else
                {
                    // The red frame for the new pick is shown by the effect controller when it
                    // runs the select process.
                    var result = Progress.Select(puzzleTile.RightCoord);
                    FxController.Execute(result);
                }
            }
        }
        /// <summary>
        /// Both frames are hidden on a win: the hover frame and the frame of a picked tile.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection1();
            GridManager.HideSelection2();
        }

    }
}
