/*
 * Owns the Puzzle2 scene objects: one tile render per grid cell, an unlit background and a green
 * selection highlight. Tiles are created in the constructor and receive their values cell by cell
 * in Init, taken from the progress Array. Open, hide and close requests from the FX controller
 * pass straight to the tile at the given cell, and OnUpdate advances all tiles, then the
 * highlight.
 */
using System.Collections.Generic;

namespace GameLogic
{
  public class Puzzle2GridManager : PuzzleGridManager<Puzzle2Progress, Puzzle2TileRender>
  {
    readonly Array2<RightCoord, Puzzle2TileRender> PuzzleTile;
    readonly PuzzleTileSelection PuzzleTileSelection;
    readonly PuzzleTileRender PuzzleBackgroundRender;

    public Puzzle2GridManager(Puzzle2Progress puzzle2Progress, AssetBundleManager assetBundleManager) : base(puzzle2Progress, assetBundleManager)
    {
      // The tile grid takes its size from the progress, so the tile array and the progress Array
      // share the same indices.
      this.PuzzleTile = new Array2<RightCoord, Puzzle2TileRender>(this.PuzzleProgress.SetInfo);

      this.PuzzleBackgroundRender = this.CreateBackground(this.PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Unlit, puzzle2Progress.PuzzleStartSettings.LevelIndex);

      this.PuzzleTileSelection = new PuzzleTileSelection(this.PuzzleGameObject);
      this.PuzzleTileSelection.Color = PuzzleTileSelection.GreenColor;

      foreach (var rightCoord in this.PuzzleTile.TraverseIndex())
      {
        var tile = new Puzzle2TileRender(this.PuzzleGameObject, rightCoord, assetBundleManager);
        this.PuzzleTile.Set(rightCoord, tile);
      }
    }

    public override void OnUpdate(float elapse)
    {
      foreach (var tile in this.PuzzleTile)
      {
        tile.OnUpdate(elapse);
      }
      this.PuzzleTileSelection.OnUpdate(elapse);
    }

    public override void Init()
    {
      foreach (var rightCoord in this.PuzzleTile.TraverseIndex())
      {
        // Each tile is handed the value the progress holds for its cell at the moment Init runs.
        this.PuzzleTile[rightCoord].Init(this.PuzzleProgress.Array.Get(rightCoord));
      }
    }

    public override IEnumerable<Puzzle2TileRender> TraversePuzzleTile()
    {
      return this.PuzzleTile;
    }

    public void ShowSelection(Puzzle2TileRender puzzleTile, float z)
    {
      this.PuzzleTileSelection.Show(puzzleTile, z);
    }

    public void HideSelection()
    {
      this.PuzzleTileSelection.Hide();
    }

    public void OpenPuzzleTile(Index2<RightCoord> index)
    {
      this.PuzzleTile.Get(index).Open();
    }

    public void HidePuzzleTile(Index2<RightCoord> index)
    {
      this.PuzzleTile.Get(index).Hide();
    }

    public void ClosePuzzleTile(Index2<RightCoord> index)
    {
      this.PuzzleTile.Get(index).Close();
    }
  }
}
