/*
 * Runs a Puzzle2 session. The overridden factory methods give the base controller its Puzzle2
 * progress, grid manager and FX controller, and OnUpdate turns the pointer into selection and open
 * actions. Each frame it asks the grid for the tile under the camera and highlights it if it can
 * still be acted on. On a left-button press it opens that tile in the progress and passes the
 * result to the FX controller.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
  public class Puzzle2Controller : PuzzleController<Puzzle2PuzzleStartSettings, Puzzle2Progress, Puzzle2GridManager, Puzzle2FxController>
  {
    public Puzzle2Controller(Puzzle2PuzzleStartSettings puzzle2PuzzleStartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui,
      PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, DialogueController dialogueController, SettingsPanelGui settingsPanelGui, AchievementPanelGui achievementPanelGui, ZtmlPanelGui ztmlPanelGui,
      StateMachineData stateMachineData, IStateMachine stateMachine) :
      base(puzzle2PuzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui,
        puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
    {
    }

    protected override Puzzle2Progress ConstructPuzzleProgress(Puzzle2PuzzleStartSettings puzzleStartSettings,
      IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
    {
      return new Puzzle2Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
    }

    protected override Puzzle2GridManager ConstructGridManager(Puzzle2Progress progress)
    {
      return new Puzzle2GridManager(progress, this.StateMachineData.AssetBundleManager);
    }

    protected override Puzzle2FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle2GridManager> puzzleGuiPack)
    {
      return new Puzzle2FxController(puzzleGuiPack);
    }

    /// <summary>
    /// On a win the highlight is hidden so no tile stays marked.
    /// </summary>
    protected override void OnWin()
    {
      this.GridManager.HideSelection();
    }

    public override void OnUpdate(float elapse)
    {
      // The base update runs first, even when this controller is disabled.
      base.OnUpdate(elapse);
      if (this.Enable == false)
        return;

      var tile = this.GridManager.GetSelectedPuzzleTile(this.Camera);
      if (tile != null)
      {
        // Solved tiles and tiles that refuse selection are treated as if nothing were under the
        // pointer, so they get no highlight and cannot be clicked.
        if (this.Progress.Solved[tile.RightCoord] || tile.CanBeSelected() == false)
          tile = null;
      }
      if (tile != null)
        this.GridManager.ShowSelection(tile, PuzzleHelper.LayerTileSelection);
      else
        this.GridManager.HideSelection();

      // GetMouseButtonDown is true only in the frame the button goes down, so holding the button
      // opens at most one tile per press.
      if (tile != null && Input.GetMouseButtonDown(0) && this.Progress.CanOpen(tile.RightCoord))
      {
        var result = this.Progress.Open(tile.RightCoord);
        this.FxController.Execute(result);
      }
    }
  }
}
