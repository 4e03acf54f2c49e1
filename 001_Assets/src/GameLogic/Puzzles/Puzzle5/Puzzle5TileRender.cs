/*
 * Renders one Puzzle5 tile: a slice of the level texture chosen by its right coordinate, drawn at
 * an animated position taken from its real cell. Each frame OnUpdate crops the quad to the board,
 * so a tile sliding past an edge shrinks and then disappears. Together with the grid manager's
 * extra tile, this gives the wrap-around look.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle5TileRender : PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;

        private readonly MoveableVector3 Position = new MoveableVector3();

        private float MoveZ;

        private bool Visible = true;

        public Puzzle5TileRender(RealCoord setInfoRealCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<LevelSet> levelIndex,
            AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
        }

        public void Init(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord));
        }

        public void MoveTo(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            // Unlike Init, animates toward the cell; RealCoord changes at once, before the tile
            // arrives.
            Position.MoveWithConstTime(PuzzleHelper.GetPositionLocal(realCoord), 3, Helper.Slow);
        }

        // Заполняем индекс текстуры
        public void SetRightCoord(Index2<RightCoord> rightCoord)
        {
            RightCoord = rightCoord;

            var columnCount = SetInfoRealCoord.ColumnCount;
            var rowCount = SetInfoRealCoord.RowCount;

            // Each tile covers 1/columns by 1/rows of the texture. Rows are flipped because
            // texture v starts at the bottom while row 0 is the top row, so on a 4x4 board right
            // (0, 2) gets offset (0.5, 0.75).
            SetMaterialScale(new Vector2(1.0f / columnCount, 1.0f / rowCount)
                , new Vector2(1.0f / columnCount * RightCoord.Value2, 1.0f / rowCount * (rowCount - 1 - RightCoord.Value1)));
        }

        public void SetPosition(Index2<RealCoord> realCoord, Vector3 positionDelta)
        {
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord) + positionDelta);
            // Undoes Hide, so a hidden tile comes back only through SetPosition.
            Visible = true;
        }

        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);

            var currentPosition = Position.Current;

            // Edges of a unit tile around its position, limited to the board, which spans x from
            // -0.5 to ColumnCount - 0.5 and y from 0.5 down to -(RowCount - 0.5). With 4 columns,
            // a tile at x = 3.3 keeps ax = 2.8 while bx becomes 3.5, so it is drawn 0.7 wide,
            // centred at 3.15.
            var ax = currentPosition.x - 0.5f;
            var bx = currentPosition.x + 0.5f;
            var ay = currentPosition.y + 0.5f;
            var by = currentPosition.y - 0.5f;

            ax.LimitDown(-0.5f);
            bx.LimitUp(SetInfoRealCoord.ColumnCount - 1 + 0.5f);
            ay.LimitUp(0.5f);
            by.LimitDown(-SetInfoRealCoord.RowCount + 1 - 0.5f);

            var cx = (ax + bx) / 2f;
            var cy = (ay + by) / 2f;
            var sx = bx - ax;
            var sy = ay - by;

            SetCurrentScale(new Vector3(sx, sy, 1.0f));
            SetCurrentPosition(new Vector3(cx, cy, currentPosition.z));

            // Once a tile is almost a full cell outside the board, its cropped size drops to 0.01
            // or less and it is switched off, as is any tile hidden by Hide.
            GameObject.SetActive(sx > 0.01f && sy > 0.01f && Visible);
        }

        public void Hide()
        {
            Visible = false;
            GameObject.SetActive(false);
        }
    }
}
