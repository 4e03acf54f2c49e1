/*
 * Owns the Puzzle10 scene objects: one tile render per home (right) cell, a background with its
 * collider off, and a green selection highlight. Tiles are created in the constructor but only
 * placed by Init, which reads each tile's current board (real) cell from the progress Array. Init
 * therefore shows whatever layout that Array holds when it is called. OnUpdate advances every tile
 * and then the highlight once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

namespace GameLogic
{
  public class Puzzle10GridManager : PuzzleGridManager<Puzzle10Progress, Puzzle10TileRender>
  {
    public readonly Array2<RightCoord, Puzzle10TileRender> PuzzleTile;
    readonly PuzzleTileSelection PuzzleTileSelection;
    readonly Puzzle10Progress Progress;
    readonly PuzzleTileRender PuzzleBackgroundRender;

    public Puzzle10GridManager(Puzzle10Progress puzzle10Progress, AssetBundleManager assetBundleManager) : base(puzzle10Progress, assetBundleManager)
    {
      this.Progress = puzzle10Progress;
      this.PuzzleTile = new Array2<RightCoord, Puzzle10TileRender>(this.PuzzleProgress.SetInfoRight);

      this.PuzzleBackgroundRender = this.CreateBackground(this.PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle10Progress.PuzzleStartSettings.LevelIndex);
      // The background's collider is disabled so it takes no part in collider hits.
      this.PuzzleBackgroundRender.SetColliderEnabled(false);

      this.PuzzleTileSelection = new PuzzleTileSelection(this.PuzzleGameObject);
      this.PuzzleTileSelection.Color = PuzzleTileSelection.GreenColor;

      foreach (var rightCoord in this.PuzzleTile.SetInfo)
      {
        var tile = new Puzzle10TileRender(puzzle10Progress.SetInfoRight, this.PuzzleGameObject, rightCoord, puzzle10Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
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
      foreach (var rightCoord in this.PuzzleTile.SetInfo)
      {
        // Array maps a home cell to the board cell its tile occupies now; for example,
        // Array[(2,0)] = (3,1) puts the tile that belongs at (2,0) into cell (3,1).
        var realCoord = this.PuzzleProgress.Array[rightCoord];
        this.PuzzleTile[rightCoord].Init(this.PuzzleProgress.SetInfoReal, realCoord);
        this.SetScaleOffset(this.PuzzleTile[rightCoord]);
      }
    }

    public Puzzle10TileRender GetPuzzleTile(Index2<RightCoord> coord)
    {
      return this.PuzzleTile[coord];
    }

    public Puzzle10TileRender GetPuzzleTile(Index2<RealCoord> coord)
    {
      // Does a linear search over all tiles by their last assigned RealCoord and returns the first
      // match in traversal order, even if two tiles share a cell during a drag. LINQ First throws
      // InvalidOperationException when no tile is at that cell.
      return this.PuzzleTile.First(tile => tile.RealCoord.IsEqual(coord));
    }

    public override IEnumerable<Puzzle10TileRender> TraversePuzzleTile()
    {
      return this.PuzzleTile;
    }

    public void ShowSelection(Puzzle10TileRender puzzleTile, float z)
    {
      this.PuzzleTileSelection.Show(puzzleTile, z);
    }

    public void HideSelection()
    {
      this.PuzzleTileSelection.Hide();
    }

    public void ShowHole()
    {
      // Makes every tile visible, including the first-row tiles that Puzzle10TileRender hides at
      // construction.
      foreach (var tile in this.PuzzleTile)
      {
        tile.Show();
      }
    }
  }
}
