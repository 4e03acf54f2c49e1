/*
 * Keeps the state of a swap puzzle in which a selected tile trades places with another tile in the
 * same row or column of the board. Array maps each tile's home coordinate to the position it
 * currently occupies. Generate fills Array in home order and then shuffles it with random swaps. A
 * move is a Select followed by Move for a target that CanMove accepts: Move swaps the two entries,
 * clears the selection, checks completion and returns swap and timeout effects for playback.
 * SkipVirt puts every tile straight back home.
 */
using System;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle8Progress : PuzzleProgress<Puzzle8StartSettings>
    {
        public RightCoord SetInfo;
        /// <summary>
        /// Indexed by a tile's home coordinate and holding the position where that tile now sits;
        /// the puzzle is solved when every entry equals its own index.
        /// </summary>
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle8Progress(Puzzle8StartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine, Random random) : base(puzzleStartSettings, puzzleProfileManager,
            stateMachine, random)
        {
            SetInfo = new RightCoord(puzzleStartSettings.Row, puzzleStartSettings.Column);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfo);
            SelectedTileCoord.SetToNull();
        }

        protected override void Generate()
        {
            // Snapshot of every index, so the shuffle can draw random cells from a list.
            var all = Array.TraverseIndex().ToList();

            foreach (var coord in Array.TraverseIndex())
            {
                Array.Set(coord, new Index2<RealCoord>(coord.Value1, coord.Value2));
            }


            // Each round swaps two randomly drawn cells; both draws may hit the same cell, and
            // then the round changes nothing.
            foreach (var unused in PuzzleStartSettings.Iteration.Traverse())
            {
                var c1 = all.GetRandom(Random);
                var c2 = all.GetRandom(Random);
                Array.Swap(c1, c2);
            }
        }

        public FxProcess Select(Index2<RightCoord> coord)
        {
            SelectedTileCoord = coord.ToJust();
            return new SelectPuzzleFxProcess(coord);
        }

        public FxProcess Deselect()
        {
            SelectedTileCoord.SetToNull();
            return new DeselectPuzzleFxProcess();
        }

        public MoveResult Move(Index2<RightCoord> coord)
        {
            // Expects a selection made by Select and accepted by CanMove; swapping the two entries
            // makes each tile take the other's position.
            var c1 = SelectedTileCoord.Value;
            var c2 = coord;
            Array.Swap(c1, c2);
            SelectedTileCoord.SetToNull();

            // Runs after the swap so that completion is judged on the new layout.
            CheckComplete();
            var moveResult = new MoveResult();
            // The effect is built from positions read after the swap, so it carries where each
            // tile ends up.
            var swapFxProcess = moveResult.Add(new SwapPuzzleFxProcess(c1, c2, Array.Get(c1), Array.Get(c2)));
            var timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(1f,
                FxProcess.GroupType.PuzzleSimple));
            // The timeout is chained to begin only after the swap effect.
            timeoutFxProcess.StartAfter(swapFxProcess);
            return moveResult;
        }

        public bool CanMove(Index2<RightCoord> coord)
        {
            // Compares where the two tiles currently sit, not their home cells. With the selected
            // tile at (0,2) and the target at (3,2), both share column 2, so the move is allowed.
            // Without a selection, or when the target is the selected tile itself, the result is
            // false.
            if (SelectedTileCoord.IsJust && SelectedTileCoord.Value.NotEqual(coord))
            {
                var c1 = Array[SelectedTileCoord.Value];
                var c2 = Array[coord];
                return c1.Row == c2.Row || c1.Column == c2.Column;
            }

            return false;
        }

        public bool SelectedSame(Index2<RightCoord> coord)
        {
            return SelectedTileCoord.IsJust && SelectedTileCoord.Value.IsEqual(coord);
        }

        public override bool IsComplete()
        {
            return Array.TraverseWithIndex().All(pair =>
            {
                var rightTileCoord = pair.Index;
                return rightTileCoord.ToOtherIndex<RealCoord>() == pair.Object;
            });
        }

        /// <summary>
        /// Returns every out-of-place tile to its home and records one skip effect per tile moved;
        /// tiles already home add nothing, so a solved board yields an empty result.
        /// </summary>
        public override MoveResult SkipVirt()
        {
            var moveResult = new MoveResult();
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
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle8Description);
        }
    }
}
