/*
 * Runs a memory puzzle. Generate deals images onto the grid so that each image fills groups of
 * MatchCount tiles. Open turns tiles face up one at a time, keeping the unfinished face-up group
 * in OpenedList and finished groups in Solved. Every Open returns a MoveResult of linked effect
 * processes (open, wait, hide or close) for the caller to play, and it calls CheckComplete only
 * after the state has changed. SkipVirt only builds effects that reveal and then hide every
 * unsolved tile; it leaves Solved and OpenedList as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle2Progress : PuzzleProgress<Puzzle2PuzzleStartSettings>
    {
        public readonly PuzzleImageSetInfo1 PuzzleImageSetInfo1;
        /// <summary>
        /// Tiles face up in the group being built. Every entry holds the same image as the first,
        /// because a mismatch empties the list, which is why Open compares only against
        /// OpenedList[0].
        /// </summary>
        public readonly List<Index2<RightCoord>> OpenedList = new List<Index2<RightCoord>>();
        public readonly RightCoord SetInfo;
        /// <summary>
        /// Image of each tile, filled by Generate.
        /// </summary>
        public Array2<RightCoord, Index1<PuzzleImageSetInfo1>> Array;
        /// <summary>
        /// True for tiles whose group has been completed; IsComplete needs every entry true.
        /// </summary>
        public Array2<RightCoord, bool> Solved;

        public Puzzle2Progress(Puzzle2PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, Random random)
            : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            PuzzleStartSettings = puzzleStartSettings;
            PuzzleImageSetInfo1 = new PuzzleImageSetInfo1(puzzleStartSettings.ImageCount);
            SetInfo = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index1<PuzzleImageSetInfo1>>(SetInfo);
            Solved = new Array2<RightCoord, bool>(SetInfo);
            Generate();
        }

        protected override void Generate()
        {
            var tiles = Array.TraverseIndex().ToList();
            // Each image is repeated MatchCount times in turn, and the whole round repeats for
            // each outer integer. With three images A, B, C and MatchCount 2, a 4x4 grid draws
            // A,A,B,B,C,C,A,A,B,B,C,C,A,A,B,B.
            foreach (var imageIndex in Utils.Helper.TraverseInteger(0).SelectMany(i => PuzzleImageSetInfo1.SelectMany(imageIndex => Utils.Helper.Traverse(PuzzleStartSettings.MatchCount).Select(p => imageIndex))))
            {
                var tile = Utils.Helper.PeekRandom(tiles, Random);
                Array.Set(tile, imageIndex);
                // Dealing stops only once the tile list is empty, so the image sequence is cut off
                // at the grid size.
                if (!tiles.Any()) break;
            }

            // Clearing the solved flags and the open group lets Generate start a fresh board.
            foreach (var tile in Solved.TraverseIndex()) Solved[tile] = false;
            OpenedList.Clear();
        }

        public override MoveResult SkipVirt()
        {
            var result = new MoveResult();
            var reachableTiles = Array.TraverseIndex().Where(index => !Solved[index]).ToList();
            var processes = new List<FxProcess>();
            foreach (var tile in reachableTiles)
                processes.Add(result.Add(new OpenPuzzleFxProcess(tile, false)));
            var hide = result.Add(new HidePuzzleFxProcess(reachableTiles));
            // The hide effect waits on the whole process list, so tiles disappear only after every
            // open effect has finished.
            hide.StartAfter(processes);
            return result;
        }

        /// <summary>
        /// A tile can't be opened if its group is solved or it is already in the open group, so
        /// clicking the same tile twice never counts as a match.
        /// </summary>
        public bool CanOpen(Index2<RightCoord> index)
        {
            if (Solved.Get(index)) return false;
            if (OpenedList.Any(cell => cell == index)) return false;
            return true;
        }

        public MoveResult Open(Index2<RightCoord> coord)
        {
            // Callers are expected to check CanOpen first, because an invalid tile throws.
            if (!CanOpen(coord)) throw new Exception();
            var type = MoveResultType.Ok;
            // With an empty group the first tile is always Ok. With MatchCount 3: open A is Ok
            // (group of 1), open A again is Ok since 1 + 1 ≠ 3, and a third A is OpenAll since 2 +
            // 1 = 3. Opening B at any point gives Fail.
            if (OpenedList.Count > 0)
            {
                var firstIndex = OpenedList[0];
                var firstValue = Array[firstIndex];
                var secondValue = Array[coord];
                if (firstValue != secondValue)
                    type = MoveResultType.Fail;
                else if (OpenedList.Count + 1 == PuzzleStartSettings.MatchCount)
                    type = MoveResultType.OpenAll;
            }

            var result = new MoveResult();
            switch (type)
            {
                case MoveResultType.Ok:
                    OpenedList.Add(coord);
                    result.Add(new OpenPuzzleFxProcess(coord, true));
                    break;

                case MoveResultType.OpenAll:
                    // The group is copied before it is cleared so that the hide effect still
                    // receives every tile, including the last one clicked.
                    var hiddenBoxes = new List<Index2<RightCoord>>(OpenedList) {coord};
                    foreach (var cell in OpenedList) Solved[cell] = true;
                    Solved[coord] = true;
                    OpenedList.Clear();
                    
                    var open = result.Add(new OpenPuzzleFxProcess(coord, true));
                    var timeout = result.Add(new TimeoutFxProcess(1, FxProcess.GroupType.PuzzleSimple));
                    var closeAll = result.Add(new HidePuzzleFxProcess(hiddenBoxes));
                    var timeout2 = result.Add(new TimeoutFxProcess(1, FxProcess.GroupType.PuzzleSimple));
                    // The effects run as a chain: flip the last tile, wait 1, hide the whole
                    // group, then wait 1 more.
                    timeout.StartAfter(open);
                    closeAll.StartAfter(timeout);
                    timeout2.StartAfter(closeAll);
                    break;

                case MoveResultType.Fail:
                    // On a mismatch the whole group, including the tile just clicked, flips back
                    // after a wait of 1. The group is emptied at once so the next click starts a
                    // new group.
                    var reopen = new List<Index2<RightCoord>>(OpenedList) {coord};
                    OpenedList.Clear();
                    result.Add(new OpenPuzzleFxProcess(coord, true));
                    var timeout3 = result.Add(new TimeoutFxProcess(1, FxProcess.GroupType.PuzzleSimple));
                    var close = result.Add(new ClosePuzzleFxProcess(reopen));
                    close.StartAfter(timeout3);
                    break;

                default:
                    break;
            }

            CheckComplete();
            return result;
        }

        public override bool IsComplete()
        {
            return Solved.All(a => a);
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            var res = localizer.GetLocalizedText(LocalizedTextType.Puzzle2Description);
            // The {count} placeholder is filled with the group size.
            res = res.Replace("{count}", PuzzleStartSettings.MatchCount.ToString());
            return res;
        }

        private enum MoveResultType
        {
            Fail,
            Ok,
            OpenAll
        }
    }
}
