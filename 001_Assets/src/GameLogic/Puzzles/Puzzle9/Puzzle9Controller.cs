/*
 * Drives the diagonal-swap puzzle from mouse input and wires its progress, grid manager and effect
 * controller into the shared controller base. Pressing the button over a tile starts a drag and
 * highlights that tile. While the button stays down, moving onto another position that
 * Progress.CanMove accepts swaps the two tiles and hands the result to the effect controller, and
 * the drag keeps following the dragged tile. Releasing the button ends the drag and hides the
 * highlight, as does a win.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle9Controller : PuzzleController<Puzzle9StartSettings, Puzzle9Progress, Puzzle9GridManager,
        Puzzle9FxController>
    {
        /// <summary>
        /// True from a press over a tile until the button is released; SelectedRealCoord holds the
        /// board position of the tile being dragged.
        /// </summary>
        private bool Drag;
        private Index2<RealCoord> SelectedRealCoord;

        public Puzzle9Controller(Puzzle9StartSettings puzzle9StartSettings,
            PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui,
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui,
            DialogueController dialogueController, SettingsPanelGui settingsPanelGui,
            AchievementPanelGui achievementPanelGui, ZtmlPanelGui ztmlPanelGui,
            StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(puzzle9StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui,
                puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui,
                achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle9Progress ConstructPuzzleProgress(Puzzle9StartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle9Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle9GridManager ConstructGridManager(Puzzle9Progress progress)
        {
            return new Puzzle9GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle9FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle9GridManager> puzzleGuiPack)
        {
            return new Puzzle9FxController(puzzleGuiPack);
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            if (!Enable) return;

            var puzzleTileUnderCursor = GridManager.GetSelectedPuzzleTile(Camera);
            if (puzzleTileUnderCursor != null)
            {
                // Finds which home coordinate's tile currently sits at the position under the
                // cursor; the highlight is placed on that home coordinate's render.
                var maybeIndex = Progress.Array.FindIndex(i => puzzleTileUnderCursor.RealCoord.IsEqual(i));
                if (maybeIndex.IsJust && Input.GetMouseButtonDown(0) && Drag == false)
                {
                    Drag = true;
                    SelectedRealCoord = puzzleTileUnderCursor.RealCoord;
                    GridManager.ShowSelection(GridManager.PuzzleTile.Get(maybeIndex.Value), PuzzleHelper.LayerTileSelection);
                }

                if (Drag && Input.GetMouseButton(0))
                {
                    // No move starts while an earlier effect is still playing, and hovering over
                    // the dragged tile's own position does nothing.
                    if (!FxController.InProcess() && SelectedRealCoord.NotEqual(puzzleTileUnderCursor.RealCoord))
                    {
                        if (Progress.CanMove(SelectedRealCoord, puzzleTileUnderCursor.RealCoord))
                        {
                            var result = Progress.Move(SelectedRealCoord, puzzleTileUnderCursor.RealCoord);
                            FxController.Execute(result);
                            // After the swap the dragged tile stands at the cursor's position, so
                            // tracking moves there and further dragging chains more swaps from it.
                            SelectedRealCoord = puzzleTileUnderCursor.RealCoord;
                        }
                    }
                }
            }
            // Checked outside the tile test, so releasing the button off the board still ends the
            // drag.
            if (Drag && !Input.GetMouseButton(0))
            {
                Drag = false;
                GridManager.HideSelection();
            }
        }
    }
}
