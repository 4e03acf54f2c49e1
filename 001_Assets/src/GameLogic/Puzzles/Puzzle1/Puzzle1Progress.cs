/*
 * Holds the state of the swap puzzle. Array maps each tile's home (right) coordinate to the real
 * cell where it is shown. SelectedTileCoord holds the first picked tile, if there is one. Generate
 * starts from the solved mapping and shuffles it with random pair swaps. Select, Deselect and Move
 * change the state and return fx processes for the fx controller. SkipVirt puts every tile home,
 * and IsComplete checks that every tile is home.
 */
using Utils;
using System.Linq;
using DataBaseLib;

namespace GameLogic
{
    public class Puzzle1Progress : PuzzleProgress<Puzzle1PuzzleStartSettings>
    {
        public RightCoord SetInfo;
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle1Progress(Puzzle1PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random) : base(puzzleStartSettings, puzzleProfileManager, stateMachine, random)
        {
            PuzzleStartSettings = puzzleStartSettings;
            SetInfo = new RightCoord(PuzzleStartSettings.Row, PuzzleStartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfo);
            // The selection starts empty before the grid is generated.
            SelectedTileCoord.SetToNull();
            Generate();
        }

        protected override void Generate()
        {
            // All cell indices are collected once and used as the pool for random picks.
            var list = Array.TraverseIndex().ToList();
            foreach (var coord in Array.TraverseIndex())
            {
                // Every tile first maps to its own home cell, which is the solved state.
                Array.Set(coord, new Index2<RealCoord>(coord.Value1, coord.Value2));
            }
            // Each iteration swaps two independently picked cells. When both picks land on the
            // same cell nothing changes, so Iteration is an upper bound on effective swaps. With
            // Iteration 0 the puzzle starts solved.
            foreach (var _ in Helper.Traverse(PuzzleStartSettings.Iteration))
            {
                var i1 = Helper.GetRandom(list, Random);
                var i2 = Helper.GetRandom(list, Random);
                {
                    var k1 = Array[i1];
                    Array[i1] = Array[i2];
                    Array[i2] = k1;
                }
            }
        }

        override public MoveResult SkipVirt()
        {
            var result = new MoveResult();
            foreach (var coord in Array.TraverseIndex())
            {
                // The tile's home cell is its right coordinate converted to RealCoord. Only tiles
                // away from home get a skip process, and each is then set home.
                var rightCoord = coord.ToOtherIndex<RealCoord>();
                if (CompareHelper.NotEqual(Array[coord], rightCoord))
                {
                    result.Add(new SkipMovePuzzleFxProcess(coord, rightCoord));
                    Array[coord] = rightCoord;
                }
            }
            return result;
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

        /// <summary>
        /// Move needs a selection, and CanMove guarantees one. It swaps the real cells of the
        /// selected tile and the clicked tile, then clears the selection. Example: selected (0,0)
        /// shows real (1,2) and clicked (1,2) shows real (0,0); after the swap each tile shows its
        /// home cell.
        /// </summary>
        public MoveResult Move(Index2<RightCoord> coord)
        {
            var coord1 = SelectedTileCoord.Value;
            var coord2 = coord;
            var a = Array.Get(coord1);
            var b = Array.Get(coord2);
            Array.Set(coord1,b);
            Array.Set(coord2,a);
            SelectedTileCoord.SetToNull();
            CheckComplete();
            var result = new MoveResult();       
            // The swap process is built after the swap, so it carries each tile's new real cell. A
            // 1-unit timeout is chained to start after the swap process.
            var swapProcess = result.Add(new SwapPuzzleFxProcess(coord1, coord2, Array.Get(coord1), Array.Get(coord2)));
            var timeout = result.Add(new TimeoutFxProcess(1, FxProcess.GroupType.PuzzleSimple));
            timeout.StartAfter(swapProcess);
            return result;
        }

        public bool CanMove(Index2<RightCoord> coord)
        {
            // CanMove and SelectedSame cannot both be true. With no selection both are false, so
            // the controller falls through to Select.
            return SelectedTileCoord.IsJust && CompareHelper.NotEqual(SelectedTileCoord.Value, coord);
        }

        public bool SelectedSame(Index2<RightCoord> coord)
        {
            return SelectedTileCoord.IsJust && CompareHelper.IsEqual(SelectedTileCoord.Value, coord);
        }

        public override bool IsComplete()
        {
            return ArrayHelper.TraverseWithIndex(Array).All((ObjectIndexPair<Index2<RightCoord>,Index2<RealCoord>> pair) => {
                var coord = pair.Index;
                // A tile is home when its stored real cell equals its right coordinate converted
                // to RealCoord.
                return coord.ToOtherIndex<RealCoord>() == pair.Object;
            });
        }

        public override string GetPuzzleDescription(ILocalizer localizer)
        {
            return localizer.GetLocalizedText(LocalizedTextType.Puzzle1Description);
        }
    }
}
