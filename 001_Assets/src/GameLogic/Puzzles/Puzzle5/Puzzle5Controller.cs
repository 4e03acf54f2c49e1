/*
 * Handles pointer input for a puzzle where whole rows or columns shift. Hovering highlights a
 * tile, pressing starts a drag, and the first movement beyond 0.15 locks the drag to horizontal or
 * vertical. While dragging, the grabbed tile follows the pointer along its line, split into a
 * whole-cell Shift and a sub-cell PositionDelta. The rest of that line moves by the same Shift,
 * and Progress picks an additional tile that GridManager places with the same delta. On release,
 * Shift and PositionDelta go to Progress.Move, and FxController plays the resulting effects. The
 * drag fields are shared state: NoDragUpdate sets them, DragUpdate reads them and StopDrag clears
 * them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle5Controller : PuzzleController<Puzzle5PuzzleStartSettings,
        Puzzle5Progress, Puzzle5GridManager, Puzzle5FxController>
    {
        /// <summary>
        /// Stays None until the drag passes the threshold, and is reset only when a new drag
        /// starts.
        /// </summary>
        private Puzzle5Progress.DragDirectionType DragDirection;
        private bool Drag;
        private Puzzle5TileRender DraggedTile;
        /// <summary>
        /// Offset from the pointer to the tile position at grab time, so the tile keeps its grip
        /// point instead of jumping to the pointer.
        /// </summary>
        private Vector3 TileDelta;
        /// <summary>
        /// Tile position at grab time; used only to measure how far the drag has gone before a
        /// direction is chosen.
        /// </summary>
        private Vector3 TileStart;
        /// <summary>
        /// Sub-cell remainder of the drag along the chosen axis, clamped so it cannot point past
        /// the first or last cell.
        /// </summary>
        private Vector3 PositionDelta;
        /// <summary>
        /// Whole-cell offset of the dragged tile from its board cell along the chosen axis.
        /// </summary>
        private IndexDelta2<RealCoord> Shift;
        /// <summary>
        /// Tracks the last Shift component so the shift sound plays once per cell change, not every
        /// frame.
        /// </summary>
        private VersionValue<int> ShiftVersion = new VersionValue<int>(0);
        /// <summary>
        /// The other tiles in the dragged row or column; SelectDirection fills this list and
        /// StopDrag clears it.
        /// </summary>
        readonly List<Puzzle5TileRender> DraggedTileList = new List<Puzzle5TileRender>();
        public Puzzle5Controller(Puzzle5PuzzleStartSettings puzzle5PuzzleStartSettings,
            PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui,
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui,
            DialogueController dialogueController, SettingsPanelGui settingsPanelGui,
            AchievementPanelGui achievementPanelGui, ZtmlPanelGui ztmlPanelGui,
            StateMachineData stateMachineData, IStateMachine stateMachine) 
            : base(puzzle5PuzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui,
            puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui,
            puzzleWinPanelGui, dialogueController, settingsPanelGui,
            achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }

        protected override Puzzle5Progress ConstructPuzzleProgress(Puzzle5PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle5Progress(puzzleStartSettings, puzzleProfileManager,
                stateMachine, random);
        }

        protected override Puzzle5GridManager ConstructGridManager(Puzzle5Progress progress)
        {
            return new Puzzle5GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle5FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle5GridManager> puzzleGuiPack)
        {
            return new Puzzle5FxController(puzzleGuiPack);
        }

        void DragUpdate()
        {
            var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
            var tilePosition = mousePosition + TileDelta;
            // tileShift is start minus current; only its length and its dominant axis are used.
            var tileShift = TileStart - tilePosition;
            switch (DragDirection)
            {
                case Puzzle5Progress.DragDirectionType.None:
                    tileShift.z = 0;
                    const float dragDistanceMin = 0.15f;
                    // Example: a move of (0.1, 0.12) has length about 0.156, which passes 0.15,
                    // and since |x| < |y| the drag becomes vertical; equal components also give
                    // vertical.
                    if (tileShift.magnitude > dragDistanceMin)
                    {
                        if (Mathf.Abs(tileShift.x) > Mathf.Abs(tileShift.y))
                        {
                            SelectDirection(Puzzle5Progress.DragDirectionType.Horisontal);
                        }
                        else
                        {
                            SelectDirection(Puzzle5Progress.DragDirectionType.Vertical);
                        }
                    }
                    break;
                case Puzzle5Progress.DragDirectionType.Horisontal:
                    // The column varies and is clamped to the board, while the row is pinned to
                    // the dragged tile's row.
                    var tilePositionHorisontal = DragUpdateDirection(tilePosition,
                        Progress.SetInfoReal.Projector2, Progress.SetInfoReal.Projector1,
                         out bool isLeftHorisontal, out bool isRightHorisontal);
                    var tilePositionLocalHorisontal = PuzzleHelper.GetPositionLocal(tilePositionHorisontal, PuzzleHelper.LayerTile);
                    // PositionDelta is what is left after the snapped cell position; y is zeroed
                    // so the tile only slides sideways.
                    PositionDelta = tilePosition - tilePositionLocalHorisontal;
                    PositionDelta.y = 0;
                    // At the first column nothing may slide further left, and at the last column
                    // nothing may slide further right.
                    if (isLeftHorisontal && PositionDelta.x < 0)
                    {
                        PositionDelta.x = 0;
                    }
                    if (isRightHorisontal && PositionDelta.x > 0)
                    {
                        PositionDelta.x = 0;
                    }
                    // Example: a dragged tile at column 1 snapped to column 3 gives Shift (0,2),
                    // since the row is pinned.
                    Shift = tilePositionHorisontal.Minus(DraggedTile.RealCoord);
                    DraggedTile.SetPosition(tilePositionHorisontal, PositionDelta);
                    SetDragShift(PositionDelta);

                    Index2<RightCoord> additionalRightCoordHorisontal;
                    Index2<RealCoord> additionalRealCoordHorisontal;
                    // Progress picks the additional tile for the current Shift and delta, and
                    // GridManager places it with the same delta.
                    Progress.GetAdditionalPuzzleTile(DraggedTile.RealCoord, DragDirection, PositionDelta, Shift, out additionalRightCoordHorisontal, out additionalRealCoordHorisontal);
                    GridManager.AdditionalPuzzleSetPosition(PositionDelta, additionalRealCoordHorisontal, additionalRightCoordHorisontal);
                    ShiftVersion.Set(Shift.Column);
                    if (ShiftVersion.Changed)
                    {
                        SoundManager.Instance.Play(SoundType.Puzzle5Shift);
                    }
                    break;
                case Puzzle5Progress.DragDirectionType.Vertical:
                    // Mirror of the horizontal case: the row varies and the column is pinned.
                    var tilePositionVertical = DragUpdateDirection(tilePosition,
                        Progress.SetInfoReal.Projector1, Progress.SetInfoReal.Projector2,
                        out bool isBelowVertical, out bool isAboveVertical);
                    var tilePositionLocalVertical = PuzzleHelper.GetPositionLocal(tilePositionVertical, PuzzleHelper.LayerTile);
                    PositionDelta = tilePosition - tilePositionLocalVertical;
                    PositionDelta.x = 0;
                    // The sign rules are the reverse of the horizontal ones: at the minimum row a
                    // positive y is dropped, and at the maximum row a negative y is dropped.
                    if (isBelowVertical && PositionDelta.y > 0)
                    {
                        PositionDelta.y = 0;
                    }
                    if (isAboveVertical && PositionDelta.y < 0)
                    {
                        PositionDelta.y = 0;
                    }
                    Shift = tilePositionVertical.Minus(DraggedTile.RealCoord);
                    DraggedTile.SetPosition(tilePositionVertical, PositionDelta);
                    SetDragShift(PositionDelta);

                    Index2<RightCoord> additionalRightCoordVertical;
                    Index2<RealCoord> additionalRealCoordVertical;
                    Progress.GetAdditionalPuzzleTile(DraggedTile.RealCoord, DragDirection, PositionDelta, Shift, out additionalRightCoordVertical, out additionalRealCoordVertical);
                    GridManager.AdditionalPuzzleSetPosition(PositionDelta, additionalRealCoordVertical, additionalRightCoordVertical);
                    ShiftVersion.Set(Shift.Row);
                    if (ShiftVersion.Changed)
                    {
                        SoundManager.Instance.Play(SoundType.Puzzle5Shift);
                    }
                    break;
            }

            // Release is checked after this frame's position update, so the final Shift and
            // PositionDelta reflect the last pointer position.
            if (!Input.GetMouseButton(0))
            {
                StopDrag();
            }
        }

        void StopDrag()
        {
            // A press released before the threshold moves nothing; otherwise the final Shift and
            // sub-cell delta go to Progress.
            if (DragDirection != Puzzle5Progress.DragDirectionType.None)
            {
                var moveResult = Progress.Move(DraggedTile.RealCoord, DragDirection, Shift, PositionDelta);
                FxController.Execute(moveResult);
            }
            DraggedTileList.Clear();
            Drag = false;
            DraggedTile = null;
        }

        private void SetDragShift(Vector3 positionDelta)
        {
            foreach (var puzzleTile in DraggedTileList)
            {
                // Each other tile in the line gets the same Shift, reduced by SetInfoReal.Mod, and
                // the same sub-cell delta as the dragged tile.
                var realPosition = puzzleTile.RealCoord.Plus(Shift);
                realPosition = Progress.SetInfoReal.Mod(realPosition);
                puzzleTile.SetPosition(realPosition, positionDelta);
            }
        }

        private void SelectDirection(Puzzle5Progress.DragDirectionType directionType)
        {
            DragDirection = directionType;
            // The dragged tile is skipped by comparing home cells, since it is positioned
            // separately.
            foreach (var rightCoord in Progress.GetList(DraggedTile.RealCoord, directionType))
            {
                if (DraggedTile.RightCoord != rightCoord)
                {
                    DraggedTileList.Add(GridManager.GetPuzzleTile(rightCoord));
                }
            }
        }

        /// <summary>
        /// Converts a world position to a board cell and clamps the varying index into [MinIndex,
        /// MaxIndex]. It then copies the fixed index from the dragged tile and reports whether the
        /// result sits on either bound. Example: with columns 0..3, a pointer at column 5 gives
        /// column 3 and isMax true.
        /// </summary>
        private Index2<RealCoord> DragUpdateDirection<T1, T2>(Vector3 tilePosition, 
            IProjector<RealCoord, T1> projectorVar, IProjector<RealCoord, T2> projectorConst, 
            out bool isMin, out bool isMax) where T1 : SetInfo1<T1> where T2 : SetInfo1<T2>
        {
            var tile_position = PuzzleHelper.GetCoord<RealCoord>(tilePosition);
            var tile_var_index = projectorVar.GetProj(tile_position);
            var min_var_index = projectorVar.SetInfo.MinIndex;
            var max_var_index = projectorVar.SetInfo.MaxIndex;
            if (tile_var_index.Compare(min_var_index) == CompareResult.FirstLess)
            {
                projectorVar.SetProj(ref tile_position, min_var_index);
            }
            if (tile_var_index.Compare(max_var_index) == CompareResult.FirstGreater)
            {
                projectorVar.SetProj(ref tile_position, max_var_index);
            }
            projectorConst.CopyProj(ref tile_position, DraggedTile.RealCoord);
            isMin = projectorVar.GetProj(tile_position) == min_var_index;
            isMax = projectorVar.GetProj(tile_position) == max_var_index;
            return tile_position;
        }

        void NoDragUpdate()
        {
            // Runs only while not dragging; the highlight follows any tile under the pointer whose
            // board cell is one of the progress array's values.
            var puzzleTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (puzzleTile != null)
            {
                if (ArrayHelper.FindIndex(Progress.Array, i => puzzleTile.RealCoord == i).IsJust)
                {
                    GridManager.ShowSelection(puzzleTile, PuzzleHelper.LayerTileSelection);
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (!Drag)
                        {
                            DragDirection = Puzzle5Progress.DragDirectionType.None;
                            Drag = true;
                            DraggedTile = puzzleTile;
                            TileStart = puzzleTile.CurrentPosition;
                            var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
                            var tilePosition = puzzleTile.CurrentPosition;
                            // Storing this offset makes DragUpdate's first frame reproduce the
                            // tile's own position.
                            TileDelta = tilePosition - mousePosition;
                        }
                    }
                }
            }
            else
            {
                // The selection is hidden only when no tile is under the pointer.
                GridManager.HideSelection();
            }
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        public override void OnUpdate(float elapse)
        {
            // The base update runs even when input is disabled; only the drag handling below
            // depends on Enable.
            base.OnUpdate(elapse);

            if (!Enable)
            {
                return;
            }

            if (Drag)
            {
                DragUpdate();
            }
            else
            {
                NoDragUpdate();
            }
        }
    }
}
