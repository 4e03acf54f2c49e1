/*
 * Holds the Puzzle10 board state and its drag rules. Array maps each tile's home (right) cell to
 * the board (real) cell it sits in now; first-row tiles stay home and are left out of every
 * search, so their row counts as free space. StartDrag lifts a tile and shifts the column above it
 * down one row, and EndDrag drops the held tile into the lowest free cell of the nearest column
 * with room. Both return the FX processes that animate the change, and SelectedTileCoord links the
 * two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
  public class Puzzle10Progress : PuzzleProgress<Puzzle10StartSettings>
  {
    public RightCoord SetInfoRight;
    public RealCoord SetInfoReal;
    public Array2<RightCoord, Index2<RealCoord>> Array;
    /// <summary>
    /// Home cell of the held tile; nothing when no drag is in progress.
    /// </summary>
    public Maybe<Index2<RightCoord>> SelectedTileCoord;

    public Puzzle10Progress(Puzzle10StartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, Random random) : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
    {
      this.SetInfoRight = new RightCoord(puzzleStartSettings.Row, puzzleStartSettings.Column, 0, 0);
      this.SetInfoReal = new RealCoord(puzzleStartSettings.Row, puzzleStartSettings.Column, 0, 0);
      this.Array = new Array2<RightCoord, Index2<RealCoord>>(this.SetInfoRight);
      this.SelectedTileCoord.SetToNull();
    }

    protected override void Generate()
    {
      foreach (var rightCoord in this.SetInfoRight)
      {
        this.Array.Set(rightCoord, rightCoord.ToOtherIndex<RealCoord>());
      }

      // Only non-first-row cells are shuffled, so the first row keeps the identity mapping that
      // IsComplete checks.
      this.Array.Shuffle(this.Random, this.TraverseExceptFirstRow());
    }

    IEnumerable<Index2<RightCoord>> TraverseExceptFirstRow()
    {
      foreach (var rightRow in this.SetInfoRight.Projector1.SetInfo)
      {
        if (rightRow != this.SetInfoRight.Projector1.SetInfo.MinIndex)
        {
          foreach (var rightColumn in this.SetInfoRight.Projector2.SetInfo)
          {
            yield return this.SetInfoRight.GetIndex(rightRow, rightColumn);
          }
        }
      }
    }

    public bool IsDrag()
    {
      return this.SelectedTileCoord.IsJust;
    }

    public MoveResult StartDrag(Index2<RightCoord> rightCoord)
    {
      // Starting a second drag while a tile is still held throws.
      if (this.SelectedTileCoord.IsJust)
      {
        throw new Exception();
      }
      // The held tile keeps this entry until EndDrag, so another tile can come to share the cell;
      // FindIndexExceptSelected skips the held tile for that reason.
      var realCoord = this.Array[rightCoord];

      this.SelectedTileCoord = new Maybe<Index2<RightCoord>>(rightCoord);

      var coordAbove = new Maybe<Index2<RightCoord>>();
      var fxResult = new MoveResult();

      // Each pass moves the tile one row index lower into the current cell, then steps up; a free
      // cell or the first row ends the loop. Example: lifting the tile at (3,1) moves the tile at
      // (2,1) to (3,1) and the one at (1,1) to (2,1), leaving (1,1) free.
      do
      {
        var newCoord = realCoord.Plus(new IndexDelta2<RealCoord>(-1, 0));
        coordAbove = this.FindIndex(newCoord);
        if (coordAbove.IsJust)
        {
          fxResult.Add(new Puzzle10MovePuzzleFxProcess(coordAbove.Value, realCoord));
          this.Array[coordAbove.Value] = realCoord;
        }
        realCoord = newCoord;
      } while (coordAbove.IsJust);
      return fxResult;
    }

    public Maybe<Index2<RightCoord>> FindIndex(Index2<RealCoord> realCoord)
    {
      foreach (var rightCoord in this.TraverseExceptFirstRow())
      {
        if (this.Array[rightCoord] == realCoord)
          return new Maybe<Index2<RightCoord>>(rightCoord);
      }
      return Maybe<Index2<RightCoord>>.Nothing();
    }

    public Maybe<Index2<RightCoord>> FindIndexExceptSelected(Index2<RealCoord> realCoord)
    {
      foreach (var rightCoord in this.TraverseExceptFirstRow())
      {
        // Reads SelectedTileCoord.Value, so this search is only valid during a drag.
        if (this.Array[rightCoord] == realCoord && rightCoord != SelectedTileCoord.Value)
          return new Maybe<Index2<RightCoord>>(rightCoord);
      }
      return Maybe<Index2<RightCoord>>.Nothing();
    }

    public MoveResult EndDrag(Index1<RealColumn> realColumn)
    {
      var dropIndex = this.FindNearestEmptyColumn(realColumn);
      this.Array[this.SelectedTileCoord.Value] = dropIndex;

      var result = new MoveResult();
      result.Add(new Puzzle10DropPuzzleFxProcess(this.SelectedTileCoord.Value, dropIndex));

      this.SelectedTileCoord = Maybe<Index2<RightCoord>>.Nothing();

      this.CheckComplete();
      if (this.IsComplete())
      {
        // The dummy process waits for everything added so far, here only the drop, and gives the
        // hole reveal and the timeout a single shared start point.
        var dummyFxProcess = result.Add(new DummyFxProcess());
        dummyFxProcess.StartAfter(result.TraverseFxProcess());

        var showHoleFxProcess = result.Add(new Puzzle10ShowHoleFxProcess());
        showHoleFxProcess.StartAfter(dummyFxProcess);

        var timeoutFxProcess = result.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
        timeoutFxProcess.StartAfter(dummyFxProcess);
      }
      return result;
    }

    Index2<RealCoord> FindNearestEmptyColumn(Index1<RealColumn> realColumn)
    {
      // Tries column+delta before column-delta, so a tie goes to the higher column index. Throws
      // when no offset yielded by Helper.Traverse(20) reaches a column with room.
      foreach (var delta in Helper.Traverse(20))
      {
        var emptyRowRight = this.FindEmpty(realColumn.Plus(delta));
        if (emptyRowRight.IsJust)
          return this.SetInfoReal.GetIndex(emptyRowRight.Value, realColumn.Plus(delta));

        var emptyRowLeft = this.FindEmpty(realColumn.Plus(-delta));
        if (emptyRowLeft.IsJust)
          return this.SetInfoReal.GetIndex(emptyRowLeft.Value, realColumn.Plus(-delta));
      }
      throw new Exception();
    }

    /// <summary>
    /// Scans from the highest row index down and returns the first cell holding no non-first-row
    /// tile except the held one; after the lift in the example above, column 1 yields row 1.
    /// </summary>
    Maybe<Index1<RealRow>> FindEmpty(Index1<RealColumn> realColumn)
    {
      if (this.SetInfoReal.Projector2.SetInfo.InRange(realColumn) == false)
        return Maybe<Index1<RealRow>>.Nothing();

      foreach (var realRow in this.SetInfoReal.Projector1.SetInfo.Reverse())
      {
        var coord = this.SetInfoReal.GetIndex(realRow, realColumn);
        if (this.FindIndexExceptSelected(coord).IsNothing)
        {
          return new Maybe<Index1<RealRow>>(realRow);
        }
      }
      return Maybe<Index1<RealRow>>.Nothing();
    }

    public override bool IsComplete()
    {
      // The puzzle is solved when every tile, first row included, sits in the cell matching its
      // home index.
      return this.Array.TraverseWithIndex().All(pair =>
      {
        var value = pair.Object;
        return value.ToOtherIndex<RightCoord>() == pair.Index;
      });
    }

    public override MoveResult SkipVirt()
    {
      var fxResult = new MoveResult();

      // Misplaced non-first-row tiles are sent straight home, each with its own skip process.
      foreach (var rightIndex in this.Array.TraverseIndex())
      {
        var realCoord = rightIndex.ToOtherIndex<RealCoord>();
        if (this.Array[rightIndex].NotEqual(realCoord) && this.SetInfoRight.Projector1.GetProj(rightIndex) != this.SetInfoRight.Projector1.SetInfo.MinIndex)
        {
          fxResult.Add(new SkipMovePuzzleFxProcess(rightIndex, realCoord));
          this.Array[rightIndex] = realCoord;
        }
      }

      var showHoleFxProcess = fxResult.Add(new Puzzle10ShowHoleFxProcess());
      return fxResult;
    }

    public override string GetPuzzleDescription(ILocalizer localizer)
    {
      return localizer.GetLocalizedText(LocalizedTextType.Puzzle10Description);
    }
  }
}
