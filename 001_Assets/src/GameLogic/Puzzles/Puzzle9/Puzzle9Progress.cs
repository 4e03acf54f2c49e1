/*
 * Keeps the state of a puzzle in which a tile trades places with a diagonal neighbour. Array maps
 * each tile's home coordinate to its current position. Generate starts from the solved layout and
 * shuffles only between cells whose row plus column has the same parity. Move takes two board
 * positions, checks them with CanMove, swaps the tiles found there and returns swap and timeout
 * effects. SkipVirt resets every tile to its home.
 */
using System;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle9Progress : PuzzleProgress<Puzzle9StartSettings>
    {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle9Progress(Puzzle9StartSettings puzzleStartSettings,
            IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine, Random random) : base(puzzleStartSettings, puzzleProfileManager,
            stateMachine, random)
        {
            SetInfoRight = new RightCoord(puzzleStartSettings.Row, puzzleStartSettings.Column);
            SetInfoReal = new RealCoord(puzzleStartSettings.Row, puzzleStartSettings.Column);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();
        }

        protected override void Generate()
        {
            foreach (var rightTileCoord in SetInfoRight)
            {
                Array.Set(rightTileCoord, rightTileCoord.ToOtherIndex<RealCoord>());
            }

            foreach (var unused in PuzzleStartSettings.Iteration.Traverse())
            {
                var firstCoord = SetInfoRight.GetRandom(Random);
                Index2<RightCoord> secondCoord;
                do
                {
                    secondCoord = SetInfoRight.GetRandom(Random);
                } while (IsOdd(firstCoord) != IsOdd(secondCoord) || firstCoord == secondCoord);

                Array.Swap(firstCoord, secondCoord);
            }
        }

        private static bool IsOdd<T>(Index2<T> index)
        {
            return (index.Row + index.Column) % 2 == 1;
        }


        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            return realPosition1.IsNearDiagonal(realPosition2);
        }

        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            // Callers are expected to check CanMove first; a rejected pair throws.
            if (!CanMove(realPosition1, realPosition2))
            {
                throw new Exception();
            }

            // Turns the two positions into the home coordinates of the tiles standing there, since
            // the Array value at each index is that tile's position.
            var coord1 = Array.FindIndex(i => i.IsEqual(realPosition1)).Value;
            var coord2 = Array.FindIndex(i => i.IsEqual(realPosition2)).Value;

            Array.Swap(coord1, coord2);
            CheckComplete();
            MoveResult moveResult = new MoveResult();
            // Built after the swap, so the effect carries each tile's destination.
            moveResult.Add(new SwapPuzzleFxProcess(coord1, coord2, Array[coord1], Array[coord2]));
            moveResult.Add(new TimeoutFxProcess(0.333f, FxProcess.GroupType.PuzzleSimple));
            return moveResult;
        }

        public override bool IsComplete()
        {
            return Array.TraverseWithIndex().All(pair =>
            {
                var realTileCoord = pair.Object;
                return realTileCoord.ToOtherIndex<RightCoord>() == pair.Index;
            });
        }

        public override MoveResult SkipVirt()
        {
            MoveResult moveResult = new MoveResult();
            foreach (var coord in Array.TraverseIndex())
            {
                var position = coord.ToOtherIndex<RealCoord>();
                if (Array[coord].NotEqual(position))
                {
                    moveResult.Add(new SkipMovePuzzleFxProcess(coord, position));
                    Array[coord] = position;
                }
            }

            return moveResult;
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle9Description);
        }
    }
}
