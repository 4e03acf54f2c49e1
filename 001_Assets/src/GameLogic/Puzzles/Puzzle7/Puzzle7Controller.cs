/*
 * Drives drag-to-swap input for the mirror puzzle and gives the base controller its progress, grid
 * and effect objects. Each frame OnUpdate takes the tile under the pointer and finds it in
 * Progress.Array by real cell. A left-button press on that tile starts a drag and shows the
 * selection frame. While the button stays down and no effect runs, moving onto a neighbouring cell
 * swaps through the progress and passes the MoveResult to the effect controller. Releasing the
 * button ends the drag.
 */
using System;
using DataBaseLib;
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle7Controller :
        PuzzleController<Puzzle7StartSettings, Puzzle7Progress, Puzzle7GridManager, Puzzle7FxController>
    {
        public Puzzle7Controller(
            Puzzle7StartSettings puzzle7StartSettings,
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
            IStateMachine stateMachine)
            : base(
                puzzle7StartSettings,
                puzzlePanelGui,
                puzzleTopRightPanelGui,
                puzzleTopLeftPanelGui,
                puzzleHelpPanelGui,
                puzzleCompletedPanelGui,
                puzzleWinPanelGui,
                dialogueController,
                settingsPanelGui,
                achievementPanelGui,
                ztmlPanelGui,
                stateMachineData,
                stateMachine)
        {
        }

        protected override Puzzle7Progress ConstructPuzzleProgress(Puzzle7StartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle7Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        /// <summary>
        /// The grid gets the same progress instance, so its Init can read each tile's starting cell
        /// from Progress.Array.
        /// </summary>
        protected override Puzzle7GridManager ConstructGridManager(Puzzle7Progress progress)
        {
            return new Puzzle7GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle7FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle7GridManager> puzzleGuiPack)
        {
            return new Puzzle7FxController(puzzleGuiPack);
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        /// <summary>
        /// Drag lasts from a press on a tile until the button is released; SelectedRealCoord is the
        /// cell the next swap starts from.
        /// </summary>
        private bool Drag;
        private Index2<RealCoord> SelectedRealCoord;

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            if (!Enable)
            {
                return;
            }
            
            var selectedTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedTile != null)
            {
                // FindIndex yields the right coordinate whose entry holds this cell, and that
                // coordinate is also the render's key in PuzzleTile. With no match, no drag starts
                // on this tile.
                var index = Progress.Array.FindIndex(i => selectedTile.RealCoord.IsEqual(i));
                if (index.IsJust)
                {
                    if (Input.GetMouseButtonDown(0) && !Drag)
                    {
                        Drag = true;
                        SelectedRealCoord = selectedTile.RealCoord;
                        var render = GridManager.PuzzleTile.Get(index.Value);
                        GridManager.ShowSelection(render, PuzzleHelper.LayerTileSelection);
                    }
                }

                if (Drag && Input.GetMouseButton(0))
                {
                    // Moves wait while an effect is playing, so a fast drag cannot start a swap
                    // during the previous flip.
                    if (!FxController.InProcess())
                    {
                        if (SelectedRealCoord.NotEqual(selectedTile.RealCoord))
                        {
                            if (Progress.CanMove(SelectedRealCoord, selectedTile.RealCoord))
                            {
                                 var moveResult = Progress.Move(SelectedRealCoord, selectedTile.RealCoord);
                                 FxController.Execute(moveResult);
                                 
                                 // Drag stays true and the origin is reassigned from the hovered
                                 // tile, so more swaps can follow without releasing the button.
                                 SelectedRealCoord = selectedTile.RealCoord;
                            }
                        }
                    }
                }
            }
            // This check runs even with no tile under the pointer, so releasing off the board
            // still ends the drag.
            if (Drag && !Input.GetMouseButton(0))
            {
                Drag = false;
                GridManager.HideSelection();
            }
        }
    }
}
