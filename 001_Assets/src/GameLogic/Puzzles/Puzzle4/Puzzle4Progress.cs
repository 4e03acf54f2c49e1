/*
 * Holds the board state for a sliding-tile puzzle with one or more holes and produces the effect
 * sequences that animate it. Array maps each tile's home cell to the board cell it now occupies,
 * and HoleArray lists the board cells that are currently empty. SwapWithHole is where both are
 * updated together, and it serves both the random scramble in Generate and player moves in Move.
 * The puzzle counts as solved either with every tile at home or with every tile one column right
 * of home. A right-shifted solution also queues a slide of all tiles back home.
 */
using System;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle4Progress : PuzzleProgress<Puzzle4PuzzleStartSettings>
    {
        public const int DirectionCount = 4;
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        /// <summary>
        /// Maps home cell to current board cell; it starts as the identity and is changed only by
        /// swaps with holes.
        /// </summary>
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Array1<HoleSetInfo, Index2<RealCoord>> HoleArray;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle4Progress(Puzzle4PuzzleStartSettings puzzleStartSettings,
            IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random) : base(puzzleStartSettings,
            puzzleProfileManager, stateMachine, random)
        {
            SetInfoRight = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();
            Generate();
        }

        protected override void Generate()
        {
            foreach (var rightCoord in Array.TraverseIndex())
            {
                Array.Set(rightCoord, rightCoord.ToOtherIndex<RealCoord>());
            }

            var holeCount = PuzzleStartSettings.HoleCount;
            HoleArray = new Array1<HoleSetInfo, Index2<RealCoord>>(new HoleSetInfo(holeCount));
            foreach (var holeIndex in HoleArray.TraverseIndex())
            {
                // Holes start in the last HoleCount rows of the last column: with 4 rows, 4
                // columns and HoleCount 2 they sit at (2,3) and (3,3).
                HoleArray[holeIndex] = new Index2<RealCoord>(SetInfoRight.Count1 - holeCount + holeIndex.Value, SetInfoRight.Count2 - 1);
            }

            var holeIndexList = HoleArray.TraverseIndex().ToList();
            // The scramble walks holes through legal moves only, so the result stays reachable.
            // Each iteration picks a random hole, a direction 0..3 and a step count 0..4, and
            // stops early at the border or when the next cell is also a hole.
            foreach (var iteration in Utils.Helper.Traverse(PuzzleStartSettings.Iteration))
            {
                var holeIndex = Utils.Helper.GetRandom(holeIndexList, Random);
                var direction = Random.Next(DirectionCount);
                var stepCount = Random.Next(5);
                var delta = GetDelta(direction);
                foreach (var step in Utils.Helper.Traverse(stepCount))
                {
                    var holePosition = HoleArray[holeIndex];
                    var newHolePosition = holePosition.Plus(delta);
                    if (!SetInfoReal.InRange(newHolePosition) || !CanMove(newHolePosition, holePosition))
                    {
                        break;
                    }
                    Index2<RightCoord> rightPosition1;
                    Index2<RightCoord> rightPosition2;
                    SwapWithHole(newHolePosition, holePosition, out rightPosition1, out rightPosition2);
                    HoleArray[holeIndex] = newHolePosition;
                }
            }
        }

        /// <summary>
        /// Builds a solve effect in which every tile moves to its home cell; one show-hole process
        /// is added per tile.
        /// </summary>
        public override MoveResult SkipVirt()
        {
            var moveResult = new MoveResult();
            foreach (var rightCoord in Array.TraverseIndex())
            {
                moveResult.Add(new FifteenMovePuzzleFxProcess(rightCoord, rightCoord.ToOtherIndex<RealCoord>()));
                moveResult.Add(new FifteenShowHoleFxProcess());
            }
            return moveResult;
        }

        /// <summary>
        /// Direction codes 0 and 1 step the first (row) index by -1 and +1, and codes 2 and 3 step
        /// the second (column) index; any other value throws.
        /// </summary>
        private IndexDelta2<RealCoord> GetDelta(int direction)
        {
            switch (direction)
            {
                case 0:
                    return new IndexDelta2<RealCoord>(-1, 0);
                case 1:
                    return new IndexDelta2<RealCoord>(1, 0);
                case 2:
                    return new IndexDelta2<RealCoord>(0, -1);
                case 3:
                    return new IndexDelta2<RealCoord>(0, 1);
                default:
                    throw new ImpossibleHappenException();
            }
        }

        /// <summary>
        /// True only when ArrayHelper.IsNear judges the two cells adjacent, the first holds a tile
        /// and the second is a hole.
        /// </summary>
        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            if (!ArrayHelper.IsNear(realPosition1, realPosition2))
            {
                return false;
            }
            return !IsHole(realPosition1) && IsHole(realPosition2);
        }

        /// <summary>
        /// Throws if the move is illegal, so callers check CanMove first. The effects are: the tile
        /// slides into the former hole, then a 0.3 timeout runs. If the board is solved one column
        /// to the right, everything then slides home. Once solved, a dummy process waits for all
        /// earlier effects before the hole tiles are shown next to a 1.0 timeout.
        /// </summary>
        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            if (!CanMove(realPosition1, realPosition2))
            {
                throw new Exception();
            }
            Index2<RightCoord> rightPosition1;
            Index2<RightCoord> rightPosition2;
            SwapWithHole(realPosition1, realPosition2, out rightPosition1, out rightPosition2);
            CheckComplete();
            var moveResult = new MoveResult();
            var moveFxProcess = moveResult.Add(new FifteenMovePuzzleFxProcess(rightPosition1, realPosition2));
            var timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(0.3f, FxProcess.GroupType.PuzzleSimple));
            timeoutFxProcess.StartAfter(moveFxProcess);
            // The right-shift check runs on the state after the swap, so the shift effects are
            // queued after the timeout.
            if (IsCompleteRight())
            {
                ShiftAllLeft(moveResult, timeoutFxProcess);
            }
            if (IsComplete())
            {
                var dummyFxProcess = moveResult.Add(new DummyFxProcess());
                dummyFxProcess.StartAfter(moveResult.TraverseFxProcess());
                var showHoleFxProcess = moveResult.Add(new FifteenShowHoleFxProcess());
                showHoleFxProcess.StartAfter(dummyFxProcess);
                var finishTimeoutFxProcess = moveResult.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
                finishTimeoutFxProcess.StartAfter(dummyFxProcess);
            }
            return moveResult;
        }

        /// <summary>
        /// Every tile, hole tiles included, gets a move to its home cell, and all of these moves
        /// start together after the given process.
        /// </summary>
        private void ShiftAllLeft(MoveResult moveResult, FxProcess fxProcess)
        {
            foreach (var pair in ArrayHelper.TraverseWithIndex(Array))
            {
                var rightCoord = pair.Index;
                var realCoord = rightCoord.ToOtherIndex<RealCoord>();
                var moveFxProcess = moveResult.Add(new FifteenMovePuzzleFxProcess(rightCoord, realCoord));
                moveFxProcess.StartAfter(fxProcess);
            }
        }

        /// <summary>
        /// realPosition2 must be a hole, otherwise this throws. The two tiles whose current cells
        /// are the inputs trade cells, and the hole entry moves to realPosition1. The
        /// right-coordinate outputs tell callers which tiles moved.
        /// </summary>
        private void SwapWithHole(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2,
            out Index2<RightCoord> rightPosition1, out Index2<RightCoord> rightPosition2)
        {
            var holeIndex = ArrayHelper.FindIndex(HoleArray, i => CompareHelper.IsEqual(i, realPosition2));
            if (holeIndex.IsNothing)
            {
                throw new ImpossibleHappenException();
            }
            rightPosition1 = ArrayHelper.FindIndex(Array, i => CompareHelper.IsEqual(i, realPosition1)).Value;
            rightPosition2 = ArrayHelper.FindIndex(Array, i => CompareHelper.IsEqual(i, realPosition2)).Value;
            Array[rightPosition1] = realPosition2;
            Array[rightPosition2] = realPosition1;
            HoleArray[holeIndex.Value] = realPosition1;
        }

        public override bool IsComplete()
        {
            return IsCompleteLeft() || IsCompleteRight();
        }

        public bool IsCompleteLeft()
        {
            // Hole cells are skipped, so hole tiles may sit anywhere.
            return ArrayHelper.TraverseWithIndex(Array).All(pair =>
                IsHole(pair.Object) || pair.Index == pair.Object.ToOtherIndex<RightCoord>());
        }

        public bool IsCompleteRight()
        {
            // Solved one column to the right: a tile with home (0,0) must be at (0,1). Hole cells
            // are skipped here too.
            return ArrayHelper.TraverseWithIndex(Array).All(pair =>
                IsHole(pair.Object) || pair.Index == pair.Object.Plus(new IndexDelta2<RealCoord>(0, -1)).ToOtherIndex<RightCoord>());
        }

        public bool IsHole(Index2<RealCoord> realCoord)
        {
            return ArrayHelper.FindIndex(HoleArray, p => CompareHelper.IsEqual(p, realCoord)).IsJust;
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle4Description);
        }
    }
}
