/*
 * Holds and changes the Puzzle5 layout: Array maps every tile's correct (right) coordinate to the
 * real cell it occupies, and the puzzle is solved when every tile sits at its own coordinate.
 * Generate scrambles the board with random whole-column and whole-row shifts. Move applies one
 * player shift, works out the wrap-around copy for the renderer, checks completion and returns the
 * animation steps. Every shift goes through GetList, which finds the tiles on one real row or
 * column, and GetMoveDictionary, which computes their new cells with wrap-around, so a shift only
 * moves tiles among that line's own cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle5Progress : PuzzleProgress<Puzzle5PuzzleStartSettings>
    {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;

        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle5Progress(Puzzle5PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
            : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            SetInfoRight = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);

            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);

            SelectedTileCoord.SetToNull();
            // Generate reads Array and SetInfoReal, so it has to follow their construction.
            Generate();
        }

        protected override void Generate()
        {
            // Starts from the solved layout, with each tile on the real cell that has the same
            // indices, so the scramble is built only from shifts a player can undo.
            foreach (var coord in Array.TraverseIndex())
            {
                Array.Set(coord, coord.ToOtherIndex<RealCoord>());
            }

            var realCoordList = SetInfoReal.ToList();

            foreach (var i in Helper.Traverse(PuzzleStartSettings.Iteration))
            {
                // Each round picks a random cell, shifts that cell's column by a random number of
                // rows, then shifts the cell's row by a random number of columns. Random.Next(n)
                // returns 0 to n-1, so a shift can be zero and leave its line unchanged.
                var realCoord = Helper.GetRandom(realCoordList, Random);

                var shiftRow = new IndexDelta2<RealCoord>(Random.Next(SetInfoReal.RowCount), 0);
                // Vertical selects the tiles in realCoord's column, which is the line a
                // row-direction shift moves.
                var moveDictionaryRow = GetMoveDictionary(realCoord, DragDirectionType.Vertical, shiftRow);

                // The dictionary is filled completely before Array is written, so GetList's
                // lookups see only the layout from before the shift.
                foreach (var pair in moveDictionaryRow)
                {
                    Array[pair.Key] = pair.Value;
                }

                var shiftColumn = new IndexDelta2<RealCoord>(0, Random.Next(SetInfoReal.ColumnCount));
                var moveDictionaryColumn = GetMoveDictionary(realCoord, DragDirectionType.Horisontal, shiftColumn);

                foreach (var pair in moveDictionaryColumn)
                {
                    Array[pair.Key] = pair.Value;
                }
            }
        }

        public override MoveResult SkipVirt()
        {
            // Only queues a SkipShiftFxProcess; Array is not changed here.
            var moveResult = new MoveResult();

            moveResult.Add(new SkipShiftFxProcess());

            return moveResult;
        }

        public enum DragDirectionType
        {
            None,
            Horisontal,
            Vertical
        }

        /// <summary>
        /// For each tile on the line, adds the shift to its current real cell and wraps the sum
        /// with SetInfoReal.Mod: with 4 columns, a tile in column 3 shifted by +1 maps to column 0.
        /// Array is not written here, so callers apply the result themselves.
        /// </summary>
        public Dictionary<Index2<RightCoord>, Index2<RealCoord>> GetMoveDictionary(Index2<RealCoord> realPosition, DragDirectionType direction, IndexDelta2<RealCoord> shift)
        {
            var dictionary = new Dictionary<Index2<RightCoord>, Index2<RealCoord>>();

            var list = GetList(realPosition, direction);

            foreach (var rightCoord in list)
            {
                var newRealCoord = Array[rightCoord];
                newRealCoord = newRealCoord.Plus(shift);
                newRealCoord = SetInfoReal.Mod(newRealCoord);
                dictionary.Add(rightCoord, newRealCoord);
            }

            return dictionary;
        }

        public MoveResult Move(Index2<RealCoord> realPosition, DragDirectionType direction, IndexDelta2<RealCoord> shift, Vector3 positionDelta)
        {
            Index2<RightCoord> additionalRightCoord;
            Index2<RealCoord> additionalRealCoord;
            // The wrap-around copy is worked out before Array changes, because
            // GetAdditionalPuzzleTile adds the shift to the old layout itself.
            GetAdditionalPuzzleTile(realPosition, direction, positionDelta, shift, out additionalRightCoord, out additionalRealCoord);

            var dictionary = GetMoveDictionary(realPosition, direction, shift);
            foreach (var pair in dictionary)
            {
                Array[pair.Key] = pair.Value;
            }

            CheckComplete();

            var moveResult = new MoveResult();

            var shiftFxProcess = moveResult.Add(new ShiftFxProcess(dictionary, positionDelta, additionalRightCoord, additionalRealCoord));
            var timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(0.5f, FxProcess.GroupType.PuzzleSimple));
            // The 0.5 s timeout is chained to start after the shift animation within the same
            // result.
            timeoutFxProcess.StartAfter(shiftFxProcess);

            return moveResult;
        }

        /// <summary>
        /// Yields, in order along the line, the right coordinate of the tile standing on each real
        /// cell of realCoord's row (Horisontal) or column (Vertical). Each lookup is a linear
        /// FindIndex over the whole array, and .Value expects some tile to occupy the cell. Because
        /// this is an iterator, the exception for None is raised only when the result is
        /// enumerated, not at the call.
        /// </summary>
        public IEnumerable<Index2<RightCoord>> GetList(Index2<RealCoord> realCoord, DragDirectionType direction)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                var row = SetInfoReal.Projector1.GetProj(realCoord);

                foreach (var column in SetInfoReal.Projector2.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, column);

                    yield return Array.FindIndex(r => r == realCoord2).Value;
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                var column = SetInfoReal.Projector2.GetProj(realCoord);

                foreach (var row in SetInfoReal.Projector1.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, column);

                    yield return Array.FindIndex(r => r == realCoord2).Value;
                }
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Picks the fixed and the moving axis from the drag direction and the end of the line from
        /// the sign of the drag offset, then delegates with the fixed axis first.
        /// </summary>
        public void GetAdditionalPuzzleTile(Index2<RealCoord> selectedRealCoord, DragDirectionType direction, Vector3 positionDelta, IndexDelta2<RealCoord> shift, out Index2<RightCoord> rightCoord, out Index2<RealCoord> realCoord)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                var projector1 = SetInfoReal.Projector1;
                var projector2 = SetInfoReal.Projector2;

                var constIndex = projector1.GetProj(selectedRealCoord);

                // Dragging right looks for the tile that lands on the last column and moves its
                // copy's column back by one period; dragging left looks for the tile on the first
                // column and moves its copy forward by one period.
                if (positionDelta.x > 0)
                {
                    GetAdditionalPuzzleTile(projector1, projector2, constIndex, projector2.SetInfo.MaxIndex, shift, projector2.SetInfo.GetPeriod().Invert(), out rightCoord, out realCoord);
                }
                else
                {
                    GetAdditionalPuzzleTile(projector1, projector2, constIndex, projector2.SetInfo.MinIndex, shift, projector2.SetInfo.GetPeriod(), out rightCoord, out realCoord);
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                var projector1 = SetInfoReal.Projector2;
                var projector2 = SetInfoReal.Projector1;

                var constIndex = projector1.GetProj(selectedRealCoord);

                // Rows grow toward negative y (see Puzzle5TileRender.OnUpdate), so a downward
                // drag, y < 0, plays the role of the rightward drag in the horizontal case.
                if (positionDelta.y < 0)
                {
                    GetAdditionalPuzzleTile(projector1, projector2, constIndex, projector2.SetInfo.MaxIndex, shift, projector2.SetInfo.GetPeriod().Invert(), out rightCoord, out realCoord);
                }
                else
                {
                    GetAdditionalPuzzleTile(projector1, projector2, constIndex, projector2.SetInfo.MinIndex, shift, projector2.SetInfo.GetPeriod(), out rightCoord, out realCoord);
                }
            }
            else
            {
                throw new Exception();
            }
        }

        private void GetAdditionalPuzzleTile<TConst, TVar>(IProjector<RealCoord, TConst> projectorConst, IProjector<RealCoord, TVar> projectorVar, Index1<TConst> projConst, Index1<TVar> mostIndex
            , IndexDelta2<RealCoord> shift, IndexDelta1<TVar> period 
            , out Index2<RightCoord> rightCoord, out Index2<RealCoord> realCoord)
        where TConst : SetInfo1<TConst>
            where TVar : SetInfo1<TVar>
        {
            // Takes the first tile on the fixed line whose shifted, wrapped cell has mostIndex on
            // the moving axis; First throws if no tile matches.
            var objectIndexPair = Array.TraverseWithIndex().First(pair =>
                projectorConst.GetProj(pair.Object) == projConst
                && projectorVar.GetProj(SetInfoReal.Mod(pair.Object.Plus(shift))) == mostIndex);

            rightCoord = objectIndexPair.Index;

            var newRealCoord = objectIndexPair.Object;
            newRealCoord = newRealCoord.Plus(shift);
            newRealCoord = SetInfoReal.Mod(newRealCoord);

            // The copy keeps that tile's right coordinate, so it shows the same texture, but its
            // moving-axis index is offset by period. SetProj writes the index back into
            // newRealCoord by reference.
            var projVar = projectorVar.GetProj(newRealCoord);
            projVar = projVar.Plus(period);

            projectorVar.SetProj(ref newRealCoord, projVar);
            realCoord = newRealCoord;
        }

        public override bool IsComplete()
        {
            // Solved when each tile's real cell equals its right coordinate index for index; after
            // Generate's identity setup this holds until the first nonzero shift.
            return Array.TraverseWithIndex().All(pair => pair.Object.ToOtherIndex<RightCoord>() == pair.Index);
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle5Description);
        }
    }
}
