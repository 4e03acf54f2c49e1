/*
 * Holds the mirror puzzle's state: Array maps each tile's right coordinate to the real cell it now
 * sits in, and the puzzle is solved when every tile is in its own cell. Generate shuffles the
 * solved layout with random swaps. Move swaps two neighbouring cells, checks completion and
 * returns flip and pause effects, while SkipVirt lists the moves that bring every tile home.
 */
using System;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle7Progress : PuzzleProgress<Puzzle7StartSettings>
    {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle7Progress(
            Puzzle7StartSettings puzzleStartSettings,
            IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine,
            Random random)
            : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            SetInfoRight = new RightCoord(puzzleStartSettings.Row, puzzleStartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(puzzleStartSettings.Row, puzzleStartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();
        }

        protected override void Generate()
        {
            foreach (var index in SetInfoRight)
            {
                // Identity layout: each right coordinate gets the matching real cell, which
                // IsComplete treats as solved.
                Array.Set(index, index.ToOtherIndex<RealCoord>());
            }

            // Fifty random picks; a pick of the same cell twice is skipped, so fewer swaps may
            // happen.
            foreach (var t in Utils.Helper.Traverse(50))
            {
                var index1 = SetInfoRight.GetRandom(Random);
                var index2 = SetInfoRight.GetRandom(Random);
                if (index1 != index2)
                {
                    Array.Swap(index1, index2);
                }
            }
        }

        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            return realPosition1.IsNear(realPosition2);
        }

        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            if (!CanMove(realPosition1, realPosition2))
            {
                throw new Exception();
            }
            
            // Reverse lookups give the right coordinates of the tiles now in the two cells.
            var rightIndex1 = Array.FindIndex(i => i.IsEqual(realPosition1)).Value;
            var rightIndex2 = Array.FindIndex(i => i.IsEqual(realPosition2)).Value;
                      
            Array.Swap(rightIndex1, rightIndex2);
            
            // Checked after the swap, so completion is judged on the updated Array.
            CheckComplete();

            var result = new MoveResult();
            result.Add(new MirrorMovePuzzleFxProcess(rightIndex1, rightIndex2));
            // The 0.333 s pause matches the length of the MoveAnimator flip in Puzzle7TileRender.
            result.Add(new TimeoutFxProcess(0.333f, FxProcess.GroupType.PuzzleSimple));

            return result;
        }

        public override bool IsComplete()
        {
            return Array.TraverseWithIndex().All(pair =>
            {
                var realPosition = pair.Object;
                return realPosition.ToOtherIndex<RightCoord>() == pair.Index;
            });
        }

        public override  MoveResult SkipVirt()
        {
            var result = new MoveResult();
            foreach (var ind in Array.TraverseIndex())
            {
                var realPositionCurrent = Array[ind];
                var realPositionProper = ind.ToOtherIndex<RealCoord>();
                // Array is left unchanged. Example: on a 1x2 board with the two tiles exchanged,
                // both entries differ from their proper cell, so two skip processes are returned.
                if (realPositionProper != realPositionCurrent)
                {
                    result.Add(new SkipMovePuzzleFxProcess(ind, realPositionProper));
                }
            }

            return result;
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle7Description);
        }
 
    }
}
