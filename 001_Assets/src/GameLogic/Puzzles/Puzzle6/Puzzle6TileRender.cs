/*
 * Draws one tile. It holds the tile's current real slot, moves its position smoothly toward that
 * slot, and each frame clips its unit quad to the board, so a tile sliding past an edge shrinks
 * instead of drawing outside. SetRightCoord picks which part of the shared image the tile shows,
 * based on its right coordinate.
 */
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle6TileRender : PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        /// <summary>
        /// Set at the start of MoveTo, before the animation ends, so it names the destination slot.
        /// </summary>
        public Index2<RealCoord> RealCoord;

        private float MoveZ;
        private readonly Utils.MoveableVector3 Position = new Utils.MoveableVector3();
        private bool Visible = true;

        public Puzzle6TileRender(RealCoord setInfoRealCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
        }

        public void Init(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile));
        }

        public void MoveTo(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            var position = PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile);
            // Animates from the current position, unlike Init and SetPosition, which jump.
            Position.MoveWithConstTime(position, 3, Helper.Slow, Utils.MoveableProcessType.Process);
        }

        public void SetRightCoord(Index2<RightCoord> rightCoord)
        {
            RightCoord = rightCoord;

            var columns = SetInfoRealCoord.ColumnCount;
            var rows = SetInfoRealCoord.RowCount;

            // The texture scale is one cell of the image, and the vertical offset gives row 0 the
            // highest band. For example, with 3 rows, row 0 gets offset 2/3 and row 2 gets 0.
            SetMaterialScale(new Vector2(1f / columns, 1f / rows), new Vector2(1f / columns * RightCoord.Value2, 1f / rows * (rows - 1 - RightCoord.Value1)));
        }

        public void SetPosition(Index2<RealCoord> realCoord, Vector3 positionDelta)
        {
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile) + positionDelta);
            // A later SetPosition undoes Hide.
            Visible = true;
        }

        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);
            var currentPosition = Position.Current;

            // The board spans x from -0.5 to ColumnCount - 0.5 and y from 0.5 down to 0.5 -
            // RowCount. The quad's edges are clamped to it, and its scale and center are
            // recomputed. Example: with 4 columns and x = 3.3, maxX 3.8 is cut to 3.5, giving a
            // width of 0.7 centered at 3.15.
            var minX = currentPosition.x - 0.5f;
            var maxX = currentPosition.x + 0.5f;
            var maxY = currentPosition.y + 0.5f;
            var minY = currentPosition.y - 0.5f;

            Helper.LimitDown(ref minX, -0.5f);
            Helper.LimitUp(ref maxX, SetInfoRealCoord.ColumnCount - 1 + 0.5f);
            Helper.LimitUp(ref maxY, 0.5f);
            Helper.LimitDown(ref minY, -SetInfoRealCoord.RowCount + 1 - 0.5f);

            var averageX = (minX + maxX) / 2f;
            var averageY = (maxY + minY) / 2f;

            var scaleX = maxX - minX;
            var scaleY = maxY - minY;

            SetCurrentScale(new Vector3(scaleX, scaleY, 1f));
            SetCurrentPosition(new Vector3(averageX, averageY, currentPosition.z));
        
            // A tile clipped to 0.01 or less in either direction, or one that is hidden, is
            // deactivated.
            GameObject.SetActive(scaleX > 0.01f && scaleY > 0.01f && Visible);
        }

        public void Hide()
        {
            Visible = false;
            GameObject.SetActive(false);
        }
    }
}
