/*
 * Runs the swap puzzle. It plugs Puzzle1Progress, Puzzle1GridManager and Puzzle1FxController into
 * the generic PuzzleController through the Construct overrides. Each frame it turns mouse hover
 * into the green hover marker. A left click becomes a select, deselect or swap on the progress,
 * and the fx process returned for it goes to the fx controller to be shown.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle1Controller : PuzzleController<Puzzle1PuzzleStartSettings, Puzzle1Progress, Puzzle1GridManager, Puzzle1FxController>
    {
        public Puzzle1Controller(Puzzle1PuzzleStartSettings puzzleStartSettings,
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
            IStateMachine stateMachine
        ) : base(puzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle1Progress ConstructPuzzleProgress(Puzzle1PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle1Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        /// <summary>
        /// The grid manager reads the progress's grid size in its constructor and its tile mapping
        /// in Init, so it is built from an already constructed progress.
        /// </summary>
        protected override Puzzle1GridManager ConstructGridManager(Puzzle1Progress progress)
        {
            return new Puzzle1GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle1FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle1GridManager> puzzleGuiPack)
        {
            return new Puzzle1FxController(puzzleGuiPack);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // The base update always runs first; input is handled only while Enable is true.
            if (!Enable)
                return;

            // The tile under the mouse gets selection marker 1 each frame, and the marker is
            // hidden when no tile is under the mouse.
            var puzzle1TileRender = GridManager.GetSelectedPuzzleTile(Camera);
            if (puzzle1TileRender != null)
                GridManager.ShowSelection1(puzzle1TileRender, PuzzleHelper.LayerTileSelection);
            else
                GridManager.HideSelection1();
            
            // A click picks one of three cases, tested in this order. With another tile already
            // selected, the two tiles swap. Clicking the selected tile again deselects it.
            // Otherwise the clicked tile becomes the selection. Example: click (0,1) to select it,
            // then click (2,3) to swap the two, which also clears the selection; clicking (0,1)
            // twice instead selects it and then deselects it.
            if (puzzle1TileRender != null && Input.GetMouseButtonDown(0))
            {
                if (Progress.CanMove(puzzle1TileRender.RightCoord))
                {
                    var result = Progress.Move(puzzle1TileRender.RightCoord);
                    FxController.Execute(result);
                }
                else if (Progress.SelectedSame(puzzle1TileRender.RightCoord))
                {
                    var process = Progress.Deselect();
                    FxController.Execute(process);
                }
                else
                {
                    var process = Progress.Select(puzzle1TileRender.RightCoord);
                    FxController.Execute(process);
                }
            }
        }

        /// <summary>
        /// Both markers are hidden on win, so neither the hover marker nor the picked-tile marker
        /// stays over the finished grid.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection1();
            GridManager.HideSelection2();
        }
    }
}
