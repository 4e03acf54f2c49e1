/*
 * Holds the shuffled state. RowArray maps each home (right) row to the row where it is shown
 * (real), and ColumnArray does the same for columns, so a tile at right (r, c) is displayed at
 * real (RowArray[r], ColumnArray[c]). A move finds a run of neighbouring indices that sit side by
 * side in the same order on screen and checks that the shift stays in range. It then rewrites the
 * maps and returns MoveResult effect processes that describe the change. The puzzle is solved once
 * both maps are identities again.
 */
using System;
using Utils;
using System.Linq;
using System.Collections.Generic;

namespace GameLogic
{
    public class Puzzle6Progress : PuzzleProgress<Puzzle6PuzzleStartSettings>
    {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;

        /// <summary>
        /// Indexed by right row, and each value is a real row. Generate fills it as a permutation
        /// of the real rows.
        /// </summary>
        public Array1<RightRow, Index1<RealRow>> RowArray;
        public Array1<RightColumn, Index1<RealColumn>> ColumnArray;

        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public enum DragDirectionType
        {
            None,
            Horisontal,
            Vertical,
        }

        public Puzzle6Progress(Puzzle6PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, Random random) : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            // Both coordinate sets have the same row and column counts, which the identity fill in
            // Generate and the comparison in IsComplete rely on.
            SetInfoRight = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            RowArray = new Array1<RightRow, Index1<RealRow>>(SetInfoRight.Projector1.SetInfo);
            ColumnArray = new Array1<RightColumn, Index1<RealColumn>>(SetInfoRight.Projector2.SetInfo);

            SelectedTileCoord.SetToNull();

            // Generate needs RowArray and ColumnArray to exist already, so it is the last
            // constructor step.
            Generate();
        }

        /// <summary>
        /// Fills each map with the identity (right row k to real row k), then shuffles rows and
        /// columns independently with the shared Random.
        /// </summary>
        protected override void Generate()
        {
            foreach (var rightRow in RowArray.TraverseIndex())
                RowArray.Set(rightRow, rightRow.ToOtherIndex<RealRow>());

            foreach (var rightColumn in ColumnArray.TraverseIndex())
                ColumnArray.Set(rightColumn, rightColumn.ToOtherIndex<RealColumn>());

            ArrayHelper.Shuffle(RowArray, Random);
            ArrayHelper.Shuffle(ColumnArray, Random);
        }

        /// <summary>
        /// Skipping changes neither map and only queues a SkipShiftFxProcess.
        /// </summary>
        public override MoveResult SkipVirt()
        {
            var moveResult = new MoveResult();
            moveResult.Add(new SkipShiftFxProcess()); 
            return moveResult;
        }

        /// <summary>
        /// Lists every coordinate in one real line through realCoord. Horisontal walks all real
        /// rows at realCoord's column, Vertical walks all real columns at its row, and None throws.
        /// Because this is an iterator, the throw happens on first enumeration, not at the call.
        /// </summary>
        public IEnumerable<Index2<RealCoord>> GetList(Index2<RealCoord> realCoord, DragDirectionType direction)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                foreach (var row in SetInfoReal.Projector1.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, SetInfoReal.Projector2.GetProj(realCoord));
                    yield return realCoord2;
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                foreach (var column in SetInfoReal.Projector2.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(SetInfoReal.Projector1.GetProj(realCoord), column);
                    yield return realCoord2;
                }
            }
            else
            {
                throw new Exception();
            }
        }

        public IEnumerable<Index1<RightRow>> GetRowList(Index2<RightCoord> rightCoord)
        {
            return GetListGeneric(rightCoord, SetInfoRight.Projector1, SetInfoReal.Projector1, RowArray);
        }

        public IEnumerable<Index1<RightColumn>> GetColumnList(Index2<RightCoord> rightCoord)
        {
            return GetListGeneric(rightCoord, SetInfoRight.Projector2, SetInfoReal.Projector2, ColumnArray);
        }

        /// <summary>
        /// Collects the run of right indices around rightCoord's index whose real indices follow
        /// the same step, so right index center±k must map to real center±k. Example with
        /// ColumnArray 0→2, 1→3, 2→0, 3→1 and a tile in right column 0: the center is 0 (real 2).
        /// Stepping left leaves the range at once. Stepping right, right 1 maps to real 3 and
        /// joins, while right 2 would need real 4, which is out of range, so the list is [0, 1].
        /// The list holds the center first, then the left neighbours, then the right ones, and is
        /// not sorted.
        /// </summary>
        public IEnumerable<Index1<TRightIndex>> GetListGeneric<TRightIndex, TRealIndex>(Index2<RightCoord> rightCoord, IProjector<RightCoord, TRightIndex> projectorRight, IProjector<RealCoord, TRealIndex> projectorReal, Array1<TRightIndex, Index1<TRealIndex>> array)
            where TRightIndex : SetInfo1<TRightIndex> where TRealIndex : SetInfo1<TRealIndex>
        {
            var list = new List<Index1<TRightIndex>>();

            var rightColumn = projectorRight.GetProj(rightCoord);
            list.Add(rightColumn);
            var realColumn = array[rightColumn];

            Attach(rightColumn, realColumn, list, Helper.TraverseInteger(0).Select(i => -1 - i), projectorRight, projectorReal, array);
            Attach(rightColumn, realColumn, list, Helper.TraverseInteger(0).Select(i => 1 + i), projectorRight, projectorReal, array);

            return list;
        }

        /// <summary>
        /// Walks the shifts in order and stops at the first one that leaves either range, or whose
        /// right index does not map to the equally shifted real index. Only an unbroken run is
        /// added.
        /// </summary>
        private void Attach<TRightIndex, TRealIndex>(Index1<TRightIndex> centerRightColumn, Index1<TRealIndex> centerRealColumn, List<Index1<TRightIndex>> list, IEnumerable<int> shiftList, IProjector<RightCoord, TRightIndex> projectorRight, IProjector<RealCoord, TRealIndex> projectorReal, Array1<TRightIndex, Index1<TRealIndex>> array)
            where TRightIndex : SetInfo1<TRightIndex> where TRealIndex : SetInfo1<TRealIndex>
        {
            foreach (var shift in shiftList)
            {
                var realIndex = centerRealColumn.Plus(shift);
                var rightIndex = centerRightColumn.Plus(shift);

                if (!projectorReal.SetInfo.InRange(realIndex)
                    || !projectorRight.SetInfo.InRange(rightIndex)) break;

                if (array[rightIndex] == realIndex)
                    list.Add(rightIndex);
                else
                    break;
            }
        }

        public bool CanShiftColumn(List<Index1<RightColumn>> rightColumnList, int shift)
        {
            return CanShiftGeneric(rightColumnList, shift, ColumnArray, SetInfoReal.Projector2.SetInfo);
        }

        public bool CanShiftRow(List<Index1<RightRow>> rightRowList, int shift)
        {
            return CanShiftGeneric(rightRowList, shift, RowArray, SetInfoReal.Projector1.SetInfo);
        }

        /// <summary>
        /// True only if every index's real position, moved by shift, stays inside the real range;
        /// an empty list gives true. Example: with 4 real columns, a group at real 2 and 3 cannot
        /// shift by +1 because 4 is out of range.
        /// </summary>
        private static bool CanShiftGeneric<T, T2>(IEnumerable<Index1<T>> rightIndexList, int shift, Array1<T, Index1<T2>> array, SetInfo1<T2> setInfo) where T : SetInfo1<T>
        {
            return rightIndexList.All(rightIndex =>
            {
                var realIndex = array[rightIndex];
                var realIndex2 = realIndex.Plus(shift);
                return setInfo.InRange(realIndex2);
            });
        }

        public MoveResult ShiftColumn(List<Index1<RightColumn>> rightColumnList, int shift)
        {
            return ShiftGeneric(rightColumnList, shift, ColumnArray, Puzzle6MoveColumnFxProcess.Constructor);
        }

        public MoveResult ShiftRow(List<Index1<RightRow>> rightRowList, int shift)
        {
            return ShiftGeneric(rightRowList, shift, RowArray, Puzzle6MoveRowFxProcess.Constructor);
        }

        /// <summary>
        /// Moves the group of right indices by shift in real space and puts the index whose real
        /// slot the group enters into the slot the group leaves. Example with identity columns
        /// 0..3, group right {1, 2} and shift +1: rip is real 2, back is real 1, and next is real
        /// 3, which right 3 holds, so the result is 3→1, 1→2, 2→3.
        /// </summary>
        public static MoveResult ShiftGeneric<TRightIndex, TRealIndex>(List<Index1<TRightIndex>> rightColumnList, int shift, Array1<TRightIndex, Index1<TRealIndex>> array, Func<Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>, FxProcess> fxProcessConstructor) 
            where TRightIndex : SetInfo1<TRightIndex>
        {
            var realColumnList = rightColumnList.Select(coord => array[coord]).ToList(); // currently a copy

            var maxRealColumn = realColumnList.Maximize(i => i);
            var minRealColumn = realColumnList.Minimize(i => i);

            // For a negative shift the leading edge is the smallest real index and the trailing
            // edge the largest; for a positive shift it is the reverse.
            var ripRealColumn = shift <= 0 ? minRealColumn : maxRealColumn;
            var backRealColumn = shift <= 0 ? maxRealColumn : minRealColumn;

            var nextRealColumn = ripRealColumn.Plus(shift);

            // The right index currently shown at the slot being entered; it is the one moved to
            // the back slot.
            var ripRightColumn = array.FindIndex(i => i == nextRealColumn).Value;
            var backRightColumn = array.FindIndex(i => i == backRealColumn).Value;

            var resultingShift = new Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>();
            // The displaced entry goes in first. A zero shift makes it a group member, so the
            // loop's Add for that key throws ArgumentException.
            resultingShift.Add(ripRightColumn, backRealColumn);
            // These reads see the old map values, because all writes wait for the next loop, so no
            // entry is read after being changed.
            foreach (var rightColumn in rightColumnList)
                resultingShift.Add(rightColumn, array[rightColumn].Plus(shift));

            foreach (var pair in resultingShift)
                array[pair.Key] = pair.Value;

            var moveResult = new MoveResult();
            // The effect receives only the changed entries, keyed by right index with their new
            // real index.
            moveResult.Add(fxProcessConstructor(resultingShift));

            return moveResult;
        }

        public MoveResult DetachRow(List<Index1<RightRow>> draggedRightRowList)
        {
            return DetachGeneric(draggedRightRowList, RowArray, Puzzle6MoveRowFxProcess.Constructor);
        }

        public MoveResult DetachColumn(List<Index1<RightColumn>> draggedRightColumnList)
        {
            return DetachGeneric(draggedRightColumnList, ColumnArray, Puzzle6MoveColumnFxProcess.Constructor);
        }

        /// <summary>
        /// Makes no map change. It hands the effect each dragged right index with its current real
        /// index, adds a timeout of 0.5 in the PuzzleSimple group that starts after that effect,
        /// and then runs CheckComplete.
        /// </summary>
        public MoveResult DetachGeneric<TRightIndex, TRealIndex>(List<Index1<TRightIndex>> draggedRightColumnList, Array1<TRightIndex, Index1<TRealIndex>> array, Func<Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>, FxProcess> fxProcessConstructor) 
            where TRightIndex : SetInfo1<TRightIndex>
        {
            var moveResult = new MoveResult();

            FxProcess fxProcess = null; 
            var moveDictionary = draggedRightColumnList.ToDictionary(rightColumn => rightColumn, rightColumn => array[rightColumn]);
            fxProcess = moveResult.Add(fxProcessConstructor(moveDictionary));

            var timeout = moveResult.Add(new TimeoutFxProcess(0.5f, FxProcess.GroupType.PuzzleSimple));
            timeout.StartAfter(fxProcess);

            CheckComplete();

            return moveResult;
        }

        /// <summary>
        /// Solved when every right row and column maps to the real index of the same number, so
        /// both permutations are back to identity.
        /// </summary>
        public override bool IsComplete()
        {
            return RowArray.TraverseWithIndex().All(pair => pair.Object.ToOtherIndex<RightRow>() == pair.Index)
                && ColumnArray.TraverseWithIndex().All(pair => pair.Object.ToOtherIndex<RightColumn>() == pair.Index);
        }

        public override string GetPuzzleDescription(DataBaseLib.ILocalizer localizer)
        {
            return localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.Puzzle6Description);
        }

    }
}
