/*
 * Keeps the state of the rotation puzzle. Each cell stores a direction from 0 to DirectionCount -
 * 1, and Generate randomises them. Rotate advances one cell by one step and returns the animation
 * to play. The board is complete when every direction is 0.
 */
using System;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle3Progress : PuzzleProgress<Puzzle3PuzzleStartSettings>
    {
        public const int DirectionCount = 4;
        public RightCoord SetInfo;
        public Array2<RightCoord, int> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle3Progress(Puzzle3PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, Random random)
            : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            PuzzleStartSettings = puzzleStartSettings;
            SetInfo = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, int>(SetInfo);
            Generate();
        }

        protected override void Generate()
        {
            // Random.Next(4) gives 0 to 3, so some cells can start already solved.
            foreach (var tile in Array.TraverseIndex()) Array.Set(tile, Random.Next(DirectionCount));
            SelectedTileCoord.SetToNull();
        }

        public override MoveResult SkipVirt()
        {
            var result = new MoveResult();
            foreach (var coord in Array.TraverseIndex())
            {
                if (Array[coord] == 0) continue;
                // The step count is the negation of the direction modulo 4, so applying it brings
                // the tile back to 0: direction 1 needs 3 steps and direction 3 needs 1. Only the
                // visuals change here; Array keeps its values.
                var target = Utils.Helper.Mod(-Array[coord], DirectionCount);
                result.Add(new RotatePuzzleFxProcess(coord, target, false));
            }

            return result;
        }

        public MoveResult Rotate(Index2<RightCoord> coord)
        {
            var current = Array.Get(coord);
            // Wraps around, so direction 3 plus one becomes 0.
            Array.Set(coord, Utils.Helper.Mod(current + 1, DirectionCount));
            // Completion is checked on the updated state before the effects are built.
            CheckComplete();
            var result = new MoveResult();
            var rotate = result.Add(new RotatePuzzleFxProcess(coord, 1, true));
            var timeout = result.Add(new TimeoutFxProcess(0.5f, FxProcess.GroupType.PuzzleSimple));
            // A 0.5 wait follows each rotation effect.
            timeout.StartAfter(rotate);
            return result;
        }

        public override bool IsComplete()
        {
            return Array.All(direction => direction == 0);
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle3Description);
        }
    }
}
