/*
 * Turns mouse input into Puzzle6 column and row shifts. Outside a drag, NoDragUpdate highlights
 * the tile under the cursor, and a left click on it starts a drag. DragUpdate then waits until the
 * grabbed tile has moved far enough to pick an axis, gathers the tiles that move together, offsets
 * them with the cursor, and asks the progress for a one-cell shift whenever the offset passes 0.6
 * of a cell. Releasing the button calls StopDrag, which detaches the dragged columns or rows and
 * ends the drag. Every progress change comes back as a move result and is played through the fx
 * controller.
 */
using System.Collections.Generic;
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle6Controller : PuzzleController<Puzzle6PuzzleStartSettings, Puzzle6Progress, Puzzle6GridManager, Puzzle6FxController>
    {
        /// <summary>
        /// None until the grabbed tile has moved more than 0.15 from its cell, then kept for the
        /// rest of the drag.
        /// </summary>
        private Puzzle6Progress.DragDirectionType DragDirection;

        private bool Drag;
        private Puzzle6TileRender DraggedTile;
        /// <summary>
        /// Offset from the cursor to the tile centre at the moment of the click, so the tile does
        /// not jump to the cursor when the drag starts.
        /// </summary>
        private Vector3 TileDelta;
        private Vector3 TileStart;

        private Vector3 PositionDelta;
        private IndexDelta2<RealCoord> Shift;
        private VersionValue<int> ShiftVersion = new VersionValue<int>(0);

        /// <summary>
        /// Tiles drawn with the drag offset, plus the right columns or rows the progress shifts;
        /// which list is filled depends on DragDirection.
        /// </summary>
        private readonly List<Puzzle6TileRender> DraggedTileList = new List<Puzzle6TileRender>();
        private readonly List<Index1<RightColumn>> DraggedRightColumnList = new List<Index1<RightColumn>>();
        private readonly List<Index1<RightRow>> DraggedRightRowList = new List<Index1<RightRow>>();

        public Puzzle6Controller(Puzzle6PuzzleStartSettings puzzle6PuzzleStartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui,
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui,
            PuzzleWinPanelGui puzzleWinPanelGui, DialogueController dialogueController, SettingsPanelGui settingsPanelGui, AchievementPanelGui achievementPanelGui,
            ZtmlPanelGui ztmlPanelGui,
            StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(puzzle6PuzzleStartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui,
                puzzleWinPanelGui, dialogueController, settingsPanelGui, achievementPanelGui, ztmlPanelGui, stateMachineData, stateMachine)
        {
        }
        /// <summary>
        /// These overrides give the generic base controller its Puzzle6 progress, grid manager and
        /// fx controller.
        /// </summary>
        protected override Puzzle6Progress ConstructPuzzleProgress(Puzzle6PuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random)
        {
            return new Puzzle6Progress(puzzleStartSettings, puzzleProfileManager, stateMachine, random);
        }

        protected override Puzzle6GridManager ConstructGridManager(Puzzle6Progress progress)
        {
            return new Puzzle6GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle6FxController ConstructPuzzleFxController(PuzzleGuiPack<Puzzle6GridManager> puzzleGuiPack)
        {
            return new Puzzle6FxController(puzzleGuiPack);
        }

        private void DragUpdate()
        {
            var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
            var tilePosition = mousePosition + TileDelta;

            // Offset of where the grabbed tile should be from its resting cell; all the axis logic
            // below works on this offset alone.
            var position = tilePosition - PuzzleHelper.GetPositionLocal(DraggedTile.RealCoord);

            switch (DragDirection)
            {
                case Puzzle6Progress.DragDirectionType.None:
                    // z is ignored while choosing an axis. The larger of the x and y components
                    // wins, and a tie goes to Vertical.
                    position.z = 0;
                    if (position.magnitude > 0.15f)
                    {
                        if (Mathf.Abs(position.x) > Mathf.Abs(position.y))
                        {
                            SelectDirection(Puzzle6Progress.DragDirectionType.Horisontal);
                        }
                        else
                        {
                            SelectDirection(Puzzle6Progress.DragDirectionType.Vertical);
                        }
                    }

                    break;
                case Puzzle6Progress.DragDirectionType.Horisontal:
                    // The other axis is zeroed so the tiles follow the cursor only sideways.
                    position.y = 0;
                    position.z = -1;

                    // Every tile in the grabbed columns gets the same offset from its own real
                    // cell.
                    foreach (var item in DraggedTileList)
                    {
                        item.SetPosition(item.RealCoord, position);
                    }

                    // Past 0.6 of a cell the columns shift one step toward the drag, if the
                    // progress allows it. The offset is measured from DraggedTile.RealCoord, so
                    // this test runs again every frame until that coordinate changes or the cursor
                    // moves back.
                    if (position.x < -0.6f || position.x > 0.6f)
                    {
                        var shiftX = position.x > 0 ? 1 : -1;

                        if (Progress.CanShiftColumn(DraggedRightColumnList, shiftX))
                        {
                            var moveResult = Progress.ShiftColumn(DraggedRightColumnList, shiftX);
                            FxController.Execute(moveResult);
                        }
                    }

                    break;
                case Puzzle6Progress.DragDirectionType.Vertical:
                    position.x = 0;
                    position.z = -1;

                    foreach (var item in DraggedTileList)
                    {
                        item.SetPosition(item.RealCoord, position);
                    }

                    if (position.y < -0.6f || position.y > 0.6f)
                    {
                        // A downward drag (y < 0) gives +1 and an upward drag gives -1, mirroring
                        // the column case where x > 0 gives +1.
                        var shiftY = position.y < 0 ? 1 : -1;

                        if (Progress.CanShiftRow(DraggedRightRowList, shiftY))
                        {
                            var moveResult = Progress.ShiftRow(DraggedRightRowList, shiftY);
                            FxController.Execute(moveResult);
                        }
                    }

                    break;
            }

            // Release is checked after this frame's movement, so the last offset and any shift are
            // applied before StopDrag.
            if (!Input.GetMouseButton(0))
            {
                StopDrag();
            }
        }

        private void StopDrag()
        {
            // Detaches only if an axis was chosen; a click released before the 0.15 threshold just
            // ends the drag. The column and row lists are left as they are until the next
            // SelectDirection clears them.
            switch (DragDirection)
            {
                case Puzzle6Progress.DragDirectionType.Horisontal:
                    {
                        var moveResult = Progress.DetachColumn(DraggedRightColumnList);
                        FxController.Execute(moveResult);
                        break;
                    }
                case Puzzle6Progress.DragDirectionType.Vertical:
                    {
                        var moveResult = Progress.DetachRow(DraggedRightRowList);
                        FxController.Execute(moveResult);
                        break;
                    }
            }

            DraggedTileList.Clear();

            Drag = false;
            DraggedTile = null;
        }

        private void SelectDirection(Puzzle6Progress.DragDirectionType directionType)
        {
            DraggedTileList.Clear();
            DraggedRightColumnList.Clear();
            DraggedRightRowList.Clear();

            DragDirection = directionType;

            if (directionType == Puzzle6Progress.DragDirectionType.Horisontal)
            {
                // GetColumnList returns a list of columns for the grabbed tile's right coordinate,
                // and every tile in each of those columns, over all rows, is collected from the
                // grid manager.
                DraggedRightColumnList.AddRange(Progress.GetColumnList(DraggedTile.RightCoord));

                foreach (var column in DraggedRightColumnList)
                {
                    foreach (var row in Progress.SetInfoRight.Projector1.SetInfo)
                    {
                        var rightCoord = Progress.SetInfoRight.GetIndex(row, column);
                        DraggedTileList.Add(GridManager.GetPuzzleTile(rightCoord));
                    }
                }
            }
            else
            {
                // Same as above for rows: all tiles of each returned row, across every column.
                DraggedRightRowList.AddRange(Progress.GetRowList(DraggedTile.RightCoord));

                foreach (var row in DraggedRightRowList)
                {
                    foreach (var column in Progress.SetInfoRight.Projector2.SetInfo)
                    {
                        var rightCoord = Progress.SetInfoRight.GetIndex(row, column);
                        DraggedTileList.Add(GridManager.GetPuzzleTile(rightCoord));
                    }
                }
            }
        }


        private void NoDragUpdate()
        {
            // Null when no tile is under the cursor, which hides the highlight.
            var puzzle6TileRender = GridManager.GetSelectedPuzzleTile(Camera);

            if (puzzle6TileRender != null)
            {
                GridManager.ShowSelection(puzzle6TileRender, PuzzleHelper.LayerTileSelection);

                if (Input.GetMouseButtonDown(0))
                {
                    if (!Drag)
                    {
                        // The press starts a drag with no axis yet; DragUpdate chooses the axis
                        // later.
                        DragDirection = Puzzle6Progress.DragDirectionType.None;

                        Drag = true;
                        DraggedTile = puzzle6TileRender;
                        TileStart = puzzle6TileRender.CurrentPosition;

                        var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
                        var tilePosition = puzzle6TileRender.CurrentPosition;

                        TileDelta = tilePosition - mousePosition;
                    }
                }
            }
            else
            {
                GridManager.HideSelection();
            }
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        public override void OnUpdate(float elapse)
        {
            // The base update runs first. While the controller is disabled no input is read, and
            // each frame takes either the drag path or the hover path, never both.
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
