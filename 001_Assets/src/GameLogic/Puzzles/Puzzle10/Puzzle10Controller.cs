/*
 * Runs puzzle 10 as a drag-and-drop puzzle. It plugs Puzzle10Progress, Puzzle10GridManager and
 * Puzzle10FxController into the generic base through the Construct overrides. Each frame the tile
 * under the mouse gets the selection marker. Pressing on a tile that FindIndex resolves starts a
 * drag. While the button is held, the dragged tile follows the mouse. On release, the cell under
 * the mouse ends the drag. The fx results of starting and ending the drag go to the fx controller.
 */
using UnityEngine;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class Puzzle10Controller : PuzzleController<Puzzle10StartSettings, Puzzle10Progress, Puzzle10GridManager, Puzzle10FxController>
    {
        public Puzzle10Controller(Puzzle10StartSettings puzzle10StartSettings,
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
        ) : base(puzzle10StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle10Progress ConstructPuzzleProgress(Puzzle10StartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle10Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle10GridManager ConstructGridManager(Puzzle10Progress progress)
        {
            return new Puzzle10GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle10FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle10GridManager> puzzleGuiPack)
        {
            return new Puzzle10FxController(puzzleGuiPack);
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // The base update always runs; hover and drag input are handled only while Enable is
            // true.
            if (!Enable)
                return;

            var puzzle10TileRender = GridManager.GetSelectedPuzzleTile(Camera);
            if (puzzle10TileRender != null)
                GridManager.ShowSelection(puzzle10TileRender, PuzzleHelper.LayerTileSelection);
            else
                GridManager.HideSelection();
            if (puzzle10TileRender != null)
            {
                // FindIndex returns a Maybe. A tile it cannot resolve cannot be picked up, even
                // though it still shows the hover marker.
                var indexMaybe = Progress.FindIndex(puzzle10TileRender.RealCoord);
                // A new drag starts only on the press frame and only when no drag is already
                // running.
                if (indexMaybe.IsJust && Input.GetMouseButtonDown(0) && !Progress.IsDrag())
                {
                    var index = indexMaybe.Value;
                    var result = Progress.StartDrag(index);
                    FxController.Execute(result);
                }
            }
            // The follow and release checks depend on whether the button is held, so only one of
            // them runs per frame. Because the start runs first, a drag begun this frame is also
            // moved under the mouse in the same frame.
            if (Progress.IsDrag() && Input.GetMouseButton(0))
            {
                var position = GridManager.GetMousePositionAtDepth(SceneHierarchy.Camera, 2);
                // The dragged tile is found from the progress's selected coordinate, not from the
                // tile under the mouse.
                GridManager.GetPuzzleTile(Progress.SelectedTileCoord.Value).SetPosition(position);
            }
            if (Progress.IsDrag() && !Input.GetMouseButton(0))
            {
                // The drop point is taken at the same depth 2 used while following, so the cell
                // matches where the tile was last drawn.
                var position = GridManager.GetMousePositionAtDepth(SceneHierarchy.Camera, 2);
                var coord = PuzzleHelper.GetCoord<RealCoord>(position);
                // The real cell under the mouse passes through SetInfoReal's Projector2.GetProj
                // before EndDrag receives it.
                var result = Progress.EndDrag(Progress.SetInfoReal.Projector2.GetProj(coord));
                FxController.Execute(result);
            }
        }
    }
}
