/*
 * Start settings for the Puzzle5 shift puzzle: board size, level, and Iteration, the number of
 * random shuffle rounds Generate performs.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle5PuzzleStartSettings : PuzzleStartSettings
    {
        public readonly int Iteration;

        public Puzzle5PuzzleStartSettings(int iteration, int row, int column, Index2<LevelSet> levelIndex)
            : base(row, column, PuzzleType.Puzzle5Shift, levelIndex)
        {
            Iteration = iteration;
        }
    }
}
