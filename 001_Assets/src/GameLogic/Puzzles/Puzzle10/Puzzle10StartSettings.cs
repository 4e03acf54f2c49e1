/*
 * Start settings for Puzzle10: the base gets the grid size, puzzle type and level, and the
 * iteration count is stored alongside.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
  public class Puzzle10StartSettings : PuzzleStartSettings
  {
    public readonly int Iteration;

    public Puzzle10StartSettings(int iteration, int row, int column, Index2<LevelSet> levelIndex) : base(row, column, PuzzleType.Puzzle10SwapCenterToTop, levelIndex)
    {
      this.Iteration = iteration;
    }
  }
}
